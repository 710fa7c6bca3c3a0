using UnityEngine;

public class LevelSelectScript : MonoBehaviour
{
	public static int selectedStage;								// stage the player picked
	public static int highestStage;								// furthest stage that can be picked
	public static int world;										// world of the selected stage
	
	void Start()
	{
		highestStage = Mathf.Min(GameManager.currentStage, GameManager.numberOfStages);	// furthest stage reached
		selectedStage = highestStage;								// start on it
	}
	
	void Update()
	{
		world = ((selectedStage-1)/GameManager.actsPerWorld)+1;		// world the selected stage is in
		if(Input.GetButtonDown("Jump"))								// start the selected stage
		{
			Application.LoadLevel(selectedStage);					// stage n is scene n
		}
	}
}
