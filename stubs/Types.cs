// Stand-in for the Unity engine (UnityEngine, UnityEngine.SceneManagement): math, camera, physics,
// rendering, audio, time, input, screen and application, with only the members the scripts call.
using System;
using System.Globalization;

namespace UnityEngine {

	public struct Vector2 {

		public float x;
		public float y;

		public Vector2 (float x, float y) {
			this.x = x;
			this.y = y;
		}

		public static readonly Vector2 zero = new Vector2 (0, 0);

		public static Vector2 operator + (Vector2 a, Vector2 b) {
			return new Vector2 (a.x + b.x, a.y + b.y);
		}
	}

	public struct Vector3 {

		public float x;
		public float y;
		public float z;

		public Vector3 (float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static readonly Vector3 zero = new Vector3 (0, 0, 0);
		public static readonly Vector3 one = new Vector3 (1, 1, 1);
		public static readonly Vector3 forward = new Vector3 (0, 0, 1);

		public static Vector3 operator + (Vector3 a, Vector3 b) {
			return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator - (Vector3 a, Vector3 b) {
			return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z);
		}

		public static Vector3 operator - (Vector3 a) {
			return new Vector3 (-a.x, -a.y, -a.z);
		}

		public static Vector3 operator * (Vector3 a, float d) {
			return new Vector3 (a.x * d, a.y * d, a.z * d);
		}

		public override string ToString () {
			return string.Format (CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z);
		}
	}

	/// <summary>
	/// 以欧拉角保存的旋转；作用于向量时依次绕 z、x、y 轴
	/// </summary>
	public struct Quaternion {

		internal Vector3 m_Euler;

		public static readonly Quaternion identity = new Quaternion ();

		public static Quaternion Euler (float x, float y, float z) {
			return new Quaternion { m_Euler = new Vector3 (x, y, z) };
		}

		public static Vector3 operator * (Quaternion rotation, Vector3 point) {
			double z = rotation.m_Euler.z / Mathf.Rad2Deg, x = rotation.m_Euler.x / Mathf.Rad2Deg, y = rotation.m_Euler.y / Mathf.Rad2Deg;
			double px = point.x * Math.Cos (z) - point.y * Math.Sin (z), py = point.x * Math.Sin (z) + point.y * Math.Cos (z), pz = point.z;
			double ty = py * Math.Cos (x) - pz * Math.Sin (x), tz = py * Math.Sin (x) + pz * Math.Cos (x);
			return new Vector3 ((float)(px * Math.Cos (y) + tz * Math.Sin (y)), (float)ty, (float)(tz * Math.Cos (y) - px * Math.Sin (y)));
		}
	}

	public struct Color {

		public float r;
		public float g;
		public float b;
		public float a;

		public Color (float r, float g, float b, float a) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static readonly Color white = new Color (1, 1, 1, 1);
		public static readonly Color gray = new Color (0.5f, 0.5f, 0.5f, 1);
		public static readonly Color clear = new Color (0, 0, 0, 0);
	}

	public struct Rect {

		public float x;
		public float y;
		public float width;
		public float height;

		public Rect (float x, float y, float width, float height) {
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}

		public float yMax { get { return y + height; } }
	}

	public static class Mathf {

		public const float Rad2Deg = 57.29578f;

		public static float Lerp (float a, float b, float t) {
			return a + (b - a) * Math.Clamp (t, 0, 1);
		}

		/// <summary>
		/// 沿最短方向插值角度
		/// </summary>
		public static float LerpAngle (float a, float b, float t) {
			float delta = ((b - a) % 360 + 360) % 360;
			if (delta > 180) {
				delta -= 360;
			}
			return a + delta * Math.Clamp (t, 0, 1);
		}
	}

	public static class Time {

		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
	}

	public static class Debug {

		public static void Log (object message) {
			Console.Error.WriteLine (message);
		}
	}

	public static class Input {

		public static Gyroscope gyro { get; internal set; } = new Gyroscope ();
	}

	/// <summary>
	/// 陀螺仪；rotationRate（弧度/秒）由宿主写入
	/// </summary>
	public class Gyroscope {

		public bool enabled;
		public Vector3 rotationRate;
	}

	public static class Screen {

		/// <summary>
		/// Screen height and safe area are fixed numbers in this stub, so the status bar height is
		/// 1920 - 1860 = 60; Unity reads them from the device.
		/// </summary>
		public static int height = 1920;
		public static Rect safeArea = new Rect (0, 0, 1080, 1860);
	}

	public static class Application {

		public static void Quit () {
			// Unity closes the player here; this stub only sets a flag and the scripts keep
			// running, so the host checks Engine.quit.
			Engine.quit = true;
		}
	}

	/// <summary>
	/// 屏幕一点的射线：从相机位置加上该点出发，沿 +z 方向，一个像素一个单位
	/// </summary>
	public class Camera : Behaviour {

		internal RenderTexture m_Frame = new RenderTexture { name = "camera frame" };	// 渲染出的画面

		public Ray ScreenPointToRay (Vector2 position) {
			return new Ray (transform.position + new Vector3 (position.x, position.y, 0), Vector3.forward);
		}
	}

	public struct Ray {

		public Vector3 origin;
		public Vector3 direction;

		public Ray (Vector3 origin, Vector3 direction) {
			this.origin = origin;
			this.direction = direction;
		}
	}

	public struct RaycastHit {

		public Collider collider;
	}

	public static class Physics {

		/// <summary>
		/// 命中最近的盒子（激活且启用）；射线沿 +z，如 ScreenPointToRay 所给
		/// </summary>
		public static bool Raycast (Ray ray, out RaycastHit hitInfo) {
			hitInfo = new RaycastHit ();
			float nearest = float.MaxValue;
			foreach (GameObject go in Engine.m_Objects) {
				BoxCollider box = go.GetComponent<BoxCollider> ();
				if (box == null || !box.m_Live) {
					continue;
				}
				Vector3 center = go.transform.position, half = box.size * 0.5f;
				float distance = center.z - half.z - ray.origin.z;
				if (Math.Abs (ray.origin.x - center.x) <= half.x && Math.Abs (ray.origin.y - center.y) <= half.y && center.z + half.z >= ray.origin.z && distance < nearest) {
					nearest = distance;
					hitInfo.collider = box;
				}
			}
			return hitInfo.collider != null;
		}
	}

	public class Collider : Behaviour {
	}

	public class BoxCollider : Collider {

		public Vector3 size = Vector3.one;
	}

	public class Renderer : Behaviour {

		Material m_Material;
		internal bool m_Visible;		// 上一帧是否可见

		public Material material { get { return m_Material ?? (m_Material = new Material ()); } }
	}

	public class MeshRenderer : Renderer {
	}

	public class Material : Object {

		public Texture mainTexture;
	}

	public class Texture : Object {
	}

	public class Texture2D : Texture {
	}

	public class RenderTexture : Texture {
	}

	public class AudioSource : Behaviour {

		public bool mute;

		public bool isPlaying { get; private set; }

		public void Play () {
			isPlaying = true;
		}

		public void Stop () {
			isPlaying = false;
		}
	}

	public class CanvasGroup : Behaviour {

		public float alpha = 1;
	}
}

namespace UnityEngine.SceneManagement {

	public static class SceneManager {

		public static void LoadScene (string sceneName) {
			// This stub only records the name; Unity replaces the loaded objects with the named
			// scene, but here the current scene stays in place.
			Engine.loadedScene = sceneName;
		}
	}
}
