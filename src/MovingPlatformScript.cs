using UnityEngine;

/// <summary>
/// The platform follows a cos curve on x and a sin curve on y around its start position. With equal
/// speeds and distances this traces a circle or ellipse.
/// </summary>
public class MovingPlatformScript : MonoBehaviour 
{
	public float xDistance;								// distance in x the platform travels
	public float yDistance;								// distance in y the platform travels
	public float xSpeed;									// x speed the platform travels
	public float ySpeed;									// y speed the platform travels
	private float xOrigin;									// original x position
	private float yOrigin;									// original y position

	void Start()
	{
		xOrigin = transform.position.x;						// assign x origin
		yOrigin = transform.position.y;						// assign y origin
	}
	
	void Update()
	{
		// Driven by absolute Time.time, so the phase at level load depends on time already elapsed
		// and x starts at origin + xDistance, not at the origin.
		transform.position = new Vector3(xOrigin + Mathf.Cos(Time.time*xSpeed) * xDistance,yOrigin + Mathf.Sin(Time.time*ySpeed) * yDistance,0);	// move platform using sin and cos on time
	}
			
}
