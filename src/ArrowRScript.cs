/*
 * Right arrow for the level select: each frame it greys itself when selectedStage has reached
 * highestStage, and on a new rightward push it advances selectedStage or plays disabledSound.
 */
using UnityEngine;

public class ArrowRScript : MonoBehaviour
{
	public AudioClip selectSound;
	public AudioClip disabledSound;
	
	private tk2dSprite sprite;
	/// <summary>
	/// Set after a push so holding the axis steps only once; cleared when the axis drops to zero or
	/// below.
	/// </summary>
	private bool heldDown = false;

	// Use this for initialization
	void Start ()
	{
		sprite = GetComponent<tk2dSprite>();
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (LevelSelectScript.selectedStage >= LevelSelectScript.highestStage) {
			sprite.color = Color.grey;
		} else {
			sprite.color = Color.white;
		}

		if (Input.GetAxis("Horizontal") > 0f && !heldDown) {
			ButtonPressed();
			heldDown = true;
		}
		
		if (heldDown && Input.GetAxis("Horizontal") <= 0f) {
			heldDown = false;
		}
	}
	
	void ButtonPressed() {
		if (LevelSelectScript.selectedStage < LevelSelectScript.highestStage) {
			LevelSelectScript.selectedStage++;
			audio.PlayOneShot(selectSound);
		} else {
			audio.PlayOneShot (disabledSound);
		}
	}
}
