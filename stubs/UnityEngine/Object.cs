// Stand-in for the Unity engine: objects, game objects and components, with Unity's null rules for destroyed objects.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;

		public virtual string name { get; set; }

		public static bool operator == (Object a, Object b)
		{
			bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals (a, b);
		}

		public static bool operator != (Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool (Object o)
		{
			return !(o is null) && !o.destroyed;
		}

		internal Object Clone ()
		{
			return (Object)MemberwiseClone ();
		}

		public override string ToString ()
		{
			return name;
		}

		public static T Instantiate<T> (T original) where T : Object
		{
			return Instantiate (original, (original as GameObject).transform.position, (original as GameObject).transform.rotation);
		}

		public static T Instantiate<T> (T original, Vector3 position, Quaternion rotation) where T : Object
		{
			GameObject go = Engine.Copy (original as GameObject);
			go.transform.position = position;
			go.transform.rotation = rotation;
			Engine.Sync (go);
			return (T)(Object)go;
		}

		public static void Destroy (Object obj)
		{
			Destroy (obj, 0f);
		}

		public static void Destroy (Object obj, float t)
		{
			Engine.destroys.Add (new KeyValuePair<Object, float> (obj, Engine.time + t));
		}

		public static void DontDestroyOnLoad (Object target)
		{
			Transform t = target is Component c ? c.transform : ((GameObject)target).transform;
			while (!(t.parentT is null))
			{
				t = t.parentT;
			}
			t.gameObject.keep = true;
		}

		public static T[] FindObjectsOfType<T> () where T : Object
		{
			List<T> found = new List<T> ();
			foreach (GameObject g in Engine.objects)
			{
				if (g.activeInHierarchy)
				{
					foreach (Component c in g.components)
					{
						if (c is T t)
						{
							found.Add (t);
						}
					}
				}
			}
			return found.ToArray ();
		}

		public static T FindObjectOfType<T> () where T : Object
		{
			T[] found = FindObjectsOfType<T> ();
			return found.Length > 0 ? found[0] : null;
		}

		public static Object FindObjectOfType (Type type)
		{
			return Array.Find (FindObjectsOfType<Component> (), type.IsInstanceOfType);
		}
	}

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component> ();
		internal bool active = true, dying, prefab, keep;
		public string tag = "Untagged";
		public Transform transform { get; private set; }

		public GameObject (string name, params Type[] components)
		{
			this.name = name;
			transform = Array.IndexOf (components, typeof(RectTransform)) >= 0 ? new RectTransform () : new Transform ();
			transform.go = this;
			this.components.Add (transform);
			Engine.objects.Add (this);
			foreach (Type type in components)
			{
				if (type != typeof(RectTransform))
				{
					AddComponent (type);
				}
			}
		}

		public bool activeSelf
		{
			get { return active; }
		}

		public bool activeInHierarchy
		{
			get { return active && !dying && !destroyed && (transform.parentT is null || transform.parentT.gameObject.activeInHierarchy); }
		}

		public void SetActive (bool value)
		{
			active = value;
			Engine.Sync (this);
		}

		public T AddComponent<T> () where T : Component
		{
			return (T)AddComponent (typeof(T));
		}

		internal Component AddComponent (Type type)
		{
			foreach (RequireComponent required in type.GetCustomAttributes (typeof(RequireComponent), true))
			{
				foreach (Type needed in required.types)
				{
					if (GetComponent (needed) is null)
					{
						AddComponent (needed);
					}
				}
			}
			Component c = (Component)Activator.CreateInstance (type);
			c.go = this;
			components.Add (c);
			Engine.Sync (this);
			return c;
		}

		Component GetComponent (Type type)
		{
			return components.Find (type.IsInstanceOfType);
		}

		public T GetComponent<T> ()
		{
			foreach (Component c in components)
			{
				if (c is T t)
				{
					return t;
				}
			}
			return default(T);
		}

		public T[] GetComponentsInChildren<T> ()
		{
			List<T> found = new List<T> ();
			Gather (found);
			return found.ToArray ();
		}

		void Gather<T> (List<T> found)
		{
			if (activeInHierarchy)
			{
				foreach (Component c in components)
				{
					if (c is T t)
					{
						found.Add (t);
					}
				}
				foreach (Transform child in transform.children)
				{
					child.gameObject.Gather (found);
				}
			}
		}

		public static GameObject Find (string name)
		{
			return Engine.objects.Find (g => g.name == name && g.activeInHierarchy);
		}
	}

	public class Component : Object
	{
		internal GameObject go;

		public override string name
		{
			get { return go.name; }
			set { go.name = value; }
		}

		public GameObject gameObject
		{
			get { return go; }
		}

		public Transform transform
		{
			get { return go.transform; }
		}

		public string tag
		{
			get { return go.tag; }
			set { go.tag = value; }
		}

		public T GetComponent<T> ()
		{
			return go.GetComponent<T> ();
		}
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;
		internal bool awoken, started, onEnabled;

		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				isEnabled = value;
				Engine.Sync (go);
			}
		}

		public bool isActiveAndEnabled
		{
			get { return !destroyed && isEnabled && go.activeInHierarchy; }
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine (IEnumerator routine)
		{
			Coroutine c = new Coroutine { owner = this, routine = routine };
			Engine.routines.Add (c);
			Engine.Resume (c);
			return c;
		}

		public void StopCoroutine (IEnumerator routine)
		{
			Engine.Stop (this, routine);
		}

		public void StopAllCoroutines ()
		{
			Engine.Stop (this, null);
		}

		public void Invoke (string methodName, float time)
		{
			Engine.invokes.Add (new Engine.Pending { owner = this, method = methodName, at = Engine.time + time });
		}

		public void CancelInvoke ()
		{
			Engine.invokes.RemoveAll (p => p.owner == this);
		}

		public static void print (object message)
		{
			Debug.Log (message);
		}
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal int mode, frame;
		internal float until;
		internal bool stopped;
	}

	public sealed class WaitForSeconds
	{
		internal float seconds;

		public WaitForSeconds (float seconds)
		{
			this.seconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame
	{
	}

	public class Transform : Component
	{
		internal Transform parentT;
		internal List<Transform> children = new List<Transform> ();
		internal Vector3 localPosition;
		public Quaternion rotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Vector3 position
		{
			get { return parentT is null ? localPosition : parentT.position + localPosition; }
			set { localPosition = parentT is null ? value : value - parentT.position; }
		}

		public int childCount
		{
			get { return children.Count; }
		}

		public Transform GetChild (int index)
		{
			return children[index];
		}

		public void SetParent (Transform parent, bool worldPositionStays)
		{
			Vector3 world = position;
			if (!(parentT is null))
			{
				parentT.children.Remove (this);
			}
			parentT = parent;
			if (!(parent is null))
			{
				parent.children.Add (this);
			}
			if (worldPositionStays)
			{
				position = world;
			}
			Engine.Sync (go);
		}
	}

	public class RectTransform : Transform
	{
	}
}
