using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// Each test starts a fresh world with the example's scenes and reads what was logged.
/// </summary>
public abstract class World : IDisposable
{
	readonly StringWriter log = new StringWriter ();
	readonly TextWriter stdout = Console.Out;

	protected World ()
	{
		Engine.Reset ();
		Scenes.Register ();
		Console.SetOut (log);
	}

	public void Dispose ()
	{
		Console.SetOut (stdout);
	}

	protected string Log
	{
		get { return log.ToString (); }
	}

	/// <summary>
	/// Boots from scene 0 and waits until the main menu is open.
	/// </summary>
	protected void Boot ()
	{
		SceneManager.LoadScene (0);
		Engine.Wait (4f);
	}

	protected static T Find<T> (string name)
	{
		return GameObject.Find (name).GetComponent<T> ();
	}
}
