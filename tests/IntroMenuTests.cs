/*
 * Checks the Intro and Menu scenes end to end through the Game helpers. Each test starts a scene
 * on a fresh prefs file with reset static state, drives it with text commands such as wait, tap,
 * hold, drag and send, then asserts on scene objects, PlayerPrefs and the game's static fields.
 * The carousel's layout is read from each flag's "JezikPrvi" clip time, and tests that need the
 * network or Facebook set BIBLEQUIZ_WWW_HOST or BIBLEQUIZ_FB_USER only inside WithEnv. All tests
 * run one at a time on shared static state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Xml;
using UnityEngine;
using Xunit;

namespace BibleQuizTests {

	// The Intro scene (language carousel, server time, deleteall) and the Menu scene
	// (Facebook, the way to the race, the animation events).
	public class IntroMenuTests {

		/// <summary>
		/// The carousel's flag objects under "Jezici", in array order. A tap on the right arrow
		/// centres the entry before the current one and the left arrow the entry after it: from
		/// _en, one right tap gives _es, and two left taps from there give _en2.
		/// </summary>
		static readonly string[] Flags = { "_zh", "_it", "_pt", "_es", "_en", "_en2", "_de", "_fr", "_ru", "_swe" };

		/// <summary>
		/// A flag's place on the carousel is the normalized time, 0 to 1, of its "JezikPrvi" state;
		/// Centred and the drag test compare these values.
		/// </summary>
		static float At (string flag) {
			return Game.Find ("Jezici/" + flag).GetComponent<Animation> () ["JezikPrvi"].normalizedTime;
		}

		// The flag "Dugme veliko play" would pick: the one standing in 0.48..0.51.
		static string Centred () {
			// Null when no flag stands in the window; if two did, the first in array order would
			// win.
			return Flags.FirstOrDefault (f => At (f) >= 0.48f && At (f) <= 0.51f);
		}

		/// <summary>
		/// Returns false both for a missing object and for a silent source.
		/// </summary>
		static bool Sounding (string name) {
			GameObject go = Game.Find (name);
			return go != null && go.GetComponent<AudioSource> ().isPlaying;
		}

		// How long the sound has played since it was last started (the engine stand-in's count).
		static float SoundingFor (string name) {
			return (float) typeof (AudioSource).GetField ("playedFor", BindingFlags.NonPublic | BindingFlags.Instance).GetValue (Game.Find (name).GetComponent<AudioSource> ());
		}

		/// <summary>
		/// Compares each axis rounded to three decimal places, which absorbs small float error in
		/// the positions.
		/// </summary>
		static void AssertAt (Vector3 expected, Vector3 actual) {
			Assert.Equal (expected.x, actual.x, 3);
			Assert.Equal (expected.y, actual.y, 3);
			Assert.Equal (expected.z, actual.z, 3);
		}

		/// <summary>
		/// One line of the prefs file in its tab-separated type, key, value form. Game.Start writes
		/// it before PlayerInfo.Load reads the file, so the game starts with that language already
		/// saved.
		/// </summary>
		static string SavedLanguage (string code) {
			return "string\tIzabraniJezik\t" + code + "\n";
		}

		[Fact]
		public void ArrowsTurnTheCarouselPlaySavesTheCentredLanguageAndTheIntroOpensTheMenu () {
			Game.Start ("Intro");
			Game.Do ("wait 1");
			Assert.Equal ("_en", Centred ());
			Game.Do ("tap \"Dugme skrolDesno\"", "wait 0.5");
			Assert.Equal ("_es", Centred ());
			// After one step right, the old centre _en stands at 0.6, just outside the centred
			// window.
			Assert.Equal (0.6f, At ("_en"), 3);
			Game.Do ("tap \"Dugme skrolLevo\"", "wait 0.5", "tap \"Dugme skrolLevo\"", "wait 0.5");
			Assert.Equal ("_en2", Centred ());
			Game.Do ("tap \"Dugme veliko play\"", "wait 0.5");
			Assert.Equal ("_en2", PlayerPrefs.GetString ("IzabraniJezik"));
			Assert.Equal ("_en2", JeziciAnimacije.izabraniJezik);
			Assert.True (Game.Anim ("Intro").IsPlaying ("Intro bible"));
			// LoadMenuFunction is the intro clip's event. Sent by hand here, it switches the level
			// to Menu while the Intro object stays in the scene.
			Game.Do ("send Intro LoadMenuFunction", "wait 0.5");
			Assert.Equal ("Menu", Application.loadedLevelName);
			Assert.NotNull (Game.Find ("Intro"));
		}

		// A short hold is a tap; a hold past 0.7 s scrolls and, on release, lines up on the
		// nearest flag exactly enough for play to pick it, either way; a drag on ScrollZone likewise.
		[Fact]
		public void AHoldOrADragScrollsAndLinesUpOnAFlagThatPlayThenSaves () {
			Game.Start ("Intro");
			// A 0.5 s hold is below the 0.7 s scroll threshold, so it acts as a single tap and
			// centres _es.
			Game.Do ("wait 1", "hold \"Dugme skrolDesno\" 0.5", "wait 0.5");
			Assert.Equal ("_es", Centred ());
			foreach (string arrow in new[] { "Dugme skrolDesno", "Dugme skrolLevo" }) {
				string before = Centred ();
				// A 1.5 s hold scrolls. Half a second after release, the carousel must rest on a
				// flag other than the starting one, and that flag is already the selected language
				// without pressing play.
				Game.Do ("hold \"" + arrow + "\" 1.5", "wait 0.5");
				Assert.NotNull (Centred ());
				Assert.NotEqual (before, Centred ());
				Assert.Equal (Centred (), JeziciAnimacije.izabraniJezik);
			}
			Dictionary<string, float> was = Flags.ToDictionary (f => f, At);
			Game.Do ("wait 1", "drag ScrollZone -200 0");
			Assert.InRange (SoundingFor ("chooseFlag"), 0.2f, 1f); // the flag sound from the swipe's start, not started again each frame
			Game.Do ("wait 3");
			string now = Centred ();
			Assert.NotNull (now);
			Assert.Equal (now, JeziciAnimacije.izabraniJezik);
			Assert.InRange (was [now], 0.51f, 1f); // a drag to the left brings the flags on the right
			Game.Do ("tap \"Dugme veliko play\"");
			Assert.Equal (now, PlayerPrefs.GetString ("IzabraniJezik"));
		}

		// The saved language is where the carousel stands at the next start, and the race
		// reads that language's data file, English where it has none.
		[Fact]
		public void TheSavedLanguageCentresTheCarouselAndPicksTheRacesDataFile () {
			string resources = Path.Combine (AppContext.BaseDirectory, "Resources");
			XmlDocument en = new XmlDocument ();
			en.Load (Path.Combine (resources, "BibleQuiz_en.xml"));
			string swedish = Path.Combine (resources, "BibleQuiz_swe.xml");
			// The Swedish data file is a deep copy of the English one with every question text
			// prefixed "SV ", so a question read from it can be recognised. It is written into the
			// build's Resources folder and deleted in finally, so later tests never load it.
			XmlDocument sv = (XmlDocument) en.CloneNode (true);
			foreach (XmlNode q in sv.SelectNodes ("//question/text")) q.InnerText = "SV " + q.InnerText;
			sv.Save (swedish);
			try {
				Game.Start ("Intro", f => File.WriteAllText (f, SavedLanguage ("_swe")));
				Game.Do ("wait 1");
				Assert.Equal ("_swe", Centred ());
				// Play saves the language; the intro, menu and play events are then sent by hand,
				// and the 20 s wait lets the race fill pitanje with its first question.
				Game.Do ("tap \"Dugme veliko play\"", "wait 5", "send Intro LoadMenuFunction", "wait 1", "send Intro LoadPlayFunction", "wait 20");
				Assert.StartsWith ("SV ", Game.Manager.pitanje [1]);
			} finally {
				File.Delete (swedish);
			}
			// Started again on a fresh prefs file: the saved _ru still centres the carousel and
			// stays saved, while the race's question must be one of the English file's question
			// texts.
			Game.Start ("Intro", f => File.WriteAllText (f, SavedLanguage ("_ru")));
			Game.Do ("wait 1");
			Assert.Equal ("_ru", Centred ());
			Game.Do ("tap \"Dugme veliko play\"", "wait 5", "send Intro LoadMenuFunction", "wait 1", "send Intro LoadPlayFunction", "wait 20");
			Assert.Equal ("_ru", PlayerPrefs.GetString ("IzabraniJezik"));
			Assert.Contains (Game.Manager.pitanje [1], en.SelectNodes ("//question/text").Cast<XmlNode> ().Select (n => n.InnerText));
		}

		[Fact]
		public void AtStartTheTimeComesFromTheTimeServer () {
			// StartTimeServer runs the time server on a free loopback port, and WWW redirects
			// every request there while the variable is set. The asserts after WithEnv read values
			// the game set during the 2 s wait.
			Game.WithEnv ("BIBLEQUIZ_WWW_HOST", Game.StartTimeServer (), () => {
				Game.Start ("Intro");
				Game.Do ("wait 2");
			});
			Assert.False (JeziciAnimacije.cantFindConnection);
			// The server's time arrives with its seconds at 0 and lies no more than two minutes
			// before the local clock.
			Assert.Equal (0, JeziciAnimacije.currentDate.Second);
			Assert.InRange ((DateTime.Now - JeziciAnimacije.currentDate).TotalMinutes, 0, 2);
		}

		// No server answers -> the no-net flag, no time.
		[Fact]
		public void WithoutTheTimeServerCantFindConnectionIsSet () {
			Game.WithEnv ("BIBLEQUIZ_WWW_HOST", "127.0.0.1:1", () => {
				Game.Start ("Intro");
				Game.Do ("wait 0.5");
				Assert.False (JeziciAnimacije.cantFindConnection); // the request waits a second first
				Game.Do ("wait 1.5");
			});
			Assert.True (JeziciAnimacije.cantFindConnection);
			// Game.Start set currentDate to the default DateTime, and the failed request leaves it
			// there.
			Assert.Equal (new DateTime (), JeziciAnimacije.currentDate);
		}

		[Fact]
		public void HoldingDeleteAllWipesThePlayerPrefs () {
			// The prefs file starts with 500 coins and German saved as the language; the coins
			// check after the tap shows the file was loaded before the wipe.
			Game.Start ("Intro", f => File.WriteAllText (f, "int\tcoins\t500\n" + SavedLanguage ("_de")));
			Game.Do ("wait 1", "tap \"Dugme skrolDesno\"");
			Assert.Equal (500, PlayerPrefs.GetInt ("coins"));
			// Holding deleteall for 0.5 s removes every key, including the language and music
			// settings.
			Game.Do ("hold deleteall 0.5");
			Assert.False (PlayerPrefs.HasKey ("coins"));
			Assert.False (PlayerPrefs.HasKey ("IzabraniJezik"));
			Assert.False (PlayerPrefs.HasKey ("music"));
		}

		[Fact]
		public void OnTheMenuFacebookSignsInShowingTheNameAndASecondPressSignsOut () {
			Game.WithEnv ("BIBLEQUIZ_FB_USER", "Ana", () => {
				Game.Start ("Menu");
				Game.Do ("wait 1", "send FacebookManager UserLogin", "wait 1");
				Assert.Equal ("Ana", Game.Text ("PlayerName"));
				Assert.Equal ("Ana", PlayerPrefs.GetString ("name"));
				Assert.Equal ("Ana", PlayerInfo.name);
				Assert.True (MenuScript.loggedIn);
				// The sign-in sets entry 12 of the achievements array to 1.
				Assert.Equal (1, MenuScript.achievments [12]);
				Assert.False (Game.Find ("Main Camera").GetComponent<MenuScript> ().aprvoeNoNet);
				// The same message sent to a signed-in player signs out, and the loading clip then
				// plays backwards at speed -1.
				Game.Do ("send FacebookManager UserLogin", "wait 0.2");
				Assert.False (Facebook.Unity.FB.IsLoggedIn);
				Assert.Equal (-1f, Game.Anim ("Loading") ["Loading start 1"].speed);
			});
		}

		// No user signs in (cancelled).
		[Fact]
		public void WithNoFacebookUserTheNoInternetNoticePlaysAndAprvoeNoNetIsSet () {
			Game.WithEnv ("BIBLEQUIZ_FB_USER", null, () => {
				Game.Start ("Menu");
				Game.Do ("wait 1", "send FacebookManager UserLogin", "wait 0.2");
			});
			// As in a sign-out, the loading clip is reversed; no name key is written.
			Assert.True (Game.Find ("Main Camera").GetComponent<MenuScript> ().aprvoeNoNet);
			Assert.True (Game.Anim ("nointernet").IsPlaying ("NoConnection"));
			Assert.Equal (-1f, Game.Anim ("Loading") ["Loading start 1"].speed);
			Assert.False (MenuScript.loggedIn);
			Assert.False (PlayerPrefs.HasKey ("name"));
		}

		[Fact]
		public void FromTheMenuThePlayButtonLoadsTheRaceAndItStarts () {
			Game.Start ("Menu");
			// Game.Do returns the console output, where the menu's play handler prints its
			// StartCMSAction line.
			string printed = Game.Do ("wait 1", "send Intro LoadMenuFunction2");
			Assert.Contains ("StartCMSAction Play", printed);
			Assert.True (Game.Anim ("Dugme veliko play").isPlaying);
			Assert.Equal (1, PlayerPrefs.GetInt ("firstFace"));
			Animator notice = Game.Find ("facenotif").GetComponent<Animator> ();
			Assert.True (notice.GetBool ("IsOpen"));
			// The notice is closed by hand so the second send can show whether it opens again;
			// with firstFace now saved as 1, it stays closed.
			notice.SetBool ("IsOpen", false);
			Game.Do ("send Intro LoadMenuFunction2");
			Assert.False (notice.GetBool ("IsOpen")); // the Facebook notice only the first time
			Game.Do ("send Intro LoadPlayFunction", "wait 1");
			Assert.Equal ("Play", Application.loadedLevelName);
			Assert.Equal (1f, Game.Anim ("Intro") ["ZoomPlanet"].speed);
			Game.Do ("wait 20");
			// RightAnswer looks for the button whose text equals pitanje[2] and throws if none has
			// it. This passes once the first question is shown with its right answer on one of the
			// four buttons.
			Assert.Equal (Game.Manager.pitanje [2], Game.Text ("Main Camera/Odgovor/Odgovor " + Game.RightAnswer () + "/odgovor/pitanje"));
		}

		[Fact]
		public void TheMenusAnimationEventsPlayTheirClipsSoundsAndPlaces () {
			Game.Start ("Menu");
			Game.Do ("wait 1", "send \"Karakter telo\" PlayIdle");
			Animation body = Game.Anim ("Karakter telo");
			Assert.True (body.IsPlaying ("Karakter idle 1"));
			Game.Do ("send \"Karakter telo\" PlayAchivementsIdle");
			Assert.True (body.IsPlaying ("Karakter achievements idle"));
			Assert.True (Sounding ("KarakterRazmislja"));
			Game.Do ("send \"Karakter telo\" PlayOptionsIdle");
			Assert.True (body.IsPlaying ("Karakter options facebook"));
			Game.Do ("send \"Inapp kolca\" Otvaranje");
			// Otvaranje moves the in-app holder to its open position and Zatvaranje to its closed
			// one.
			AssertAt (new Vector3 (76.96434f, 198.6888f, -13.82921f), Game.Find ("Inapp holder").transform.position);
			Game.Do ("send \"Inapp kolca\" PlayAnim");
			Assert.True (Game.Anim ("Inapp kolca").IsPlaying ("Inapp Idle"));
			Game.Do ("send \"Inapp kolca\" Zatvaranje");
			AssertAt (new Vector3 (180.21687f, 197.349f, -13.82921f), Game.Find ("Inapp holder").transform.position);
			Game.Do ("send Loading PlayLoading");
			Assert.True (Game.Anim ("Loading").IsPlaying ("Loading"));
		}

		// The options sound comes again every 3 s and stopHm ends it.
		[Fact]
		public void TheOptionsSoundRepeatsEveryThreeSecondsUntilStopHm () {
			Game.Start ("Menu");
			Game.Do ("wait 1", "send \"Karakter telo\" PlayOptionsIdle");
			Assert.True (Sounding ("KarakterPlayDugme"));
			// The sound is off 1.5 s after the event and on again at 3.1 s, matching the
			// three-second repeat.
			Game.Do ("wait 1.5");
			Assert.False (Sounding ("KarakterPlayDugme"));
			Game.Do ("wait 1.6");
			Assert.True (Sounding ("KarakterPlayDugme"));
			Game.Do ("send \"Karakter telo\" stopHm", "wait 1.2");
			// Frames are stepped one at a time, so a restart of the sound on any single frame
			// would be caught, not only at the end of a wait.
			for (int i = 0; i < 160; i++) {
				Engine.Frame ();
				Assert.False (Sounding ("KarakterPlayDugme"));
			}
		}

		// Sound off is silent; a clip running backwards (closing) keeps the panel shut, no idle,
		// no loading loop.
		[Fact]
		public void TheEventsStayQuietOrShutWhenTheSoundIsOffOrTheirClipRunsBackwards () {
			Game.Start ("Menu");
			Game.Do ("wait 1");
			MenuScript.soundOn = false;
			// The 3.5 s wait covers one full repeat of the options sound, which must stay silent
			// while sound is off.
			Game.Do ("send \"Karakter telo\" PlayAchivementsIdle", "send \"Karakter telo\" PlayOptionsIdle", "wait 3.5");
			Assert.False (Sounding ("KarakterRazmislja"));
			Assert.False (Sounding ("KarakterPlayDugme"));
			// The holder is moved away first, so finding it at the closed position shows that
			// Otvaranje, with its opening clip running backwards, placed it there.
			Game.Find ("Inapp holder").transform.position = Vector3.zero;
			Game.Anim ("Inapp kolca") ["Inapp Dolazi"].speed = -1;
			Game.Do ("send \"Inapp kolca\" Otvaranje", "send \"Inapp kolca\" PlayAnim");
			AssertAt (new Vector3 (180.21687f, 197.349f, -13.82921f), Game.Find ("Inapp holder").transform.position);
			Assert.False (Game.Anim ("Inapp kolca").IsPlaying ("Inapp Idle"));
			// With the loading start clip reversed, PlayLoading does not start the loading loop.
			Game.Anim ("Loading") ["Loading start 1"].speed = -1;
			Game.Do ("send Loading PlayLoading");
			Assert.False (Game.Anim ("Loading").IsPlaying ("Loading"));
		}
	}
}
