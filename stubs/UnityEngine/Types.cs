// Stand-in for the Unity engine's value types, camera, renderers, materials, audio and leaderboard
// service (Social). Nothing is drawn; each clip played is written as `sound NAME`, the stand-in speaker.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public struct Vector2 {
		public float x, y;

		public Vector2(float x, float y) {
			this.x = x;
			this.y = y;
		}

		public static Vector2 zero => new Vector2(0, 0);
		public static Vector2 up => new Vector2(0, 1);
		public static Vector2 right => new Vector2(1, 0);
		public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
		public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
		public static Vector2 operator -(Vector2 a) => new Vector2(-a.x, -a.y);
		public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
		public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
		public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3(float x, float y, float z = 0) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero => new Vector3(0, 0, 0);
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
	}

	public struct Quaternion {
		public static Quaternion identity => new Quaternion();
	}

	public struct Color {
		public float r, g, b, a;

		public Color(float r, float g, float b, float a) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color white => new Color(1, 1, 1, 1);
		public static Color grey => new Color(0.5f, 0.5f, 0.5f, 1);
	}

	public struct Rect {
		public float xMin, yMin;

		/// <summary>
		/// Width and height are dropped, so this stub's Rect keeps only its corner, unlike Unity's.
		/// </summary>
		public Rect(float x, float y, float width, float height) {
			xMin = x;
			yMin = y;
		}
	}

	public static class Mathf {
		public static float Cos(float f) => (float) System.Math.Cos(f);
		public static float Sin(float f) => (float) System.Math.Sin(f);
		public static int Min(int a, int b) => System.Math.Min(a, b);
		public static float Min(float a, float b) => System.Math.Min(a, b);
	}

	public class RangeAttribute : System.Attribute {
		public RangeAttribute(float min, float max) { }
	}

	public class WaitForSeconds {
		internal float seconds;

		public WaitForSeconds(float seconds) {
			this.seconds = seconds;
		}
	}

	public class Camera : Component {
		public float orthographicSize = 5;
		public float aspect = 1.5f;

		public static Camera main => Engine.Active().Where(go => go.tag == "MainCamera").Select(go => go.GetComponent<Camera>()).FirstOrDefault();

		public Vector3 ViewportToWorldPoint(Vector3 position) {		// orthographic view around the camera
			return new Vector3(transform.position.x + (position.x - 0.5f) * 2 * orthographicSize * aspect, transform.position.y + (position.y - 0.5f) * 2 * orthographicSize, position.z);
		}
	}

	public class Renderer : Component {
		public bool enabled = true;
		public Material material;
		public Material sharedMaterial => material;
	}

	public class MeshRenderer : Renderer { }

	public class Material : Object {
		public Shader shader;
	}

	public class Shader : Object {
		/// <summary>
		/// Any name gives a new shader here, where Unity returns null for a shader it cannot find.
		/// </summary>
		public static Shader Find(string name) => new Shader { name = name };
	}

	public class AudioClip : Object { }

	public class AudioSource : Component {
		public AudioClip clip;
		/// <summary>
		/// Play sets this and only Stop clears it, so it stays true after the clip would have
		/// ended, where Unity's turns false.
		/// </summary>
		public bool isPlaying { get; private set; }

		static void Speak(AudioClip clip) => System.Console.WriteLine("sound " + clip?.name);

		/// <summary>
		/// The position is ignored; Unity plays the clip from a temporary source placed there.
		/// </summary>
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) => Speak(clip);
		public void PlayOneShot(AudioClip clip, float volumeScale = 1) => Speak(clip);
		public void Stop() => isPlaying = false;

		public void Play() {
			isPlaying = true;
			Speak(clip);
		}
	}

	public static class Social {									// stand-in for the leaderboard service
		public static Dictionary<string, long> bestScores = new Dictionary<string, long>();

		public static void ReportScore(long score, string board, System.Action<bool> callback) {
			if (!bestScores.TryGetValue(board, out long best) || score > best)
				bestScores[board] = score;
			callback(true);
		}
	}
}
