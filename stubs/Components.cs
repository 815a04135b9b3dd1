// Stand-in for the Unity engine: camera, ray casts, input, cursor, art, bodies and colliders (no
// physics), sound, animation and UI.
namespace UnityEngine {
	public class Camera : Component {
		public float fieldOfView = 60;

		public Ray ScreenPointToRay (Vector3 p) {
			float t = MathF.Tan (fieldOfView * Mathf.Deg2Rad / 2);
			Vector3 d = new Vector3 ((2 * p.x / Screen.width - 1) * t * Screen.width / Screen.height, (2 * p.y / Screen.height - 1) * t, 1);
			return new Ray (transform.position, transform.rotation * d);
		}
	}

	public struct Ray {
		public Vector3 origin, direction;

		public Ray (Vector3 origin, Vector3 direction) {
			this.origin = origin;
			this.direction = direction * (1 / direction.magnitude);
		}
	}

	public struct RaycastHit {
		public Vector3 point;
		public Collider collider;
	}

	public static class Physics {
		// The nearest active BoxCollider, an axis-aligned box.
		public static bool Raycast (Ray ray, out RaycastHit hit, float maxDistance) {
			hit = default;
			foreach (BoxCollider b in Engine.objects.Where (o => o.activeInHierarchy).SelectMany (o => o.components.OfType<BoxCollider> ())) {
				Vector3 o = ray.origin - b.transform.position - b.center;
				float near = 0, far = maxDistance;
				for (int i = 0; i < 3; i++) {
					float t1 = (-b.size[i] / 2 - o[i]) / ray.direction[i], t2 = (b.size[i] / 2 - o[i]) / ray.direction[i];
					near = Math.Max (near, Math.Min (t1, t2));
					far = Math.Min (far, Math.Max (t1, t2));
				}
				if (near <= far) {
					maxDistance = near;
					hit.point = ray.origin + ray.direction * near;
					hit.collider = b;
				}
			}
			return hit.collider != null;
		}
	}

	public enum KeyCode { Alpha1, Alpha2, Alpha3, KeypadPlus, KeypadMinus, Mouse0 }

	// Set by the host; pressed and axes last one frame.
	public static class Input {
		public static Vector3 mousePosition;
		public static readonly HashSet<KeyCode> held = new HashSet<KeyCode> (), pressed = new HashSet<KeyCode> ();
		public static readonly Dictionary<string, float> axes = new Dictionary<string, float> ();

		public static bool GetKey (KeyCode key) => held.Contains (key);
		public static bool GetKeyDown (KeyCode key) => pressed.Contains (key);
		public static bool GetMouseButton (int button) => held.Contains (KeyCode.Mouse0 + button);
		public static float GetAxis (string axis) => axes.GetValueOrDefault (axis);
	}

	public static class Time {
		public static float deltaTime;
	}

	public static class Screen {
		public static int width = 1280, height = 720;
	}

	public enum CursorMode { ForceSoftware }

	public static class Cursor {
		// Null: the system cursor.
		public static Texture2D current;

		public static void SetCursor (Texture2D texture, Vector2 hotSpot, CursorMode mode) {
			current = texture;
		}
	}

	public class Texture2D : Object {
	}

	public class Sprite : Object {
	}

	public class Rigidbody : Component {
		public Vector3 velocity, angularVelocity;

		public void AddTorque (Vector3 torque) {
			angularVelocity += torque;
		}
	}

	public class Collider : Component {
	}

	public class BoxCollider : Collider {
		public Vector3 center, size = Vector3.one;
	}

	public class CapsuleCollider : Collider {
		public float height;
		public Vector3 center;
	}

	public class Collision {
		public Collider collider;
	}

	public class ParticleSystem : Component {
		public float startSpeed, startSize;
	}

	public class AudioClip : Object {
		public float length;
	}

	public class AudioSource : Component {
		public AudioClip clip;
		public float pitch = 1, volume = 1;

		public bool isPlaying { get; private set; }
		public void Play () {
			isPlaying = true;
		}
		public void Stop () {
			isPlaying = false;
		}
	}

	public class Animator : Component {
		readonly Dictionary<string, bool> bools = new Dictionary<string, bool> ();

		public void SetBool (string name, bool value) {
			bools[name] = value;
		}
		public bool GetBool (string name) => bools.GetValueOrDefault (name);
	}

	public class GUI {
	}
}

namespace UnityEngine.UI {
	public class Image : Component {
		public Sprite sprite;
	}

	public class Text : Component {
		public string text;
	}
}
