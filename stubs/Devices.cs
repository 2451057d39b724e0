// Stand-in for Unity's devices and scene parts (UnityEngine): camera, renderers and materials, sound,
// animation, rigidbodies, 3D text, plain sphere physics, the log and the application. There is no
// renderer, speaker or physics engine: what a player would see or hear prints one line.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum CameraClearFlags
	{
		Skybox = 1,
		SolidColor = 2
	}

	[System.Flags]
	public enum DepthTextureMode
	{
		None = 0,
		Depth = 1,
		DepthNormals = 2,
		MotionVectors = 4
	}

	public class Camera : Behaviour
	{
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
		public DepthTextureMode depthTextureMode;

		public static Camera main {
			get { return Engine.All<Camera> ().FirstOrDefault (c => c.enabled && c.tag == "MainCamera"); }
		}
	}

	public class Shader : Object
	{
	}

	public class Texture2D : Object
	{
	}

	public class Material : Object
	{
		public Shader shader;
		readonly Dictionary<string, object> values = new Dictionary<string, object> ();

		public void SetTexture (string name, Texture2D value)
		{
			values [name] = value;
		}

		public void SetColor (string name, Color value)
		{
			values [name] = value;
		}

		public void SetFloat (string name, float value)
		{
			values [name] = value;
		}

		public Color GetColor (string name)
		{
			return values.TryGetValue (name, out object value) ? (Color)value : default(Color);
		}
	}

	public class Renderer : Behaviour
	{
		public Material material = new Material ();
	}

	public class MeshRenderer : Renderer
	{
	}

	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;

		public void Play ()
		{
			Engine.Print ("(sound: " + clip.name + ")");
		}
	}

	public class Animator : Behaviour
	{
		public void Play (string stateName)
		{
			Engine.Print ("(" + gameObject.name + " plays " + stateName + ")");
		}
	}

	public class Rigidbody : Component
	{
		public bool isKinematic;
		internal Vector3 torque;

		/// <summary>
		/// Torque only adds up in a field that nothing here reads back, so the body never turns,
		/// unlike Unity, whose physics step applies it.
		/// </summary>
		public void AddTorque (Vector3 torque)
		{
			this.torque = this.torque + torque;
		}
	}

	public class TextMesh : Component
	{
		public string text;
	}

	// A sphere of its radius round its transform's position.
	public class Collider : Behaviour
	{
		public float radius = 0.5f;
	}

	public struct Ray
	{
		public Vector3 origin, direction;

		public Ray (Vector3 origin, Vector3 direction)
		{
			this.origin = origin;
			this.direction = direction * (1f / direction.magnitude);
		}
	}

	public struct RaycastHit
	{
		public Transform transform;
		public float distance;
	}

	public static class Physics
	{
		// The nearest enabled collider of an active object that the ray passes through.
		public static bool Raycast (Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit { distance = float.MaxValue };
			foreach (var c in Engine.All<Collider> ().Where (c => c.enabled)) {
				Vector3 toCentre = c.transform.position - ray.origin;
				float along = toCentre.x * ray.direction.x + toCentre.y * ray.direction.y + toCentre.z * ray.direction.z;
				float offSquared = toCentre.magnitude * toCentre.magnitude - along * along;
				if (offSquared > c.radius * c.radius) {
					continue;
				}
				float distance = along - (float)System.Math.Sqrt (c.radius * c.radius - offSquared);
				// A ray that starts inside a sphere hits it at distance 0 in this stub, whereas
				// Unity's Raycast does not report a collider that contains the origin.
				if (distance < 0f) {
					distance = 0f;
				}
				if (along + c.radius >= 0f && distance <= maxDistance && distance < hitInfo.distance) {
					hitInfo = new RaycastHit { transform = c.transform, distance = distance };
				}
			}
			return hitInfo.transform != null;
		}
	}

	public static class Debug
	{
		public static void Log (object message)
		{
			Engine.Print ("log: " + message);
		}

		public static void LogWarning (object message)
		{
			Engine.Print ("warning: " + message);
		}

		public static void LogError (object message)
		{
			Engine.Print ("error: " + message);
		}
	}

	public static class Application
	{
		public static int targetFrameRate = -1;

		public static void OpenURL (string url)
		{
			Engine.Print ("(opens " + url + ")");
		}
	}
}
