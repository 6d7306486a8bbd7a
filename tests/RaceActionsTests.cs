using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace BibleQuizTests {

	// In the Play scene: helps, traps, shortcuts, the casino, pickups, the camera.
	public class RaceActionsTests {

		/// <summary>
		/// Index 0 is the player's car and 1 to 3 are the opponents. The "Ikone zamke" icons count
		/// one higher, so Ikone zamke3 sits on index 2.
		/// </summary>
		static readonly string[] Carriers = { "Nosi animaciju Putanje", "Nosi animaciju Putanje2", "Nosi animaciju Putanje3", "Nosi animaciju Putanje4" };

		// A player past the tutorial (so every button works from the first question), with some progress,
		// in a race whose compass (one of three, chosen at random) is not the first (150) unless asked,
		// and whose difficulty (59) moves no opponent less than 127 a round.
		static void Race (params (string key, int value)[] progress) { Race (false, progress); }

		/// <summary>
		/// Restarts until the first compass's collider matches the wish, giving up after 61 starts.
		/// The 0.05 s wait comes before the check is made.
		/// </summary>
		static void Race (bool firstCompass, params (string key, int value)[] progress) {
			for (int attempt = 0; ; attempt++) {
				Game.Start ("Play", file => {
					PlayerPrefs.SetInt ("Tutorial", 1);
					foreach (var p in progress) PlayerPrefs.SetInt (p.key, p.value);
				});
				Game.Do ("wait 0.05");
				if (Game.Find ("kompasHolder/Kompas1").GetComponent<Collider> ().enabled == firstCompass) break;
				Assert.True (attempt < 60);
			}
			Game.Difficulty (59);
			Game.Do ("wait 20");
		}

		static string Tap (string name) { return Game.Do ("tap \"" + name + "\""); }
		static int Timer () { return int.Parse (Game.Text ("Timer")); }
		static Animation Anim (string name) { return GameObject.Find (name).GetComponent<Animation> (); }
		static float Frame (int car) { return Game.PathFrame (Carriers [car]); }

		// Lets the countdown run down to at most that many seconds left.
		static void TimerAtMost (int seconds) { while (Timer () > seconds) Game.Do ("wait 0.25"); }

		// Answers right; returns the seconds left, which with the tries decide the move.
		static int AnswerRight () {
			Game.Do ("tap " + Game.AnswerButton (Game.RightAnswer ()));
			return Timer ();
		}

		// The player's move by the race's rule (tries: 1 for a first right answer).
		static int Move (int secondsLeft, int tries = 1, bool turbo = false) {
			// Each try past the first takes 30 per try off 250, and each second left adds 1.5% to
			// a base of 70%. The cast truncates. For example, 10 s on a first try gives 250 × 0.85
			// = 212, and 0 s on a fourth try gives 130 × 0.7 = 91.
			int move = (int)((250 - (tries > 1 ? 30 * tries : 0)) * (0.7f + secondsLeft * 0.015f));
			// Turbo scales the already truncated move: (int)(212 × 1.5) = 318.
			return turbo ? (int)(move * 1.5f) : move;
		}

		// Waits until the crossroads rises in front of the player's car.
		static void WaitForCrossroads () {
			for (int i = 0; i < 200 && !Anim ("Raskrsnica").IsPlaying ("Raskrsnica se dize"); i++) Game.Do ("wait 0.1");
			Assert.True (Anim ("Raskrsnica").IsPlaying ("Raskrsnica se dize"));
			Game.Do ("wait 1.5");
		}

		// Round one with turbo from stock answered with at most 15 s left, the crossroads, Prihvati
		// (stock), then round two with turbo: the car (at most 427 after round one, so no opponent
		// slows it) stops at the casino (560). Returns where it would stand after round two.
		static float ToTheCasino () {
			// At 15 s left a turbo first answer gives (int)(231 × 1.5) = 346. After the shortcut
			// the car stands at most at 362 + 346 − 281 = 427.
			TimerAtMost (15);
			Tap ("Dugme pomoc 2x");
			int first = Move (AnswerRight (), turbo: true);
			WaitForCrossroads ();
			Tap ("Prihvati");
			Game.Do ("wait 25");
			float before = Frame (0);
			// The shortcut spans 261 to 362 in 20 frames, so a move m ends at 362 + (m − 261 −
			// 20).
			Assert.Equal (362 + first - 281, before, 3f);
			Game.Do ("tap \"Dugme veliko play\"", "wait 6", "tap \"Dugme pomoc 2x\"");
			int second = Move (AnswerRight (), turbo: true);
			// Waits up to 20 s for the slot machine to come in.
			for (int i = 0; i < 200 && !Anim ("Kazino aparat nov").IsPlaying ("AparatUlazi"); i++) Game.Do ("wait 0.1");
			Assert.True (Anim ("Kazino aparat nov").IsPlaying ("AparatUlazi"));
			Game.Do ("wait 1.5");
			return before + second;
		}

		// After the slot machine the car goes on to where round two would have taken it, past the second
		// crossroads (720) when it comes that far.
		static void GoesOnTo (float end) {
			Game.Do ("wait 20");
			// Only a car that reaches the second crossroads stops there and needs Odbaci to go on
			// along the main path.
			if (end >= 720) Game.Do ("tap Odbaci", "wait 20");
			Assert.Equal (end, Frame (0), 1f);
		}

		[Fact]
		public void TurboDoublesTheScoreAndMovesHalfAgainAsFarAndRemoveTakesTheWrongAnswersAway () {
			Race (("speedUps", 1), ("removeQuestion", 1));
			int right = Game.RightAnswer ();
			// right % 4 + 1 is always another button in 1 to 4: 4 gives 1, and 1 gives 2.
			Game.Do ("tap " + Game.AnswerButton (right % 4 + 1));
			// The first removal uses the one in stock and the second is bought, so 100 coins less
			// 10 leaves 90.
			Tap ("Dugme pomoc pitanje");
			Tap ("Dugme pomoc pitanje");
			Assert.Equal (0, PlayerInfo.removeQuestion);
			Assert.Equal (90, PlayerInfo.coins);
			Tap ("Dugme pomoc 2x");
			Assert.Equal (0, PlayerPrefs.GetInt ("speedUps", -1));
			Assert.Equal ("40@", Game.Text ("Gameplay torba/Dugme pomoc 2x"));
			// After a wrong try, 14 s is the most that keeps the move short of the first
			// crossroads (261): (int)(190 × 0.91) = 172, and × 1.5 = 258. At 15 s it would be 262.
			TimerAtMost (14);
			int t = AnswerRight ();
			// The score is a quarter of a move based on 320, clamped to 100 and then doubled. At
			// 14 s: 320 × 0.91 = 291, 291 / 4 = 72, shown as 144.
			Assert.Equal ((2 * Mathf.Clamp ((int)(320 * (0.7f + t * 0.015f)) / 4, 0, 100)).ToString (), Game.Text ("Score"));
			Game.Do ("wait 20");
			// Tries is 2 because a wrong answer came first.
			Assert.Equal (Move (t, 2, turbo: true), Frame (0), 1f);
		}

		[Fact]
		public void HelpsAreBoughtOnceEachAndNeverTakeTheRightAnswer () {
			Race ();
			int right = Game.RightAnswer ();
			Game.Do ("tap " + Game.AnswerButton (right % 4 + 1));
			for (int i = 0; i < 3; i++) Tap ("Dugme pomoc pitanje");
			Assert.Equal (80, PlayerInfo.coins); // one try and two removals: nothing left to remove
			for (int n = 1; n <= 4; n++) {
				Assert.Equal (n != right, Anim ("Main Camera/Odgovor/Odgovor " + n).IsPlaying ("Odgovori odlaze"));
			}
			// The second tap buys nothing: a turbo costs 40 and is bought once a round, so 80
			// drops to 40 and the saved coins match.
			Tap ("Dugme pomoc 2x");
			Tap ("Dugme pomoc 2x");
			Assert.Equal (40, PlayerInfo.coins);
			Assert.Equal (40, PlayerPrefs.GetInt ("coins"));
		}

		[Fact]
		public void SlowHalvesTheOpponentsAndStopHoldsTheOneBehindTheLeadingPlayerTheirSignsGoingAfter () {
			// round one past the crossroads with at most 13 s left: the player leads by at most 334, so no
			// opponent slows it; start again until the stop falls on the third car
			for (int attempt = 0; ; attempt++) {
				Race (("speedUps", 1), ("stops", 1), ("slowDowns", 2));
				TimerAtMost (13);
				Tap ("Dugme pomoc 2x");
				AnswerRight ();
				WaitForCrossroads ();
				Tap ("Odbaci");
				Game.Do ("wait 25");
				Tap ("Dugme stop");
				if (GameObject.Find ("Ikone zamke3").GetComponent<Renderer> ().material.name == "stop ikona (Instance)") break;
				Assert.True (attempt < 40);
			}
			// The car that got the stop (Ikone zamke3, index 2) is the leading opponent.
			Assert.Equal (new[] { Frame (1), Frame (2), Frame (3) }.Max (), Frame (2));
			Tap ("Dugme Slow");
			Assert.Equal (0, PlayerPrefs.GetInt ("stops", -1));
			Assert.Equal (1, PlayerInfo.slowDowns);
			Assert.Equal ("1", Game.Text ("Gameplay torba/Dugme Slow"));
			// The slow icons land on the two cars that do not carry the stop icon.
			foreach (int car in new[] { 2, 4 }) {
				Assert.Equal ("slow ikona (Instance)", GameObject.Find ("Ikone zamke" + car).GetComponent<Renderer> ().material.name);
			}
			Assert.True (Game.Find ("Plane65/stop").GetComponent<Renderer> ().enabled);
			Assert.True (Game.Find ("Plane66/slow").GetComponent<Renderer> ().enabled);
			float[] before = { 0, Frame (1), Frame (2), Frame (3) };
			bool[] shortcut = new bool[4];
			// Records on every frame whether an opponent played the shortcut, since the shortcut
			// may be over by the time of the check.
			Action spy = () => { for (int i = 1; i < 4; i++) shortcut [i] |= Anim (Carriers [i]).IsPlaying ("Precica1"); };
			Engine.FrameEnded += spy;
			try {
				Game.Do ("tap \"Dugme veliko play\"", "wait 60"); // the countdown runs out: the player moves 91
			} finally {
				Engine.FrameEnded -= spy;
			}
			// The stopped car does not move at all this round.
			Assert.Equal (before [2], Frame (2));
			foreach (int i in new[] { 1, 3 }) {
				// the distance it went: a shortcut is 20 frames from 261 to 362, where it may still be
				Animation a = Anim (Carriers [i]);
				float at = a.IsPlaying ("Precica1") ? 261 + 20 * a ["Precica1"].normalizedTime : shortcut [i] ? Frame (i) - 81 : Frame (i);
				Assert.InRange (at - before [i], 1, 125.01f); // an opponent moves 127 to 250 unslowed
			}
			Assert.False (Game.Find ("Plane65/stop").GetComponent<Renderer> ().enabled);
			Assert.False (Game.Find ("Plane66/slow").GetComponent<Renderer> ().enabled);
			Game.Do ("tap \"Dugme veliko play\"", "wait 1");
			Assert.False (GameObject.Find ("Ikone zamke3").GetComponent<Renderer> ().enabled);
			// a slow a round later shows on all three until that round is over, the stopped car's too
			Game.Do ("wait 60");
			Tap ("Dugme Slow");
			Game.Do ("tap \"Dugme veliko play\"", "wait 1");
			for (int car = 2; car <= 4; car++) Assert.True (GameObject.Find ("Ikone zamke" + car).GetComponent<Renderer> ().enabled);
		}

		[Fact]
		public void TrapsAreThrownOnceARoundAndWithTooFewCoinsTheCoinPacksOpen () {
			Race (("coins", 60));
			Game.Do ("wait 60"); // the countdown runs out: the player (91) is behind every opponent
			// The second stop costs nothing: a stop is 50 and is thrown once a round, so 60 drops
			// to 10.
			Tap ("Dugme stop");
			Tap ("Dugme stop");
			Assert.Equal (10, PlayerInfo.coins);
			// Range(2, 3) covers icons 2 to 4. Single also fails if the stop shows on more than
			// one car.
			int stopped = Enumerable.Range (2, 3).Single (car => GameObject.Find ("Ikone zamke" + car).GetComponent<Renderer> ().material.name == "stop ikona (Instance)");
			// The icon number is one above the Carriers index.
			Assert.Equal (new[] { Frame (1), Frame (2), Frame (3) }.Max (), Frame (stopped - 1));
			// With 10 coins the slow is not bought. The coins stay the same, no slow icon appears,
			// and the coin packs open.
			Tap ("Dugme Slow");
			Assert.Equal (10, PlayerInfo.coins);
			Assert.True (Anim ("Inapp kolca").IsPlaying ("Inapp Dolazi"));
			Assert.False (Game.Find ("buy turbo").GetComponent<Collider> ().enabled); // the coin packs instead of the items
			Assert.DoesNotContain (Enumerable.Range (2, 3), car => GameObject.Find ("Ikone zamke" + car).GetComponent<Renderer> ().material.name == "slow ikona (Instance)");
		}

		[Fact]
		public void AtACrossroadsPrihvatiTakesAShortcutFromStockAndItsEndBringsTheCarBack () {
			Race (("shortcuts", 1), ("speedUps", 1));
			Tap ("Dugme pomoc 2x");
			int move = Move (AnswerRight (), turbo: true); // at least 262: past the first crossroads (261)
			WaitForCrossroads ();
			Assert.Equal ("1", Game.Text ("BrojPrecica"));
			Game.Do ("wait 10");
			Assert.False (Anim (Carriers [0]).isPlaying); // the car and the race wait for the answer
			Assert.False (Anim ("Dugme veliko play").IsPlaying ("VelikoPlayDugme"));
			Tap ("Prihvati");
			Assert.True (Anim ("Raskrsnica").IsPlaying ("Raskrsnica se spusta"));
			Game.Do ("wait 0.1");
			Assert.True (Anim (Carriers [0]).IsPlaying ("Precica1"));
			Assert.Equal (0, PlayerPrefs.GetInt ("shortcuts", -1));
			Game.Do ("wait 20");
			Assert.Equal (362 + move - 261 - 20, Frame (0), 3f); // the shortcut's 20 frames, back at 362
		}

		// In the tutorial the trap buttons light up from the second break on, also when round one ends on a shortcut.
		[Fact]
		public void InTheTutorialTheBreakAfterRoundOnesShortcutLightsNoTrapButtons () {
			// No Tutorial key is set, so this race runs the tutorial.
			Game.Start ("Play", f => { PlayerPrefs.SetInt ("shortcuts", 1); PlayerPrefs.SetInt ("speedUps", 1); });
			Game.Do ("wait 20");
			Tap ("Dugme pomoc 2x");
			AnswerRight ();
			WaitForCrossroads ();
			Tap ("Prihvati");
			Game.Do ("wait 20");
			Assert.True (Game.Field<bool> ("waitForContinue"));
			// A missing flash object counts as unlit because of ?. and == true.
			Assert.DoesNotContain (new[] { "Dugme Slow", "Dugme stop" }, b => Game.Find ("Gameplay torba/" + b + "/Bljesak kruzni")?.GetComponent<ParticleSystem> ().isPlaying == true);
		}

		[Fact]
		public void WithoutShortcutsPrihvatiCostsFiftyCoinsOrOpensTheCoinPacksAndOdbaciGoesOnTheMainPath () {
			Race (("coins", 90));
			Tap ("Dugme pomoc 2x");
			int move = Move (AnswerRight (), turbo: true);
			WaitForCrossroads ();
			int coins = PlayerInfo.coins; // 50 and the answer's 3
			Tap ("Prihvati");
			// Without stock a shortcut costs 50 coins.
			Assert.Equal (coins - 50, PlayerInfo.coins);
			Game.Do ("wait 20");
			Assert.Equal (362 + move - 281, Frame (0), 3f);

			// The turbo comes from stock, which leaves 40 + 3 = 43 coins. That is under the 50 a
			// shortcut costs, so the packs open instead.
			Race (("coins", 40), ("speedUps", 1));
			Tap ("Dugme pomoc 2x");
			move = Move (AnswerRight (), turbo: true);
			WaitForCrossroads ();
			coins = PlayerInfo.coins;
			Tap ("Prihvati");
			Assert.Equal (coins, PlayerInfo.coins);
			Assert.True (Anim ("Inapp kolca").IsPlaying ("Inapp Dolazi"));
			Game.Do ("wait 1.5");
			Tap ("Dugme back inapp");
			Tap ("Odbaci");
			Game.Do ("wait 20");
			// Odbaci keeps the car on the main path, where it ends exactly at its move.
			Assert.Equal (move, Frame (0), 3f);
			Assert.Equal (0, PlayerInfo.shortcuts);
		}

		[Fact]
		public void AnOpponentAtACrossroadsTakesTheShortcutByChanceAndComesBackOnThePathAtItsEnd () {
			Race (("level", 15));
			AnswerRight ();
			while (Frame (1) < 40) Game.Do ("wait 0.1");
			float[] at = { 0, Frame (1), Frame (2), Frame (3) };
			Game.EveryPercent (25); // not below the 20 in 100 of most levels, below the 35 of level 15 (divisible by five)
			// Puts each opponent at the shortcut while the chance is fixed. The next call restores
			// the randomness.
			for (int car = 2; car <= 4; car++) Game.Manager.Precica ("Precica1", car);
			Game.UnpredictableRandom ();
			Game.Do ("wait 0.1");
			for (int i = 1; i < 4; i++) Assert.True (Anim (Carriers [i]).IsPlaying ("Precica1"));
			Game.Do ("wait 25");
			for (int i = 1; i < 4; i++) {
				Assert.InRange (Frame (i) - 362 + 20 + at [i], 127, 250.01f); // its whole move: 20 of them on the shortcut
			}
		}

		[Fact]
		public void WithATokenTheCasinoStopsTheCarItsFirstSpinIsAShortcutAndBackLetsTheRaceGoOn () {
			Race (("tokens", 1), ("speedUps", 2), ("shortcuts", 1));
			float end = ToTheCasino ();
			Assert.Equal (2, PlayerInfo.tokens); // one picked up on the way (450)
			Tap ("Aparat play");
			Game.Do ("wait 3");
			Assert.Equal (1, PlayerInfo.tokens);
			Assert.Equal (1, PlayerInfo.shortcuts);
			Assert.Equal ("1", Game.Text ("BrojPrecica"));
			Assert.Equal ("1", Game.Text ("ZetonTeks"));
			Assert.Equal (1, PlayerPrefs.GetInt ("fristRoll"));
			Assert.Equal (1, PlayerPrefs.GetInt ("shortcuts"));
			Assert.False (Anim ("Kazino aparat nov").isPlaying);
			Tap ("Aparat back");
			Assert.True (Anim ("Kazino aparat nov").IsPlaying ("AparatIzlazi"));
			GoesOnTo (end);
		}

		[Fact]
		public void TheSlotMachineLeavesByItselfAfterFiveSpinsTappedOrSwiped () {
			Race (("tokens", 5), ("speedUps", 2), ("shortcuts", 1));
			float end = ToTheCasino ();
			for (int spin = 1; spin <= 5; spin++) {
				int tokens = PlayerInfo.tokens, prizes = PlayerInfo.shortcuts + PlayerInfo.speedUps;
				if (spin == 5) Game.EveryPercent (7); // 5 to 9 in 100: a turbo
				// The second spin is a swipe, so both gestures get covered.
				Game.Do (spin == 2 ? "drag \"Aparat play\" 0 -150" : "tap \"Aparat play\"");
				// Steps one frame at a time, at most 120, until a prize is counted, so the file is
				// read right after the win.
				for (int frame = 0; frame < 120 && PlayerInfo.shortcuts + PlayerInfo.speedUps == prizes; frame++) Engine.Frame ();
				string saved = File.ReadAllText (Environment.GetEnvironmentVariable ("BIBLEQUIZ_PREFS")); // the prize in the file at once
				Assert.Contains ("int\tshortcuts\t" + PlayerInfo.shortcuts + "\n", saved);
				Assert.Contains ("int\tspeedUps\t" + PlayerInfo.speedUps + "\n", saved);
				Game.Do ("wait 3");
				Assert.InRange (PlayerInfo.tokens, tokens - 1, tokens); // a token spent, maybe one won
				Assert.Equal (PlayerInfo.tokens, PlayerPrefs.GetInt ("tokens"));
			}
			Assert.NotEqual (0, PlayerInfo.speedUps); // spin five's turbo at least
			Game.UnpredictableRandom ();
			// At least one token is left, so when the sixth tap spends nothing, that comes from
			// the five-spin limit and not from running out of tokens.
			Assert.InRange (PlayerInfo.tokens, 1, 10);
			int left = PlayerInfo.tokens;
			Tap ("Aparat play");
			Assert.Equal (left, PlayerInfo.tokens);
			GoesOnTo (end);
		}

		[Fact]
		public void TheEnabledCompassGivesThePlayerAShortcutAndATokenAToken () {
			Race (true); // the compass at 150: passed in round one
			AnswerRight ();
			Game.Do ("wait 25");
			Assert.Equal (1, PlayerInfo.shortcuts); // the three opponents passing it too only made it vanish
			Assert.Equal ("1", Game.Text ("BrojPrecica"));
			Assert.Equal (1, PlayerPrefs.GetInt ("shortcuts"));
			Game.Do ("tap \"Dugme veliko play\"", "wait 6", "tap \"Dugme pomoc 2x\"");
			AnswerRight (); // with turbo: at least 175 + 262
			WaitForCrossroads ();
			Tap ("Prihvati"); // the compass's shortcut: the car comes back at 362 and passes the token at 450
			Game.Do ("wait 25");
			Assert.Equal (1, PlayerInfo.tokens);
			Assert.Equal (1, PlayerPrefs.GetInt ("tokens"));
			Assert.Equal (0, PlayerInfo.shortcuts);
		}

		[Fact]
		public void TheCameraFollowsTheMovingCarTurnsByDragWhenFreeFollowsATappedOpponentAndLooksAtTheEnd () {
			Race ();
			FollowScript follow = GameObject.Find ("follow").GetComponent<FollowScript> ();
			Transform camera = GameObject.Find ("par1").transform;
			AnswerRight ();
			Game.Do ("wait 3");
			Assert.True (Anim (Carriers [0]).isPlaying);
			Game.Do ("drag \"Plavo nebo\" 200 0");
			Assert.False (follow.zooming);
			// A drag while the car moves does not turn the camera. It stays within 0.5° of the
			// heading of the follow object.
			Assert.Equal (follow.transform.eulerAngles.y, camera.eulerAngles.y, 0.5f); // on the player's car
			Game.Do ("wait 25");
			float y = camera.eulerAngles.y;
			Game.Do ("drag \"Plavo nebo\" 200 0");
			// Once the car has stopped, the same drag turns the camera by more than 3°.
			Assert.True (Mathf.Abs (camera.eulerAngles.y - y) > 3);
			// Tapping Plane64 zooms onto player2.
			Tap ("Plane64");
			Assert.True (follow.zooming);
			Assert.Same (GameObject.Find ("player2").transform, follow.zoom);
			Game.Do ("wait 2");
			Quaternion onCar2 = Quaternion.LookRotation (GameObject.Find ("player2").transform.position - follow.transform.position);
			Assert.Equal (onCar2.eulerAngles.y, camera.eulerAngles.y, 0.5f);
			Tap ("Plavo nebo");
			Assert.False (follow.zooming);
			// Going back to the menu turns the camera to Kraj.
			Game.Do ("tap \"Dugme main\"", "wait 1", "tap Yes");
			Assert.True (follow.zooming);
			Assert.Same (GameObject.Find ("Kraj").transform, follow.zoom);
		}
	}
}
