using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Net.Sockets;
using System.Net;
using BibleQuizHost;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

namespace BibleQuizTests {

	// Runs the game as the start does: example's scene builders, its commands, what the scripts print.
	public static class Game {

		// A new player (empty PlayerPrefs in a file of the test's own), the game's static state as at
		// a fresh start, and the scene loaded through the start's builders.
		public static void Start (string scene, Action<string> prefs = null) {
			// The process id keeps runs in other processes off this file. Deleting it first means
			// the player starts with no keys at all.
			string file = Path.Combine (Path.GetTempPath (), "biblequiz-test-prefs-" + Environment.ProcessId + ".txt");
			File.Delete (file);
			Environment.SetEnvironmentVariable ("BIBLEQUIZ_PREFS", file);
			// Reset drops the loaded prefs, so the next read takes this file. The prefs callback
			// must write it before PlayerInfo.Load first reads it.
			Engine.Reset ();
			// The engine's Random is static, so a fixed one set by an earlier test would otherwise
			// carry over.
			UnpredictableRandom ();
			if (prefs != null) prefs (file);
			JeziciAnimacije.izabraniJezik = "en";
			JeziciAnimacije.cantFindConnection = false;
			JeziciAnimacije.currentDate = new DateTime ();
			AuticScript.whatmusic = "quizMusic";
			// This is static, so a paying store from an earlier test would carry over.
			StartUpGameObject.PayForTests = false;
			if (Facebook.Unity.FB.IsLoggedIn) Facebook.Unity.FB.LogOut ();
			PlayerInfo.Load ();
			MenuScript.Load ();
			// These are set after Load, so sound and music are on whatever Load read.
			MenuScript.soundOn = MenuScript.musicOn = true;
			MenuScript.loggedIn = false;
			Scenes.Register ();
			Application.LoadLevel (scene);
		}

		// Runs the start's commands, one a line; returns what was printed meanwhile.
		public static string Do (params string[] lines) {
			// The output is restored in finally, so a command that throws does not leave the
			// console captured.
			TextWriter console = Console.Out;
			StringWriter output = new StringWriter ();
			Console.SetOut (output);
			try {
				foreach (string line in lines) Program.Run (Program.Split (line));
			} finally {
				Console.SetOut (console);
			}
			return output.ToString ();
		}

		public static GameObject Find (string name) {
			return Engine.FindExisting (name);
		}

		public static string Text (string name) {
			return Find (name).GetComponent<TextMesh> ().text;
		}

		public static Animation Anim (string name) {
			return Find (name).GetComponent<Animation> ();
		}

		public static Manager Manager {
			get { return Find ("Main Camera").GetComponent<Manager> (); }
		}

		public static string AnswerButton (int n) {
			return "\"Main Camera/Odgovor/Odgovor " + n + "/odgovor\"";
		}

		// The number (1-4) of the button that shows the question's right answer.
		public static int RightAnswer () {
			string right = Manager.pitanje [2];
			// First throws when no button shows the right answer.
			return Enumerable.Range (1, 4).First (n => Text ("Main Camera/Odgovor/Odgovor " + n + "/odgovor/pitanje") == right);
		}

		// Waits until a question's answers are out and can be tapped (at most a minute).
		public static void WaitForQuestion () {
			// 240 waits of 0.25 s make 60 s.
			for (int i = 0; i < 240 && !Field<bool> ("clickAble"); i++) Do ("wait 0.25");
		}

		// The engine's Random: a new unseeded one, or one that always gives the top of each range.
		static readonly FieldInfo rng = typeof (UnityEngine.Random).GetField ("rng", BindingFlags.NonPublic | BindingFlags.Static);

		public static void UnpredictableRandom () {
			rng.SetValue (null, new System.Random ());
		}

		public static void HighestRandom () {
			rng.SetValue (null, new Highest ());
		}

		class Highest : System.Random {
			/// <summary>
			/// For an exclusive top, max - 1 is the highest value: Next(0, 100) gives 99.
			/// </summary>
			public override int Next (int min, int max) { return max - 1; }
			public override double NextDouble () { return 0.999; }
		}

		// The engine's Random with every draw of a chance in percent (Range(0, 100)) giving that value.
		public static void EveryPercent (int value) {
			rng.SetValue (null, new Percent (value));
		}

		class Percent : System.Random {
			readonly int value;
			public Percent (int value) { this.value = value; }
			/// <summary>
			/// Any other range stays random.
			/// </summary>
			public override int Next (int min, int max) { return min == 0 && max == 100 ? value : base.Next (min, max); }
		}

		// A field of the Manager the scripts keep private (read or set as the game's own code does).
		public static T Field<T> (string name) {
			// A name that is not a field gives a NullReferenceException, because GetField returns
			// null.
			return (T) typeof (Manager).GetField (name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue (Manager);
		}

		// The race's difficulty value (0-59, drawn when the race loads), which picks the opponents' rule.
		public static void Difficulty (int value) {
			// This must run after the race loads, or the load's own draw overwrites it.
			typeof (Manager).GetField ("raceDifficulty", BindingFlags.NonPublic | BindingFlags.Instance).SetValue (Manager, value);
		}

		// Puts a car at a frame of the race's path before the race's first frame (so that no trigger
		// on the way there is crossed).
		public static void PlaceCar (string carrier, float frame) {
			// 2748 frames make the whole clip: frame 1374 is normalizedTime 0.5.
			Find (carrier).GetComponent<Animation> () ["Animacija Putanje"].normalizedTime = frame / 2748f;
		}

		// Where a car stands on the race's path, in frames (0 to 2748).
		public static float PathFrame (string carrier) {
			return Find (carrier).GetComponent<Animation> () ["Animacija Putanje"].normalizedTime * 2748f;
		}

		public static void WithEnv (string name, string value, Action body) {
			// The old value is restored even when body throws; a null restores the variable as
			// unset.
			string before = Environment.GetEnvironmentVariable (name);
			Environment.SetEnvironmentVariable (name, value);
			try {
				body ();
			} finally {
				Environment.SetEnvironmentVariable (name, before);
			}
		}

		// stubs/TimeServer's own code on a free loopback port; returns "127.0.0.1:port".
		public static string StartTimeServer () {
			// Port 0 lets the system pick a free port. It is stopped again so that TimeServer can
			// bind it.
			TcpListener free = new TcpListener (IPAddress.Loopback, 0);
			free.Start ();
			int port = ((IPEndPoint) free.LocalEndpoint).Port;
			free.Stop ();
			// Main has no access modifier, so it is private and needs NonPublic.
			MethodInfo main = Assembly.Load ("TimeServer").GetType ("Program").GetMethod ("Main", BindingFlags.Static | BindingFlags.NonPublic);
			// Main never returns. The thread is background so the test process can still exit.
			new Thread (() => {
				try { main.Invoke (null, new object[] { new[] { port.ToString () } }); } catch (Exception) { }
			}) { IsBackground = true }.Start ();
			// This waits at most 100 × 50 ms = 5 s for the server to accept.
			for (int i = 0; i < 100; i++) {
				try { using (new TcpClient ("127.0.0.1", port)) break; } catch (SocketException) { Thread.Sleep (50); }
			}
			return "127.0.0.1:" + port;
		}
	}
}
