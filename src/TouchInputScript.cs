using UnityEngine;

public class TouchInputScript : MonoBehaviour
{
	public static bool touchLeft;									// touch began on the left half this frame: jump
	public static bool touchRight;								// touch began on the right half this frame: shoot
	public static bool touchHoldLeft;							// touch held on the left half: jetpack
	
	void Update()
	{
		touchLeft = false;
		touchRight = false;
		touchHoldLeft = false;
		foreach(Touch touch in Input.touches)
		{
			bool left = touch.position.x < Screen.width/2;			// which half of the screen
			if(touch.phase == TouchPhase.Began)
			{
				touchLeft |= left;
				touchRight |= !left;
			}
			touchHoldLeft |= left;
		}
	}
}
