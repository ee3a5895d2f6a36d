// Stand-in for the Unity engine: time, logging, saved settings, the application, assets, sound, animation and plain physics.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float timeScale { get; set; } = 1f;
	}

	public static class Debug
	{
		public static void Log (object message)
		{
			Console.WriteLine (message);
		}

		public static void LogWarning (object message)
		{
			Console.WriteLine ("Warning: " + message);
		}

		public static void LogError (object message)
		{
			Console.WriteLine ("Error: " + message);
		}

		public static void DrawRay (Vector3 start, Vector3 dir, Color color)
		{
		}
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, int> values = new Dictionary<string, int> ();

		public static bool HasKey (string key)
		{
			return values.ContainsKey (key);
		}

		public static int GetInt (string key)
		{
			return values.TryGetValue (key, out int value) ? value : 0;
		}

		public static void SetInt (string key, int value)
		{
			values[key] = value;
		}

		public static void DeleteAll ()
		{
			values.Clear ();
		}
	}

	public static class Application
	{
		public static string productName
		{
			get { return "Game"; }
		}

		public static string identifier
		{
			get { return "com.example.game"; }
		}

		/// <summary>
		/// The scene swaps in on the frame after progress reaches 1, about a second later. An
		/// unknown name logs an error and gives null.
		/// </summary>
		public static AsyncOperation LoadLevelAsync (string name)
		{
			int index = Engine.SceneIndex (name);
			if (index < 0)
			{
				Debug.LogError ("Scene '" + name + "' is not in the build");
				return null;
			}
			AsyncOperation op = new AsyncOperation { scene = index };
			Engine.loads.Add (op);
			return op;
		}

		public static void Quit ()
		{
			Debug.Log ("Application.Quit");
		}

		public static void OpenURL (string url)
		{
			Debug.Log ("OpenURL: " + url);
		}
	}

	public class AsyncOperation
	{
		internal int scene;
		public float progress { get; internal set; }
	}

	public static class Screen
	{
		public static int width
		{
			get { return 800; }
		}

		public static int height
		{
			get { return 480; }
		}
	}

	public class Texture : Object
	{
	}

	public class Texture2D : Texture
	{
		public int width, height;

		public Texture2D (int width, int height, TextureFormat format, bool mipmap)
		{
			this.width = width;
			this.height = height;
		}

		/// <summary>
		/// Nothing is drawn, so there are no pixels to read.
		/// </summary>
		public void ReadPixels (Rect source, int destX, int destY)
		{
		}

		public void Apply ()
		{
		}
	}

	public class Material : Object
	{
		public Texture mainTexture;
	}

	public class Sprite : Object
	{
	}

	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		public List<AudioClip> played = new List<AudioClip> ();

		public void PlayOneShot (AudioClip clip)
		{
			played.Add (clip);
		}

		public void Stop ()
		{
		}
	}

	public struct AnimatorStateInfo
	{
		internal string state;
		public float normalizedTime;

		public bool IsName (string name)
		{
			return state == name;
		}
	}

	/// <summary>
	/// Every clip lasts one second: a trigger enters the state of its name, which returns to
	/// "Idle" once played. Parameters drive nothing, as nothing is drawn.
	/// </summary>
	public class Animator : Behaviour
	{
		AnimatorStateInfo info = new AnimatorStateInfo { state = "Idle" };

		public void SetFloat (string name, float value)
		{
		}

		public void SetTrigger (string name)
		{
			info = new AnimatorStateInfo { state = name };
		}

		public void ResetTrigger (string name)
		{
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo (int layerIndex)
		{
			return info;
		}

		void Update ()
		{
			info.normalizedTime += Time.deltaTime;
			if (info.normalizedTime > 1f)
			{
				info = new AnimatorStateInfo { state = "Idle" };
			}
		}
	}

	/// <summary>
	/// A sphere of radius around its object.
	/// </summary>
	public class Collider : Component
	{
		public float radius = 0.5f;
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;

		public void AddForce (Vector3 force, ForceMode mode)
		{
			velocity += force;
		}
	}

	public struct RaycastHit
	{
		public Collider collider;
	}

	public static class Physics
	{
		/// <summary>
		/// Finds the nearest collider the ray meets within maxDistance, passing over one it starts
		/// inside.
		/// </summary>
		public static bool Raycast (Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit ();
			Vector3 dir = direction.normalized;
			foreach (Collider c in Object.FindObjectsOfType<Collider> ())
			{
				Vector3 offset = origin - c.transform.position;
				float b = Vector3.Dot (offset, dir), outside = Vector3.Dot (offset, offset) - c.radius * c.radius;
				float distance = -b - (float)Math.Sqrt (Math.Max (0f, b * b - outside));
				if (outside > 0f && b * b >= outside && distance >= 0f && distance <= maxDistance)
				{
					maxDistance = distance;
					hitInfo.collider = c;
				}
			}
			return !(hitInfo.collider is null);
		}
	}

	[AttributeUsage (AttributeTargets.Field)]
	public class HeaderAttribute : Attribute
	{
		public HeaderAttribute (string header)
		{
		}
	}

	[AttributeUsage (AttributeTargets.Field)]
	public class SpaceAttribute : Attribute
	{
		public SpaceAttribute (float height)
		{
		}
	}

	[AttributeUsage (AttributeTargets.Field)]
	public class TooltipAttribute : Attribute
	{
		public TooltipAttribute (string tooltip)
		{
		}
	}

	[AttributeUsage (AttributeTargets.Field)]
	public class TextAreaAttribute : Attribute
	{
	}

	[AttributeUsage (AttributeTargets.Field)]
	public class SerializeField : Attribute
	{
	}

	[AttributeUsage (AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		internal Type[] types;

		public RequireComponent (params Type[] types)
		{
			this.types = types;
		}
	}

	[AttributeUsage (AttributeTargets.Class)]
	public class AddComponentMenu : Attribute
	{
		public AddComponentMenu (string menuName)
		{
		}
	}
}
