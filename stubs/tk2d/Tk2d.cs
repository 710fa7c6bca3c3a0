// Stand-in for 2D Toolkit's sprite, animator, camera and text mesh. Nothing is drawn.
using UnityEngine;

public class tk2dSprite : MonoBehaviour {
	public Color color = Color.white;
	public string spriteName;

	public void SetSprite(string name) {
		spriteName = name;
	}
}

public class tk2dSpriteAnimator : MonoBehaviour {						// plays clips; nothing is drawn
	public void Play() { }

	public void Play(string name) { }

	public void Stop() { }

	public void SetFrame(int frame) { }
}

public class tk2dCamera : MonoBehaviour {
	public Rect ScreenExtents {									// the visible rectangle around the camera
		get {
			Camera view = GetComponent<Camera>();
			float halfHeight = view.orthographicSize;
			return new Rect(-halfHeight * view.aspect, -halfHeight, 2 * halfHeight * view.aspect, 2 * halfHeight);
		}
	}
}

public class tk2dTextMesh : MonoBehaviour {
	public string text;

	public void Commit() { }										// builds the text's mesh
}
