// Stand-in for the Unity engine's events and scene management.
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction ();

	public delegate void UnityAction<T0> (T0 arg0);

	public abstract class UnityEventBase
	{
		internal UnityEventBase Clone ()
		{
			return (UnityEventBase)MemberwiseClone ();
		}
	}

	public class UnityEvent : UnityEventBase
	{
		List<UnityAction> calls = new List<UnityAction> ();

		public void AddListener (UnityAction call)
		{
			calls.Add (call);
		}

		public void RemoveAllListeners ()
		{
			calls.Clear ();
		}

		public void Invoke ()
		{
			foreach (UnityAction call in calls.ToArray ())
			{
				call ();
			}
		}
	}

	public class UnityEvent<T0> : UnityEventBase
	{
		List<UnityAction<T0>> calls = new List<UnityAction<T0>> ();

		public void AddListener (UnityAction<T0> call)
		{
			calls.Add (call);
		}

		public void RemoveAllListeners ()
		{
			calls.Clear ();
		}

		public void Invoke (T0 arg0)
		{
			foreach (UnityAction<T0> call in calls.ToArray ())
			{
				call (arg0);
			}
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static void LoadScene (int sceneBuildIndex)
		{
			Engine.Load (sceneBuildIndex);
		}
	}
}
