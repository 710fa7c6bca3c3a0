// Stand-in for 2D Toolkit's sprite, animator, camera and text mesh: each keeps what it was told
// to show. Nothing is drawn.
using UnityEngine;

public class tk2dSprite : MonoBehaviour {
	public Color color = Color.white;
	public string spriteName;

	public void SetSprite(string name) {
		spriteName = name;
	}
}

public class tk2dSpriteAnimator : MonoBehaviour {
	public string clipName;
	public bool Playing;

	public void Play() {
		Playing = true;
	}

	public void Play(string name) {
		clipName = name;
		Playing = true;
	}

	public void Stop() {
		Playing = false;
	}

	public void SetFrame(int frame) { }							// shows that frame of the clip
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
