/*
 * Drives the game from standard input. It registers the scenes, loads the first one, then splits
 * each non-empty line on spaces and runs it as a command. After each command it prints every Text
 * whose string changed since it was last printed, tagged with its object name. Run chooses the
 * command by its first word. The reflective form looks up a public method by name on the named
 * object's components and fills in the parameters through Convert. A failing command prints only
 * its exception message, and the loop keeps going until input ends.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Does the engine's part: loads the boot scene, steps frames and reads one command a line, as
/// the player's touches and the inspector's event wiring would reach the scripts.
/// wait SECONDS | click OBJECT | OBJECT METHOD [ARG...]
/// </summary>
public static class Program
{
	/// <summary>
	/// Holds the last string printed for each Text. A Text is printed when it is first seen, even
	/// if its string never changes, and again each time its string differs.
	/// </summary>
	static Dictionary<Text, string> shown = new Dictionary<Text, string> ();

	public static void Main ()
	{
		Scenes.Register ();
		SceneManager.LoadScene (0);
		Engine.Step ();
		string line;
		while ((line = Console.ReadLine ()) != null)
		{
			// RemoveEmptyEntries lets commands carry repeated spaces. A blank line gives no words
			// and is skipped, so it neither runs nor triggers the Text printout.
			string[] words = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0)
			{
				continue;
			}
			try
			{
				Run (words);
			}
			catch (Exception e)
			{
				// Because Invoke below uses DoNotWrapExceptions, a method's own exception arrives
				// here with its own message rather than wrapped in a TargetInvocationException.
				Console.WriteLine ("Exception: " + e.Message);
			}
			// This check runs after every command, failed ones included, so text set before an
			// exception still appears.
			foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text> ())
			{
				if (!shown.TryGetValue (text, out string before) || before != text.text)
				{
					shown[text] = text.text;
					Console.WriteLine ("[" + text.name + "] " + text.text);
				}
			}
		}
	}

	static void Run (string[] words)
	{
		// A wait needs exactly one argument. "wait" with none or with two falls through and is
		// treated as an object named wait.
		if (words[0] == "wait" && words.Length == 2)
		{
			// The seconds parse with the invariant culture, so "0.5" is half a second on any
			// locale. A bad number throws and Main prints it.
			Engine.Wait (float.Parse (words[1], CultureInfo.InvariantCulture));
			return;
		}
		// For click the object name is the second word; otherwise it is the first. "click" with no
		// name indexes past the end and throws.
		GameObject target = GameObject.Find (words[words[0] == "click" ? 1 : 0]);
		if (!target)
		{
			Console.WriteLine ("No object named " + words[words[0] == "click" ? 1 : 0]);
		}
		else if (words[0] == "click")
		{
			target.GetComponent<Button> ().onClick.Invoke ();
		}
		else
		{
			string[] args = words.Skip (2).ToArray ();
			// GetComponentsInChildren also returns the children's components, so this filter keeps
			// only the ones on the object itself, in the order they are returned.
			foreach (Component c in target.GetComponentsInChildren<Component> ().Where (c => c.gameObject == target))
			{
				// ElementAtOrDefault gives null when no method name was given. Then no method
				// matches, and the message below shows an empty name.
				foreach (MethodInfo method in c.GetType ().GetMethods ().Where (m => m.Name == words.ElementAtOrDefault (1)))
				{
					ParameterInfo[] parameters = method.GetParameters ();
					// A method fits when no argument is left over and every parameter past the
					// given ones is optional. For example, Foo(int a, int b = 2) takes one or two
					// arguments, but not zero or three. The first fitting overload on the first
					// component wins.
					if (args.Length <= parameters.Length && parameters.Skip (args.Length).All (p => p.IsOptional))
					{
						object[] values = parameters.Select ((p, i) => i < args.Length ? Convert (args[i], p.ParameterType) : p.DefaultValue).ToArray ();
						// GetMethods also returns public static methods; for those, Invoke ignores
						// the component passed.
						object result = method.Invoke (c, BindingFlags.DoNotWrapExceptions, null, values, null);
						if (method.ReturnType != typeof(void))
						{
							Console.WriteLine (method.Name + " returned " + result);
						}
						return;
					}
				}
			}
			// This line is reached when no component has a fitting method, including when the name
			// exists but no overload takes this many arguments.
			Console.WriteLine ("No method " + words.ElementAtOrDefault (1) + " on " + words[0] + " taking " + args.Length + " arguments");
		}
	}

	static object Convert (string arg, Type type)
	{
		// Vector3 arguments are written x,y,z without spaces, for example 0,1.5,-2. Fewer than
		// three parts throw.
		if (type == typeof(Vector3))
		{
			float[] xyz = arg.Split (',').Select (s => float.Parse (s, CultureInfo.InvariantCulture)).ToArray ();
			return new Vector3 (xyz[0], xyz[1], xyz[2]);
		}
		// The word null passes a null reference instead of the string "null".
		if (arg == "null")
		{
			return null;
		}
		// Enums parse by member name or number, with case sensitivity, for example WALKER.
		// Everything else goes through ChangeType with the invariant culture, so floats use a dot.
		return type.IsEnum ? Enum.Parse (type, arg) : System.Convert.ChangeType (arg, type, CultureInfo.InvariantCulture);
	}
}
