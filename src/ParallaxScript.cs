using UnityEngine;

/// <summary>
/// Layers follow the camera by a coefficient: 0 stays fixed in the world, 1 moves with the camera,
/// and negative values move against it.
/// </summary>
public class ParallaxScript : MonoBehaviour 
{
	[Range(-1f,1f)]
	public float xCoefficient;											//x speed constant
	[Range(-1f,1f)]
	public float yCoefficient;											//y speed constant
	private float xOrigin;
	private float yOrigin;
	private tk2dCamera mainCam;
	private Rect cameraExtents;
	
	void Start()
	{
		mainCam = Camera.main.GetComponent<tk2dCamera>();				//find main camera
		// Extents are read once. A later change to resolution or zoom is not picked up.
		cameraExtents = mainCam.ScreenExtents;							//get it's dimensions
		xOrigin = transform.position.x;									//assign x origin to object
		yOrigin = transform.position.y;									//assign y origin to object
	}

	/// <summary>
	/// Runs in LateUpdate so the offset uses the camera position after it has moved this frame,
	/// which avoids a one-frame lag.
	/// </summary>
	void LateUpdate () 
	{
		Vector3 position = transform.position;										//get the object position
		position.x = xOrigin + (mainCam.transform.position.x + cameraExtents.xMin) * xCoefficient;		//apply parallax movement to x look 
		position.y = yOrigin + (mainCam.transform.position.y + cameraExtents.yMin) * yCoefficient;		//apply parallax movement to y look 
		transform.position = position;																	//transform the object appropriately
	}
}
