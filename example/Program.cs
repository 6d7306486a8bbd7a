using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace BibleQuizHost {

	// The start: loads a scene (Intro by default) and runs the player's commands from stdin, one a
	// line, between frames. A name with spaces is written in double quotes.
	//   wait S                 run S seconds of frames
	//   tap NAME|PATH          press and release on that object
	//   hold NAME|PATH S       press, hold S seconds, release
	//   drag NAME|PATH DX DY   press on that object, move the pointer by DX, DY pixels, release
	//   back                   the back key
	//   send NAME METHOD [ARG] SendMessage to that object (an int or bool ARG is passed as such, unless the method takes only text)
	//   show NAME|PATH         its text, active, renderer and collider state
	//   prefs                  the PlayerPrefs
	//   scene                  the loaded scene
	public static class Program {

		static readonly Vector2 Centre = new Vector2 (400, 240);

		public static int Main (string[] args) {
			Scenes.Register ();
			Application.LoadLevel (args.Length > 0 ? args [0] : "Intro");
			string line;
			while ((line = Console.ReadLine ()) != null) {
				List<string> words = Split (line);
				if (words.Count == 0 || words [0].StartsWith ("#")) continue;
				Console.WriteLine ("> " + line.Trim ());
				try {
					Run (words);
				} catch (Exception e) {
					Console.WriteLine ("host: " + e.Message);
				}
			}
			return 0;
		}

		public static void Run (List<string> w) {
			switch (w [0]) {
			case "wait":
				Engine.Run (Number (w [1]));
				break;
			case "tap":
				Engine.PointerDown (Target (w [1]), Centre);
				Engine.Frame ();
				Engine.PointerUp ();
				Engine.Frame ();
				break;
			case "hold":
				Engine.PointerDown (Target (w [1]), Centre);
				Engine.Run (Number (w [2]));
				Engine.PointerUp ();
				Engine.Frame ();
				break;
			case "drag":
				Engine.PointerDown (Target (w [1]), Centre);
				Engine.Frame ();
				Vector2 to = Centre + new Vector2 (Number (w [2]), w.Count > 3 ? Number (w [3]) : 0);
				for (int i = 1; i <= 10; i++) {
					Engine.PointerMove (Vector2.Lerp (Centre, to, i / 10f));
					Engine.Frame ();
				}
				Engine.PointerUp ();
				Engine.Frame ();
				break;
			case "back":
				Engine.BackKey ();
				Engine.Frame ();
				break;
			case "send":
				GameObject receiver = Target (w [1]);
				receiver.SendMessage (w [2], w.Count > 3 ? Argument (w [3], receiver, w [2]) : null);
				break;
			case "show":
				Console.WriteLine (Show (w [1]));
				break;
			case "prefs":
				Console.WriteLine (PlayerPrefs.Dump ());
				break;
			case "scene":
				Console.WriteLine ("scene: " + Application.loadedLevelName);
				break;
			default:
				Console.WriteLine ("host: unknown command " + w [0]);
				break;
			}
		}

		static float Number (string s) {
			return float.Parse (s, CultureInfo.InvariantCulture);
		}

		static object Argument (string s) {
			int i;
			bool b;
			if (int.TryParse (s, NumberStyles.Integer, CultureInfo.InvariantCulture, out i)) return i;
			if (bool.TryParse (s, out b)) return b;
			return s;
		}

		// A method that takes only text (GetJar's ReciveJar("25")) gets the word as written.
		static object Argument (string s, GameObject to, string method) {
			object a = Argument (s);
			List<Type> types = to.GetComponentsInChildren<MonoBehaviour> ().Where (b => b.gameObject == to)
				.SelectMany (b => b.GetType ().GetMethods (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				.Where (m => m.Name == method && m.GetParameters ().Length == 1)
				.Select (m => m.GetParameters () [0].ParameterType).ToList ();
			return types.Contains (typeof (string)) && !types.Any (t => t.IsInstanceOfType (a)) ? s : a;
		}

		// The object the player points at: the live one of that name or path, else a blank one.
		static GameObject Target (string name) {
			return Engine.FindExisting (name) ?? GameObject.Find (name);
		}

		public static string Show (string name) {
			GameObject go = Engine.FindExisting (name);
			if (go == null) return name + ": no such object";
			List<string> parts = new List<string> { name + ":", "active=" + go.activeInHierarchy };
			TextMesh text = go.GetComponent<TextMesh> ();
			parts.Add ("text=\"" + text.text + "\"");
			foreach (GUIText gui in go.GetComponentsInChildren<GUIText> ()) {
				if (gui.gameObject == go) parts.Add ("guitext=\"" + gui.text + "\" color=" + gui.material.color);
			}
			parts.Add ("renderer=" + go.GetComponent<Renderer> ().enabled);
			parts.Add ("collider=" + go.GetComponent<Collider> ().enabled);
			Animation anim = go.GetComponent<Animation> ();
			if (anim.isPlaying) parts.Add ("playing=" + string.Join (",", anim.PlayingClips ()));
			return string.Join (" ", parts);
		}

		public static List<string> Split (string line) {
			List<string> words = new List<string> ();
			int i = 0;
			while (i < line.Length) {
				if (char.IsWhiteSpace (line [i])) { i++; continue; }
				if (line [i] == '"') {
					int end = line.IndexOf ('"', i + 1);
					if (end < 0) end = line.Length;
					words.Add (line.Substring (i + 1, end - i - 1));
					i = end + 1;
				} else {
					int end = i;
					while (end < line.Length && !char.IsWhiteSpace (line [end])) end++;
					words.Add (line.Substring (i, end - i));
					i = end;
				}
			}
			return words;
		}
	}
}
