// Stand-in for Firebase Analytics, the Android toast and the UM share utility: nothing is sent or shown; it logs and keeps its state.
using System.Collections.Generic;
using UnityEngine;

public static class FirebaseAnalytics
{
	static bool enabled;

	static FirebaseAnalytics ()
	{
		Engine.OnReset (() => enabled = false);
	}

	public static void Init ()
	{
		Debug.Log ("Firebase: init");
	}

	public static void SetEnabled (bool on)
	{
		enabled = on;
		Debug.Log ("Firebase: enabled " + on);
	}

	public static void SetMinimumSessionDuration (long milliseconds)
	{
		Debug.Log ("Firebase: minimum session " + milliseconds + " ms");
	}

	public static void SetSessionTimeoutDuration (long milliseconds)
	{
		Debug.Log ("Firebase: session timeout " + milliseconds + " ms");
	}

	public static void LogEvent (string name, Dictionary<string, object> parameters)
	{
		if (enabled)
			Debug.Log ("Firebase event: " + name + (parameters == null ? "" : " " + string.Join (", ", parameters)));
	}
}

public static class AndroidToast
{
	public static void ShowToastNotification (string text)
	{
		Debug.Log ("Toast: " + text);
	}
}

public static class UM_ShareUtility
{
	public static void FacebookShare (string text)
	{
		FacebookShare (text, null);
	}

	public static void FacebookShare (string text, Texture2D image)
	{
		Debug.Log ("Share on Facebook: " + text + (image == null ? "" : " with an image"));
	}

	public static void TwitterShare (string text)
	{
		TwitterShare (text, null);
	}

	public static void TwitterShare (string text, Texture2D image)
	{
		Debug.Log ("Share on Twitter: " + text + (image == null ? "" : " with an image"));
	}

	public static void WhatsappShare (string text, Texture2D image)
	{
		Debug.Log ("Share on WhatsApp: " + text + (image == null ? "" : " with an image"));
	}

	public static void ShareMedia (string caption, string text)
	{
		ShareMedia (caption, text, null);
	}

	public static void ShareMedia (string caption, string text, Texture2D image)
	{
		Debug.Log ("Share (" + caption + "): " + text + (image == null ? "" : " with an image"));
	}
}
