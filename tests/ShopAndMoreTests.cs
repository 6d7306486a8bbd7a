/*
 * Drives the "Play" scene, and once the menu and intro, through the Game harness. It checks pause
 * and profile screens, sound settings that survive a restart, quitting and the notifications it
 * schedules, the coin shop and store packs, the Facebook share and its sign-in callbacks, and
 * returning to the app with energy refilled for the time away. It also checks the ad icon, the FPS
 * counter, particles and the vehicle meshes. Most tests start from BetweenQuestions, which leaves
 * a race between rounds. Playing and PlaysWithin read an Animation clip's state and speed, where
 * speed -1 runs the same clip backward to close a panel. The text returned by Game.Do is the log
 * that assertions search.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using UnityEngine;
using Xunit;

namespace BibleQuizTests {

	// Pause and profile, the shop and the store's packs, Facebook in the race,
	// leaving the app and coming back, the ad icon, and the small scripts (HUDFPS, particles, KolcaScript).
	public class ShopAndMoreTests {

		// A race past its tutorial, the first question answered right, waiting for "Dugme veliko play".
		static void BetweenQuestions (Action prefs = null) {
			// prefs runs inside the Start callback after the tutorial flag is set, so a test's
			// seeds are in PlayerPrefs before the scene reads them.
			Game.Start ("Play", f => {
				PlayerPrefs.SetInt ("Tutorial", 1);
				if (prefs != null) prefs ();
			});
			// The 20-second wait lets the first question appear. The right answer plus 15 more
			// seconds end the round, leaving the big play button waiting.
			Game.Do ("wait 20");
			Game.Do ("tap " + Game.AnswerButton (Game.RightAnswer ()), "wait 15");
		}

		/// <summary>
		/// True only when the clip plays at exactly that speed: 1 forward to open a panel, -1
		/// backward to close it.
		/// </summary>
		static bool Playing (string name, string clip, float speed) {
			return Game.Anim (name).IsPlaying (clip) && Game.Anim (name) [clip].speed == speed;
		}

		// Whether that clip plays that way at some frame within the next seconds (a clip lasts 1 s).
		static bool PlaysWithin (float seconds, string name, string clip, float speed) {
			// Polls every 0.25 seconds, which is short enough not to miss a 1-second clip. For 5
			// seconds that is 20 polls before it returns false. An object not yet found counts as
			// not playing.
			for (float t = 0; t < seconds; t += 0.25f) {
				if (Game.Find (name) != null && Playing (name, clip, speed)) return true;
				Game.Do ("wait 0.25");
			}
			return false;
		}

		[Fact]
		public void PauseOpensTheProfileAndTheSoundSettingsAreReadBackAtTheNextStart () {
			BetweenQuestions (() => PlayerPrefs.SetInt ("stops", 3));
			// With cantFindConnection set, the profile shows "Plane20Net".
			JeziciAnimacije.cantFindConnection = true;
			Game.Do ("tap \"Dugme pauza\"");
			Assert.True (Playing ("Pauza pozadina", "Pauza Ulazi", 1));
			// While paused, the big play button's collider is off, so the round can't go on.
			Assert.False (Game.Find ("Dugme veliko play").GetComponent<Collider> ().enabled);

			Game.Do ("tap \"Dugme profil\"");
			Assert.True (Game.Anim ("Meni profil").IsPlaying ("Meni profil se otvara"));
			Assert.Equal ("Level: 1", Game.Text ("LevelText"));
			// At level 1 the experience needed is 50.
			Assert.Equal ("Exp:" + PlayerInfo.expiriance + "/50", Game.Text ("expText"));
			Assert.Equal ("Questions: 1", Game.Text ("questionsText"));
			Assert.Equal ("3", Game.Text ("stopNum"));
			Assert.Equal (PlayerInfo.name, Game.Text ("P4/name"));
			// Leaderboard rows: P4 shows the player at pozicija and P6 the place two below.
			Assert.Equal (MenuScript.pozicija + ".", Game.Text ("P4/Poz"));
			Assert.Equal (MenuScript.pozicija + 2 + ".", Game.Text ("P6/Poz"));
			Assert.Equal (MenuScript.namesList [0], Game.Text ("P1/name"));
			Assert.Equal (MenuScript.firstNames [0], Game.Text ("Mimi"));
			Assert.True (Game.Find ("Plane20Net").GetComponent<Renderer> ().enabled);
			Game.Do ("tap \"Dugme leaderboard\"");
			Assert.True (Playing ("Meni profil", "leaderBoard", 1));
			Game.Do ("back");
			Assert.True (Game.Anim ("Meni profil").IsPlaying ("Meni profil se zatvara"));

			// Each button turns its flag from true to false.
			Game.Do ("tap \"Dugme muzika\"", "tap \"Dugme sound\"");
			Assert.False (MenuScript.musicOn);
			Assert.False (MenuScript.soundOn);
			Game.Do ("tap \"Dugme resume\"");
			Assert.True (Playing ("Pauza pozadina", "Pauza Izlazi", 1));
			Assert.True (Game.Find ("Dugme veliko play").GetComponent<Collider> ().enabled);

			// the next start: the engine anew, the saved file read again, the language screen first
			MenuScript.musicOn = MenuScript.soundOn = true;
			// Reset and Register rebuild the engine and its scenes, as a fresh launch would.
			Engine.Reset ();
			BibleQuizHost.Scenes.Register ();
			Application.LoadLevel ("Intro");
			Assert.False (MenuScript.musicOn);
			Assert.False (MenuScript.soundOn);
		}

		// Quit saves and schedules; main asks, No goes back, Yes ends the race.
		[Fact]
		public void QuitSchedulesTheNotificationsAndMainEndsTheRaceOnlyAfterYes () {
			BetweenQuestions (() => {
				PlayerPrefs.SetInt ("energy", 10);
				PlayerPrefs.SetString ("GetPast", "0");
			});
			string quit = Game.Do ("tap \"Dugme pauza\"", "tap \"Dugme quit\"");
			// Full energy comes at 120 seconds per missing point: 10 seeded and 9 after the
			// question gives 120 * 16 = 1920 seconds, with id 2. The coin offer uses ids 0 and 1,
			// at 5 and 10800 seconds.
			Assert.Contains ("sendNotification(Your energy is full. You can Play Now!, " + 120 * (25 - PlayerInfo.energy) + ", 2)", quit);
			Assert.Contains ("sendNotification(You will get 50 extra coins in 3 hours!, 5, 0)", quit);
			Assert.Contains ("sendNotification(Your 50 extra coins are ready!, 10800, 1)", quit);
			// The exit action must be the last log line and must appear exactly once.
			Assert.EndsWith ("ZenvirixCMS.StartCMSAction Exit: nothing shown" + Environment.NewLine, quit);
			Assert.Single (quit.Split (Environment.NewLine), line => line.Contains ("StartCMSAction Exit"));
			// Quitting overwrites the seeded "0", and the achievements are saved as their values
			// joined by "|".
			Assert.NotEqual ("0", PlayerPrefs.GetString ("GetPast"));
			Assert.Equal (string.Join ("|", MenuScript.achievments), PlayerPrefs.GetString ("achievements"));

			Game.Do ("tap \"Dugme main\"");
			// Main asks first by playing "LogOff" forward. No plays it backward and leaves the
			// race running, with "Kraj" still enabled.
			Assert.True (Playing ("Disconect ikone", "LogOff", 1));
			Game.Do ("tap No");
			Assert.True (Playing ("Disconect ikone", "LogOff", -1));
			Game.Do ("wait 2");
			Assert.True (Game.Find ("Kraj").GetComponent<Collider> ().enabled);
			// Yes saves the race's asked questions, turns "Kraj" off and plays the intro's return
			// to the menu.
			Game.Do ("tap \"Dugme main\"", "tap Yes", "wait 1.5");
			Assert.Contains ("questionsLeften", PlayerPrefs.Dump ()); // the race's asked questions kept
			Assert.False (Game.Find ("Kraj").GetComponent<Collider> ().enabled);
			Assert.True (Game.Anim ("Intro").IsPlaying ("Vraca se u meni"));
		}

		[Fact]
		public void TheShopSellsEachItemForItsCoinsShowsAndSavesIt () {
			BetweenQuestions (() => PlayerPrefs.SetInt ("coins", 300));
			Game.Do ("tap \"Dugme shop\"");
			Assert.True (Playing ("Inapp kolca", "Inapp Dolazi", 1));
			// The coins are read after the answered question's pay, so the sum below only has to
			// subtract the six prices.
			int coins = PlayerInfo.coins;
			Game.Do ("tap \"buy ?\"", "tap \"buy stop\"", "tap \"buy slow\"", "tap \"buy token\"", "tap \"buy turbo\"", "tap \"buy shortcut\"");
			// 10 + 50 + 30 + 10 + 40 + 50 = 190 spent, so 300 plus the pay drops by 190, and the
			// total is saved.
			Assert.Equal (coins - 10 - 50 - 30 - 10 - 40 - 50, PlayerInfo.coins);
			Assert.Equal (PlayerInfo.coins, PlayerPrefs.GetInt ("coins"));
			// Each item is bought once. Tokens are checked only in PlayerPrefs, and shortcuts are
			// checked against their saved count instead of a fixed number.
			Assert.Equal ((1, 1, 1, 1, 1), (PlayerInfo.removeQuestion, PlayerInfo.stops, PlayerInfo.slowDowns, PlayerInfo.speedUps, PlayerPrefs.GetInt ("tokens")));
			Assert.Equal (PlayerInfo.shortcuts, PlayerPrefs.GetInt ("shortcuts"));
			Assert.Equal ("1", Game.Text ("buy stop"));
			Assert.Equal ("1", Game.Text ("2xTekst"));
			Assert.Equal (PlayerInfo.shortcuts.ToString (), Game.Text ("BrojPrecica"));

			// The coins button swaps the item buttons for the coin packs, and a second tap swaps
			// them back.
			Game.Do ("tap \"buy coins dugme\"", "wait 1");
			Assert.True (Game.Find ("buy coins1").GetComponent<Collider> ().enabled);
			Assert.False (Game.Find ("buy stop").GetComponent<Collider> ().enabled);
			// Each of the six offers logs its outside call. The store packs log "unpaid" and
			// credit nothing, so the item counts stay at 1.
			string offers = Game.Do ("tap \"buy coins1\"", "tap \"buy coins2\"", "tap \"buy coins3\"",
				"tap \"Inapp Energija\"", "tap \"Inapp paket manji\"", "tap \"Inapp paket manji2\"");
			Assert.Contains ("AndroidExtension.CallMethod GetJar", offers);
			Assert.Contains ("TapjoyPlugin.ShowOffers", offers);
			Assert.Contains ("ZenvirixCMS.StartCMSAction Reward", offers);
			Assert.Contains ("Store: Buy GeoQuiz3D-Energy: unpaid", offers);
			Assert.Contains ("Store: Buy GeoQuiz3D-Helps: unpaid", offers);
			Assert.Contains ("Store: Buy GeoQuiz3D-Traps: unpaid", offers);
			Assert.Equal ((1, 1), (PlayerInfo.removeQuestion, PlayerInfo.stops));
			Game.Do ("tap \"buy coins dugme\"", "wait 1");
			Assert.True (Game.Find ("buy stop").GetComponent<Collider> ().enabled);
			Game.Do ("tap \"Dugme back inapp\"");
			Assert.True (Playing ("Inapp kolca", "Inapp Dolazi", -1));
		}

		// Energy fills to 25 at 2 coins a point; too few coins buys nothing and shows the coin packs.
		[Fact]
		public void ShopEnergyCostsTwoCoinsAPointAndTooFewCoinsShowTheCoinPacks () {
			// 200 coins and 11 energy, which becomes 10 after the question.
			BetweenQuestions (() => {
				PlayerPrefs.SetInt ("coins", 200);
				PlayerPrefs.SetInt ("energy", 11);
			});
			Game.Do ("tap \"Dugme shop\"");
			int coins = PlayerInfo.coins, energy = PlayerInfo.energy;
			Game.Do ("tap \"buy energy\"");
			Assert.Equal (25, PlayerInfo.energy);
			// Filling from 10 to 25 costs 15 points * 2 = 30 coins.
			Assert.Equal (coins - (25 - energy) * 2, PlayerInfo.coins);
			Assert.Equal ("25/25", Game.Text ("energyText"));
			Assert.Equal (25, PlayerPrefs.GetInt ("energy"));

			// 49 coins with 0 energy is one short of the 50 a full fill costs, so nothing changes
			// and the coin packs show. A 50-coin stop also fails with 49.
			PlayerInfo.coins = 49;
			PlayerInfo.energy = 0;
			Game.Do ("tap \"buy energy\"", "wait 1");
			Assert.Equal ((49, 0), (PlayerInfo.coins, PlayerInfo.energy));
			Assert.True (Game.Find ("buy coins1").GetComponent<Renderer> ().enabled);
			Game.Do ("tap \"buy coins dugme\"", "wait 1");
			Game.Do ("tap \"buy stop\"", "wait 1");
			Assert.Equal (49, PlayerInfo.coins);
			Assert.Equal (0, PlayerInfo.stops);
			Assert.True (Game.Find ("buy coins1").GetComponent<Renderer> ().enabled);
			Game.Do ("back");
			Assert.True (Playing ("Inapp kolca", "Inapp Dolazi", -1));
		}

		[Fact]
		public void EachPackTheStoreNamesIsCreditedAndSaved () {
			// Here the packs arrive as messages, with no shop tap.
			Game.Start ("Play", f => PlayerPrefs.SetInt ("Tutorial", 1));
			Game.Do ("wait 20");
			int coins = PlayerInfo.coins;
			Game.Do ("send \"Main Camera\" AnimInApp small", "send \"Main Camera\" AnimInApp medium",
				"send \"Main Camera\" AnimInApp large", "send \"Main Camera\" AnimInApp mega");
			// small, medium, large and mega add 50 + 110 + 400 + 1200 = 1760, and the total is
			// saved.
			Assert.Equal (coins + 50 + 110 + 400 + 1200, PlayerPrefs.GetInt ("coins"));
			// The received 25 brings the total gain to 1785.
			Game.Do ("send GetJarReciverManager ReciveJar 25");
			Assert.Equal (coins + 1785, PlayerInfo.coins);
			Assert.Equal (PlayerInfo.coins, PlayerPrefs.GetInt ("coins"));

			Game.Do ("send \"Main Camera\" AnimInApp GeoQuiz3D-Traps", "send \"Main Camera\" AnimInApp GeoQuiz3D-Helps",
				"send \"Main Camera\" AnimInApp GeoQuiz3D-Big");
			// The three item packs leave these counts, and each count is also saved under its own
			// key.
			Assert.Equal ((17, 15, 15, 12, 12, 17), (PlayerInfo.shortcuts, PlayerInfo.slowDowns, PlayerInfo.stops,
				PlayerInfo.removeQuestion, PlayerInfo.speedUps, PlayerInfo.tokens));
			Assert.Equal ((17, 15, 15, 12, 12, 17), (PlayerPrefs.GetInt ("shortcuts"), PlayerPrefs.GetInt ("slowDowns"),
				PlayerPrefs.GetInt ("stops"), PlayerPrefs.GetInt ("removeQuestion"), PlayerPrefs.GetInt ("speedUps"), PlayerPrefs.GetInt ("tokens")));
			// The bag's stop button shows the new count, 15.
			Assert.Equal ("15", Game.Text ("Gameplay torba/Dugme stop"));

			PlayerInfo.energy = 3;
			// The energy pack fills 3 up to 25, and both flags end up saved as 1.
			Game.Do ("send \"Main Camera\" AnimInApp GeoQuiz3D-Energy", "send \"Main Camera\" AnimInApp Removeads");
			Assert.Equal (25, PlayerInfo.energy);
			Assert.True (PlayerInfo.unlimitedEnergy && PlayerInfo.removeAdds);
			Assert.Equal ((1, 1), (PlayerPrefs.GetInt ("unlimitedEnergy"), PlayerPrefs.GetInt ("removeAdds")));

			// the store's price for a pack, kept where the language screen keeps it
			Game.Do ("send \"Main Camera\" CoinsPrices mediumCena#1,99");
			Assert.Equal ("1,99", MenuScript.coinsValues [1]);
		}

		// A pack bought in the shop arrives only when the store pays (here: the test's own store).
		[Fact]
		public void AShopPackIsCreditedOnlyWhenTheStorePays () {
			BetweenQuestions ();
			// With the store not paying, the first tap credits nothing. After PayForTests, the
			// same tap credits 2 question removals and 2 speed-ups and closes the shop.
			Game.Do ("tap \"Dugme shop\"", "tap \"Inapp paket manji\"");
			Assert.Equal (0, PlayerInfo.removeQuestion);
			StartUpGameObject.PayForTests = true;
			Game.Do ("tap \"Inapp paket manji\"");
			Assert.Equal ((2, 2), (PlayerInfo.removeQuestion, PlayerInfo.speedUps));
			Assert.True (Playing ("Inapp kolca", "Inapp Dolazi", -1));
		}

		// A race whose first question, of that category, is answered right at that difficulty
		// (Manager.tezina: 1 at the start, 2.8 after six answers right at the first try).
		static void AnswerAt (float difficulty, string category) {
			Game.Start ("Play", f => PlayerPrefs.SetInt ("Tutorial", 1));
			Game.Do ("wait 20");
			// tezina is private, so it is set by reflection once the question shows and before the
			// answer. pitanje[0] holds the category.
			typeof (Manager).GetField ("tezina", BindingFlags.NonPublic | BindingFlags.Instance).SetValue (Game.Manager, difficulty);
			Game.Manager.pitanje [0] = category;
			Game.Do ("tap " + Game.AnswerButton (Game.RightAnswer ()));
		}

		[Fact]
		public void AHardCityQuestionOffersTheShareAndSharingSignsInAndGivesTwoTokens () {
			AnswerAt (2.8f, "_city");
			// Difficulty 2.8 with "_city" opens the share panel within 5 seconds.
			Assert.True (PlaysWithin (5, "shareQuestion", "rateApp", 1));
			// With the variable unset, sign-in fails: the no-connection clip plays and no tokens
			// are paid.
			Game.Do ("tap faceShare"); // no one signs in
			Assert.True (Playing ("nointernet", "NoConnection", 1));
			Assert.Equal (0, PlayerInfo.tokens);
			// With the variable set during the tap, sign-in succeeds and the share pays 2 tokens,
			// which are saved. The panel then closes.
			Game.WithEnv ("BIBLEQUIZ_FB_USER", "Bartholomew", () => Game.Do ("tap faceShare"));
			Assert.True (Facebook.Unity.FB.IsLoggedIn);
			Assert.Equal (2, PlayerInfo.tokens);
			Assert.Equal (2, PlayerPrefs.GetInt ("tokens"));
			Assert.True (Playing ("shareQuestion", "rateApp", -1));
			// A cancelled result arriving after the pay does not take the tokens back.
			Game.Find ("FacebookManager").GetComponent<FacebookManager> ().FeedCallBack (new CancelledShare ());
			Assert.Equal (2, PlayerInfo.tokens);
		}

		// What the SDK answers when the player closes the share dialog without posting.
		class CancelledShare : Facebook.Unity.IShareResult {
			/// <summary>
			/// Every member returns null except Cancelled, which returns true.
			/// </summary>
			public string PostId { get { return null; } }
			public string Error { get { return null; } }
			public bool Cancelled { get { return true; } }
			public string RawResult { get { return null; } }
			public System.Collections.Generic.IDictionary<string, object> ResultDictionary { get { return null; } }
		}

		// Only a hard "_city"/"_language" question is offered; "dontShare" closes it for nothing.
		[Fact]
		public void OnlyAHardCityOrLanguageQuestionIsOfferedAndDontShareClosesIt () {
			// 1 with "_city", and 2.8 with "painting", each fail to open the panel, so both
			// difficulty and category are needed.
			AnswerAt (1f, "_city");
			Assert.False (PlaysWithin (5, "shareQuestion", "rateApp", 1));
			AnswerAt (2.8f, "painting");
			Assert.False (PlaysWithin (5, "shareQuestion", "rateApp", 1));
			AnswerAt (2.8f, "_language");
			Assert.True (PlaysWithin (5, "shareQuestion", "rateApp", 1));
			// dontShare closes the panel without tokens, and the play button's clip starts within
			// 10 seconds.
			Game.Do ("tap dontShare");
			Assert.True (Playing ("shareQuestion", "rateApp", -1));
			Assert.Equal (0, PlayerInfo.tokens);
			Assert.True (PlaysWithin (10, "Dugme veliko play", "VelikoPlayDugme", 1)); // the round goes on
		}

		// The end card's "Dugme face" (signed in at the menu) and the sign-in callbacks.
		[Fact]
		public void TheEndCardSharesTheScoreAndTheCallbacksSaveTheName () {
			Game.WithEnv ("BIBLEQUIZ_FB_USER", "Bartholomew", () => {
				Game.Start ("Menu", f => PlayerPrefs.SetInt ("Tutorial", 1));
				// The UserLogin message signs in at the menu, and LoadPlayFunction opens the race.
				Game.Do ("wait 1", "send FacebookManager UserLogin", "send Intro LoadPlayFunction", "wait 20");
			});
			// The player's car entering the "Kraj" trigger ends the race.
			Game.Find ("auto1").SendMessage ("OnTriggerEnter", Game.Find ("Kraj").GetComponent<Collider> ());
			Game.Do ("wait 4", "tap \"KRAJ kartica\"");
			// The end card's button shares the link, pays 2 tokens and hides its child marker.
			string shared = Game.Do ("tap \"Dugme face\"");
			Assert.Contains ("FB.ShareLink", shared);
			Assert.Equal (2, PlayerInfo.tokens);
			Assert.False (Game.Find ("Dugme face").transform.GetChild (0).GetComponent<Renderer> ().enabled);

			// A post while signed in disables the button. With loggedIn false, the same post saves
			// the id and the name cut to nine characters, and shows it as Player1Name.
			Game.Do ("send \"Main Camera\" FacebookPosted 123|Bartholomew");
			Assert.False (Game.Find ("Dugme face").GetComponent<Collider> ().enabled);
			MenuScript.loggedIn = false;
			Game.Do ("send \"Main Camera\" FacebookPosted 123|Bartholomew");
			Assert.Equal (("Bartholom", "123"), (PlayerPrefs.GetString ("name"), PlayerPrefs.GetString ("fBookId")));
			Assert.Equal ("Bartholom", Game.Text ("Player1Name"));
			// A LogedIn message saves the full eight-letter name and the id, and sets loggedIn.
			Game.Do ("send \"Main Camera\" LogedIn 456|Thaddeus");
			Assert.Equal (("Thaddeus", "456"), (PlayerInfo.name, PlayerPrefs.GetString ("fBookId")));
			Assert.True (MenuScript.loggedIn);

			// signed out, the share signs in first (which puts the button away) and still pays
			Game.WithEnv ("BIBLEQUIZ_FB_USER", "Bartholomew", () => {
				Game.Start ("Play", f => PlayerPrefs.SetInt ("Tutorial", 1));
				Game.Do ("wait 20");
				Game.Find ("auto1").SendMessage ("OnTriggerEnter", Game.Find ("Kraj").GetComponent<Collider> ());
				Game.Do ("wait 4", "tap \"KRAJ kartica\"", "tap \"Dugme face\"");
			});
			// The share pays 2 tokens again in this second race.
			Assert.Equal (2, PlayerInfo.tokens);
		}

		[Fact]
		public void LeavingSavesAndSchedulesAndComingBackEndsTheQuestionAndRefillsByTheMinutesAway () {
			Game.Start ("Play", f => {
				PlayerPrefs.SetInt ("Tutorial", 1);
				PlayerPrefs.SetInt ("energy", 6);
				PlayerPrefs.SetInt ("rateNum", 3);
				PlayerPrefs.SetString ("GetPast", "0");
			});
			Game.Do ("wait 20");
			// Level 3 is set only in memory, so the save on leaving must write it.
			PlayerInfo.level = 3;
			DateTime now = DateTime.Now;
			DateTime minute = new DateTime (now.Year, now.Month, now.Day, now.Hour, now.Minute, 0);
			// currentDate is set to 11 minutes before the current whole minute, so the minutes
			// counted away are 11, or 12 if the minute changes during the test.
			JeziciAnimacije.currentDate = minute.AddMinutes (-11);
			string left = Game.Do ("send \"Main Camera\" OnApplicationPause true");
			// 6 seeded and 5 after the question: 120 * 20 = 2400 seconds, with energy 5 and level
			// 3 saved.
			Assert.Contains ("sendNotification(Your energy is full. You can Play Now!, " + 120 * (25 - 5) + ", 2)", left);
			Assert.Contains ("sendNotification(Your 50 extra coins are ready!, 10800, 1)", left);
			Assert.Equal ((5, 3), (PlayerPrefs.GetInt ("energy"), PlayerPrefs.GetInt ("level")));
			// The saved minutes value is currentDate's minute.
			Assert.Equal (JeziciAnimacije.currentDate.Minute, PlayerPrefs.GetInt ("minutes"));
			Assert.Equal (string.Join ("|", MenuScript.achievments), PlayerPrefs.GetString ("achievements"));

			// Coming back with the time server answering counts one more towards the rate prompt
			// (3 to 4).
			Game.WithEnv ("BIBLEQUIZ_WWW_HOST", Game.StartTimeServer (), () => Game.Do ("send \"Main Camera\" OnApplicationPause false", "wait 5"));
			Assert.Equal (4, PlayerPrefs.GetInt ("rateNum"));
			// It also ends the open question: the timer reads "0", no answer is counted, and the
			// car makes the timed-out move of 91.
			Assert.Equal ("0", Game.Text ("Timer"));
			Assert.Equal (0, PlayerInfo.answeredQuestions);
			Assert.Equal (91f, Game.PathFrame ("Nosi animaciju Putanje"), 0);
			// 11 whole minutes away (12 if the clock's minute turned meanwhile) at half a point a minute
			Assert.InRange (PlayerInfo.energy, 5 + 5, 5 + 6);
			Assert.Equal (PlayerInfo.energy, PlayerPrefs.GetInt ("energy"));
			// currentDate is moved up to about now.
			Assert.InRange ((DateTime.Now - JeziciAnimacije.currentDate).TotalMinutes, -1, 2);
		}

		// However long away, energy comes back to 25 at most; without the server nothing comes.
		[Fact]
		public void ComingBackRefillsAtMostTo25AndNothingWithoutTheTimeServer () {
			Game.Start ("Play", f => PlayerPrefs.SetInt ("Tutorial", 1));
			Game.Do ("wait 20");
			PlayerInfo.energy = 3;
			JeziciAnimacije.currentDate = DateTime.Now.AddHours (-5);
			// With the host not serving time, nothing is refilled.
			Game.WithEnv ("BIBLEQUIZ_WWW_HOST", "127.0.0.1:1", () => Game.Do ("send \"Main Camera\" OnApplicationPause false", "wait 2"));
			Assert.Equal (3, PlayerInfo.energy);
			// 5 hours at half a point a minute would be 150 points, but energy stops at 25.
			Game.WithEnv ("BIBLEQUIZ_WWW_HOST", Game.StartTimeServer (), () => Game.Do ("send \"Main Camera\" OnApplicationPause false", "wait 2"));
			Assert.Equal (25, PlayerInfo.energy);
		}

		// The icon comes, and once out (its clip's event d2) a tap opens its link and hides it.
		[Fact]
		public void TheAdIconOpensItsLinkOnlyOnceOutAndPlayHidesIt () {
			BetweenQuestions ();
			Game.Do ("send \"Main Camera\" ShowAd x");
			Assert.True (PlaysWithin (2, "IKONA", "ikona animacija izlazi u igri", 1));
			// Before d2 marks the icon as fully out, a tap opens nothing.
			Assert.DoesNotContain ("OpenURL", Game.Do ("tap IKONA"));
			Game.Do ("send \"Main Camera\" d2");
			// After d2 a tap opens the link and plays the clip backward. A tap a second later
			// opens nothing.
			Assert.Contains ("Application.OpenURL: http://smarturl.it/defender3", Game.Do ("tap IKONA"));
			Assert.True (Playing ("IKONA", "ikona animacija izlazi u igri", -1));
			Game.Do ("wait 1");
			Assert.DoesNotContain ("OpenURL", Game.Do ("tap IKONA"));

			// Tapping play also sends the icon away.
			Game.Do ("send \"Main Camera\" ShowAd x", "wait 2", "send \"Main Camera\" d2", "tap \"Dugme veliko play\"");
			Assert.True (Playing ("IKONA", "ikona animacija izlazi u igri", -1));
		}

		[Fact]
		public void TheFpsCounterParticlesAtTimeScaleZeroAndTheVehicleMeshes () {
			Game.Start ("Play", f => PlayerPrefs.SetInt ("Tutorial", 1));
			GUIText fps = Game.Find ("FPS").GetComponent<GUIText> ();
			Game.Do ("wait 0.4");
			// No reading in the first 0.4 seconds. By 0.55 seconds it reads 40.00, in green, for
			// frames of 1/40 second.
			Assert.Equal ("", fps.text);
			Game.Do ("wait 0.15");
			Assert.Equal ("40.00 FPS", fps.text);
			Assert.Equal (Color.green, fps.material.color);

			ParticleSystem particles = Game.Find ("Particles").GetComponent<ParticleSystem> ();
			Game.Do ("wait 0.1");
			// At timeScale 1 the particles aren't playing. At timeScale 0 they play, and simulated
			// is read by reflection.
			Assert.False (particles.isPlaying);
			Time.timeScale = 0;
			Game.Do ("wait 0.1");
			Time.timeScale = 1;
			Assert.True (particles.isPlaying);
			// each frame's step runs on from the last one: 4 frames of 1/40 s
			Assert.Equal (0.1f, (float) typeof (ParticleSystem).GetField ("simulated", BindingFlags.NonPublic | BindingFlags.Instance).GetValue (particles), 3);

			GameObject car = Game.Find ("auto1");
			AuticScript autic = car.GetComponent<AuticScript> ();
			Animation wheels = Game.Anim ("auto1/telo/kolca");
			// Each trigger names a vehicle. "Brodic" hides cikica, shows brodic and plays "Brodic
			// Move" on the wheels.
			car.SendMessage ("OnTriggerEnter", Game.Find ("Brodic").GetComponent<Collider> ());
			Assert.Equal ("Brodic", autic.GetCurrentState ());
			Assert.True (!autic.cikica.activeSelf && autic.brodic.activeSelf && wheels.IsPlaying ("Brodic Move"));
			car.SendMessage ("OnTriggerEnter", Game.Find ("Avionce").GetComponent<Collider> ());
			Assert.True (wheels.IsPlaying ("Avionce Move"));
			car.SendMessage ("OnTriggerEnter", Game.Find ("Voz").GetComponent<Collider> ());
			Assert.True (wheels.IsPlaying ("Voz Move"));
			// "Kola" restores cikica at once, but its move clip plays only after the 0.35-second
			// wait.
			car.SendMessage ("OnTriggerEnter", Game.Find ("Kola").GetComponent<Collider> ());
			Assert.True (autic.cikica.activeSelf && !autic.brodic.activeSelf);
			Game.Do ("wait 0.35");
			Assert.True (wheels.IsPlaying ("Kola Move"));

			car.SendMessage ("OnTriggerEnter", Game.Find ("Brodic").GetComponent<Collider> ());
			// After a "Brodic" trigger, setCar brings the car body back.
			Game.Find ("auto1/telo/kolca").GetComponent<KolcaScript> ().setCar ();
			Assert.True (autic.cikica.activeSelf && !autic.brodic.activeSelf);
		}
	}
}
