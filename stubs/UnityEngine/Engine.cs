// Stand-in for the Unity engine's player loop, level loading, time and input. Engine is the
// stand-in's own entry: the host (the example, a test) sets loadScene and calls Frame.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public static class Engine {
		public static System.Action<int> loadScene;				// the host builds scene n
		internal static List<GameObject> scene = new List<GameObject>();
		internal static List<GameObject> destroying = new List<GameObject>();
		static List<Routine> routines = new List<Routine>();
		static int frame;

		class Routine {
			public MonoBehaviour owner;
			public IEnumerator body;
			public float wakeTime;
			public int startFrame;
		}

		public static GameObject Prefab(GameObject prefab) {		// takes an original out of the scene
			foreach (GameObject go in Tree(prefab).ToArray())
				scene.Remove(go);
			return prefab;
		}

		internal static IEnumerable<GameObject> Tree(GameObject root) {
			yield return root;
			foreach (Transform child in root.transform.children)
				foreach (GameObject go in Tree(child.gameObject))
					yield return go;
		}

		internal static GameObject[] Active() {
			return scene.Where(go => go.activeInHierarchy).ToArray();
		}

		static MonoBehaviour[] Behaviours() {
			return Active().SelectMany(go => go.components).OfType<MonoBehaviour>().ToArray();
		}

		internal static void Run(MonoBehaviour owner, IEnumerator body) {	// runs at once up to its first yield
			Routine routine = new Routine { owner = owner, body = body, startFrame = frame };
			if (Resume(routine))
				routines.Add(routine);
		}

		static bool Resume(Routine routine) {
			if (!routine.body.MoveNext())
				return false;
			WaitForSeconds wait = routine.body.Current as WaitForSeconds;
			routine.wakeTime = wait == null ? 0 : Time.time + wait.seconds;	// null waits one frame
			return true;
		}

		public static void Frame() {								// one frame of 0.02 s game time
			frame++;
			Time.deltaTime = 0.02f * Time.timeScale;
			Time.time += Time.deltaTime;
			foreach (MonoBehaviour behaviour in Behaviours().Where(b => !b.awoken)) {
				behaviour.awoken = true;
				behaviour.Call("Awake", null);
			}
			foreach (MonoBehaviour behaviour in Behaviours().Where(b => !b.started)) {
				behaviour.started = true;
				behaviour.Call("Start", null);
			}
			if (Time.timeScale > 0) {
				foreach (MonoBehaviour behaviour in Behaviours())
					behaviour.Call("FixedUpdate", null);
				Physics2D.Step(Time.deltaTime);
			}
			foreach (MonoBehaviour behaviour in Behaviours())
				behaviour.Call("Update", null);
			foreach (Routine routine in routines.ToArray()) {
				if (routine.owner.gameObject.destroyed || (routine.startFrame < frame && Time.time >= routine.wakeTime && !Resume(routine)))
					routines.Remove(routine);
			}
			foreach (MonoBehaviour behaviour in Behaviours())
				behaviour.Call("LateUpdate", null);
			foreach (GameObject go in destroying.SelectMany(Tree).ToArray()) {
				go.destroyed = true;
				scene.Remove(go);
			}
			destroying.Clear();
			Input.heldBefore = new HashSet<string>(Input.held);
			if (Application.pendingLevel != null) {					// every scene object goes, then the host builds the level
				scene.ForEach(go => go.destroyed = true);
				scene.Clear();
				routines.Clear();
				Application.loadedLevel = Application.pendingLevel.Value;
				Application.pendingLevel = null;
				Time.levelLoadTime = Time.time;
				loadScene(Application.loadedLevel);
			}
		}
	}

	public static class Application {
		public static int loadedLevel;
		internal static int? pendingLevel;

		public static void LoadLevel(int index) {					// at the end of the frame
			pendingLevel = index;
		}
	}

	public static class Time {
		public static float timeScale = 1;
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }			// 0 while paused
		internal static float levelLoadTime;
		public static float timeSinceLevelLoad => time - levelLoadTime;
	}

	public static class Input {									// the host holds inputs through held, axes and touches
		public static HashSet<string> held = new HashSet<string>();		// buttons and keys held down
		public static Dictionary<string, float> axes = new Dictionary<string, float>();
		public static Touch[] touches = new Touch[0];
		internal static HashSet<string> heldBefore = new HashSet<string>();	// held in the frame before

		public static float GetAxis(string axisName) {
			return axes.TryGetValue(axisName, out float value) ? value : 0;
		}

		public static bool GetButton(string buttonName) {
			return held.Contains(buttonName);
		}

		public static bool GetButtonDown(string buttonName) {			// in the first frame of a press only
			return held.Contains(buttonName) && !heldBefore.Contains(buttonName);
		}

		public static bool GetKeyDown(KeyCode key) {
			return GetButtonDown(key.ToString());
		}
	}

	public enum KeyCode { P }

	public enum TouchPhase { Began, Stationary }

	public struct Touch {
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Screen {
		public static int width = 960;
		public static int height = 640;
	}
}
