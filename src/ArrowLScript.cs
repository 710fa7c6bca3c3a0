/*
 * Greys its sprite while the shared stage number is 1 or below; on a fresh leftward press it
 * decrements that number, or plays a refusal sound.
 */
using UnityEngine;

public class ArrowLScript : MonoBehaviour {
	public AudioClip selectSound;
	public AudioClip disabledSound;
	
	tk2dSprite sprite;
	bool heldDown;
	
	void Start() {
		sprite = GetComponent<tk2dSprite>();
	}
	
	void Update() {
		if (LevelSelectScript.selectedStage <= 1) {
			sprite.color = Color.grey;
		} else {
			sprite.color = Color.white;
		}
		
		// heldDown makes a held push fire once and clears when the axis returns to zero or goes
		// right.
		if(Input.GetAxis("Horizontal")<0 && !heldDown) {
			ButtonPressed();
			heldDown = true;
		}
		if(heldDown && Input.GetAxis("Horizontal")>=0) {
			heldDown = false;
		}
	}
	
	void ButtonPressed() {
		if(LevelSelectScript.selectedStage>1) {
			LevelSelectScript.selectedStage--;
			audio.PlayOneShot(selectSound);
		} else {
			audio.PlayOneShot(disabledSound);
		}
	}
}
