using UnityEngine;

public class LevelIconScript : MonoBehaviour
{
	private tk2dSprite sprite;


	// Use this for initialization
	void Start ()
	{
		sprite = GetComponent<tk2dSprite>();
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Reset each frame to follow world; values outside 1 to 4 keep the previous sprite.
		switch (LevelSelectScript.world) {
		case 1:
			sprite.SetSprite("snail");
			break;
		case 2:
			sprite.SetSprite("snail2");
			break;
		case 3:
			sprite.SetSprite("snail3");
			break;
		case 4:
			sprite.SetSprite("snail4");
			break;
		}
	}
}
