/*
 * Plays the "Play" scene through the Game harness and checks the race rules by their numbers. It
 * covers what a right, wrong or timed-out answer pays and how far it moves the player's car,
 * levelling up, the opponents' moves and places, and energy that is spent, regained or bought with
 * coins. It also covers the race's end for either winner and how questions are drawn. Each test
 * starts the scene afresh with Game.Start, whose callback seeds PlayerPrefs before the scene reads
 * them. It then drives the scene with "wait" and "tap" commands and reads results from PlayerInfo,
 * PlayerPrefs, scene texts and Manager fields fetched by name.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace BibleQuizTests {

	// A race from its start to its finish, as the start plays it.
	public class RaceTests {

		/// <summary>
		/// The four cars' object names. Index 0 is the player's car, the one a right answer moves,
		/// and the "order" field holds indices into this array.
		/// </summary>
		static readonly string[] Cars = { "Nosi animaciju Putanje", "Nosi animaciju Putanje2", "Nosi animaciju Putanje3", "Nosi animaciju Putanje4" };

		/// <summary>
		/// Used as the Game.Start callback. Setting "Tutorial" to 1 makes the race start past its
		/// tutorial.
		/// </summary>
		static void NoTutorial (string file) {
			PlayerPrefs.SetInt ("Tutorial", 1);
		}

		/// <summary>
		/// Taps the answer button numbered n, from 1 to 4, and returns the harness's output for
		/// that tap.
		/// </summary>
		static string Answer (int n) {
			return Game.Do ("tap " + Game.AnswerButton (n));
		}

		[Fact]
		public void TheRaceStartsWithTheSavedProgressTheOpponentsAndAQuestionOfTheDataFile () {
			// Seeds 77 coins, level 3 and 20 energy. This test leaves the tutorial flag as it is.
			Game.Start ("Play", f => { PlayerPrefs.SetInt ("coins", 77); PlayerPrefs.SetInt ("level", 3); PlayerPrefs.SetInt ("energy", 20); });
			Game.WaitForQuestion ();
			Assert.Equal ("77", Game.Text ("coinsText"));
			Assert.Equal ("Level: 3", Game.Text ("LevelText"));
			Assert.Equal ("Race", Game.Text ("raceTekst"));
			string[] names = { Game.Text ("Player2Name"), Game.Text ("Player3Name"), Game.Text ("Player4Name") };
			Assert.Equal (3, names.Distinct ().Count ());
			// Each opponent's name must appear as a name element in the English data file, and the
			// check above requires the three names to differ.
			Assert.All (names, n => Assert.Contains ("<name>" + n + "</name>", System.IO.File.ReadAllText (System.AppContext.BaseDirectory + "Resources/BibleQuiz_en.xml")));
			// Elements 2 to 5 of pitanje are the four answers. They are compared sorted because
			// the buttons may show them in any order.
			string[] question = Game.Manager.pitanje;
			string[] shown = Enumerable.Range (1, 4).Select (n => Game.Text ("Main Camera/Odgovor/Odgovor " + n + "/odgovor/pitanje")).ToArray ();
			Assert.Equal (question.Skip (2).Take (4).OrderBy (a => a), shown.OrderBy (a => a));
			// Asking the first question cost one point, so 20 became 19.
			Assert.Equal (19, PlayerInfo.energy);
		}

		[Fact]
		public void ARightAnswerPaysAndMovesTheCarByExactlyItsMove () {
			Game.Start ("Play", NoTutorial);
			Game.WaitForQuestion ();
			Game.Do ("wait 1");
			float before = Game.PathFrame ("Nosi animaciju Putanje");
			Answer (Game.RightAnswer ());
			// The move depends on the seconds left when the answer is given, so the timer is read
			// right after the tap and before the wait.
			int secondsLeft = Game.Field<int> ("timerTextInt");
			Game.Do ("wait 12");
			Assert.Equal (1, PlayerInfo.answeredQuestions);
			// A right first try gives 10 experience and 3 coins, added here to a fresh profile's
			// 100.
			Assert.Equal (10, PlayerInfo.expiriance);
			Assert.Equal (103, PlayerInfo.coins);
			Assert.Equal (1, PlayerPrefs.GetInt ("answeredQuestions"));
			int moveBy = Game.Field<int> ("moveBy");
			// The move for a right first try is (int)(250 * (0.7 + secondsLeft * 0.015)). With 20
			// seconds left this is 250 * 1.0 = 250 frames; with none left it is 175.
			Assert.Equal ((int) (250 * (0.7f + secondsLeft * 0.015000001f)), moveBy);
			Assert.Equal (before + moveBy, Game.PathFrame ("Nosi animaciju Putanje"), 2);
		}

		[Fact]
		public void AWrongAnswerLeavesAndCountsATryThatCutsTheMoveAndThePay () {
			Game.Start ("Play", NoTutorial);
			Game.WaitForQuestion ();
			Game.Do ("wait 1");
			int right = Game.RightAnswer ();
			// Picks another button: right 4 gives 1, right 2 gives 3, so wrong is always in 1..4
			// and never equals right.
			int wrong = right % 4 + 1;
			Answer (wrong);
			// The wrong button plays its leaving clip, and pokusaj counts one try used.
			Assert.True (Game.Find ("Main Camera/Odgovor/Odgovor " + wrong).GetComponent<Animation> ().IsPlaying ("Odgovori odlaze"));
			Assert.Equal (1, Game.Field<int> ("pokusaj"));
			Answer (right);
			int secondsLeft = Game.Field<int> ("timerTextInt");
			Game.Do ("wait 12");
			Assert.Equal (5, PlayerInfo.expiriance);
			Assert.Equal (102, PlayerInfo.coins);
			// After one wrong try the base falls from 250 to 190, experience from 10 to 5 and the
			// pay from 3 coins to 2.
			Assert.Equal ((int) (190 * (0.7f + secondsLeft * 0.015000001f)), Game.Field<int> ("moveBy"));
		}

		[Fact]
		public void WhenTheTimeRunsOutTheRoundEndsWithTheLastTrysMove () {
			Game.Start ("Play", NoTutorial);
			Game.WaitForQuestion ();
			Game.Do ("wait 35");
			// With no answer in time, the last try's base of 130 gets no time bonus: (int)(130 *
			// 0.7) = 91. The player's car, starting at 0, therefore ends at frame 91.
			Assert.Equal ((int) (130 * 0.7f), Game.Field<int> ("moveBy"));
			Assert.Equal (91, Game.PathFrame ("Nosi animaciju Putanje"), 2);
			Assert.True (Game.Field<bool> ("waitForContinue"));
			Assert.Equal (0, PlayerInfo.answeredQuestions);
			Assert.Equal (0, PlayerInfo.expiriance);
		}

		[Fact]
		public void ExperiencePastTheLevelsNeedGivesTheNextLevel () {
			// Level 2 with 295 experience. At level 2, prevLevelExp reads 50.
			Game.Start ("Play", f => { NoTutorial (f); PlayerPrefs.SetInt ("level", 2); PlayerPrefs.SetInt ("expiriance", 295); });
			Assert.Equal (50, PlayerInfo.prevLevelExp);
			Game.WaitForQuestion ();
			Answer (Game.RightAnswer ());
			Game.Do ("wait 2");
			// 295 + 10 = 305 passes the 300 this level needs, giving level 3 with 5 left over, and
			// prevLevelExp becomes 300.
			Assert.Equal (3, PlayerInfo.level);
			Assert.Equal (5, PlayerInfo.expiriance);
			Assert.Equal (300, PlayerInfo.prevLevelExp);
			Assert.Equal (3, PlayerPrefs.GetInt ("level")); // saved, as the experience left is
		}

		[Fact]
		public void EachRoundTheOpponentsMoveThePlacesAreSortedAndTheNextQuestionCostsEnergy () {
			Game.Start ("Play", NoTutorial);
			Game.WaitForQuestion ();
			// With no energy seeded the race shows 24, one point below the full 25.
			Assert.Equal (24, PlayerInfo.energy);
			Answer (Game.RightAnswer ());
			Game.Do ("wait 14");
			Assert.True (Game.Field<bool> ("waitForContinue"));
			Assert.All (Cars, c => Assert.True (Game.PathFrame (c) > 0));
			int[] order = Game.Field<int[]> ("order");
			float[] places = order.Select (i => Game.PathFrame (Cars [i])).ToArray ();
			// order lists car indices by place, so the cars' frames read in that order must
			// descend.
			Assert.Equal (places.OrderByDescending (p => p), places);
			// Tapping play asks the next question, which costs one more point (24 to 23), and the
			// new value is saved.
			Game.Do ("wait 1", "tap \"Dugme veliko play\"", "wait 5");
			Assert.Equal (23, PlayerInfo.energy);
			Assert.Equal (23, PlayerPrefs.GetInt ("energy"));
		}

		// Below 20 the second car moves by its own rule; a car that slowed the others is not slowed by it.
		[Fact]
		public void TheSecondCarMovesByTheLowDifficultysRuleAndACarsOwnSlowDoesNotHoldIt () {
			// The setup runs three times. Each time a different opponent is placed far behind at
			// frame 100, while the other two sit at 950.
			for (int slower = 1; slower <= 3; slower++) {
				Game.Start ("Play", NoTutorial);
				// The race is set to difficulty 5, below the 20 that the rule under test needs.
				Game.HighestRandom ();
				Game.Difficulty (5);
				// The player starts at 850. After the timed-out round's 91 frames it stands at
				// 941.
				Game.PlaceCar (Cars [0], 850);
				for (int car = 1; car <= 3; car++) Game.PlaceCar (Cars [car], car == slower ? 100 : 950);
				// the countdown runs out: the player (941), behind the others, is more than 600 ahead of it
				while (!Game.Field<bool> ("waitForContinue")) Game.Do ("wait 0.25");
				Game.Do ("wait 1");
				// When car 1 is the one behind, it moves (int)(169 * 0.85) = 143 frames, from 100
				// to 243.
				if (slower == 1) Assert.Equal (100 + (int) (169 * 0.85f), Game.PathFrame (Cars [1]), 1);
				// "Plane65/slow" shows when car 1 was the one behind, and "Plane64/slow" shows
				// otherwise.
				Assert.True (Game.Find ("Plane6" + (slower == 1 ? 5 : 4) + "/slow").GetComponent<Renderer> ().enabled);
				float before = Game.PathFrame (Cars [slower]);
				Game.Do ("tap \"Dugme veliko play\"", "wait 60"); // (a slow of the third car that stopped the player too goes on by itself)
				// For each choice, the car that was behind must move between 126 and 250 frames in
				// the next 60 seconds.
				Assert.InRange (Game.PathFrame (Cars [slower]) - before, 126, 250); // slowed, at most 106
			}
		}

		[Fact]
		public void WithUnlimitedEnergyAQuestionCostsNothing () {
			// With unlimitedEnergy at 1, the seeded 3 stays 3 and the text reads "max".
			Game.Start ("Play", f => { NoTutorial (f); PlayerPrefs.SetInt ("unlimitedEnergy", 1); PlayerPrefs.SetInt ("energy", 3); });
			Game.WaitForQuestion ();
			Assert.Equal (3, PlayerInfo.energy);
			Assert.Equal ("max", Game.Text ("energyText"));
		}

		[Fact]
		public void AnOpponentFarBehindTheLeadingOpponentStopsIt () {
			Game.Start ("Play", NoTutorial);
			Game.HighestRandom ();
			Game.Difficulty (59); // (below 20 a car that far ahead of the player halves its move)
			// Cars 1 and 3 start at 1600 and 1500, so car 1 leads, and order[0] is 1 after the
			// first round.
			Game.PlaceCar ("Nosi animaciju Putanje2", 1600);
			Game.PlaceCar ("Nosi animaciju Putanje4", 1500);
			Game.WaitForQuestion ();
			Answer (Game.RightAnswer ());
			Game.Do ("wait 20", "tap \"Dugme veliko play\"");
			Assert.Equal (1, Game.Field<int[]> ("order") [0]);
			Game.WaitForQuestion ();
			Answer (Game.RightAnswer ());
			// "Odbaci" is tapped during the second question. When the round ends, stopee is set
			// and the "Plane64/stop" marker shows.
			Game.Do ("wait 3", "tap Odbaci", "wait 10");
			Assert.True (Game.Field<bool> ("waitForContinue"));
			Assert.True (Game.Field<bool> ("stopee"));
			Assert.True (Game.Find ("Plane64/stop").GetComponent<Renderer> ().enabled);
		}

		[Fact]
		public void FirstOverTheLineThePlayerWinsAndKeepsWhatHeWon () {
			Game.Start ("Play", NoTutorial);
			// Starting at 2600 lets one right answer's move carry the player over the line within
			// 8 seconds.
			Game.PlaceCar ("Nosi animaciju Putanje", 2600);
			Game.WaitForQuestion ();
			Answer (Game.RightAnswer ());
			Game.Do ("wait 8");
			Assert.True (Game.Field<bool> ("kraj"));
			Assert.Equal (PlayerInfo.name, Game.Text ("KRAJ kartica/winnerName"));
			Assert.Equal (1, PlayerInfo.gamesWon);
			Assert.Equal (2, PlayerInfo.level);
			// 10 for the answer plus 200 for the win, less the 50 spent moving from level 1 to
			// level 2, leaves 160. Coins are the 100 start, 3 for the answer and 30 for the win.
			Assert.Equal (10 + 200 - 50, PlayerInfo.expiriance);
			Assert.Equal (100 + 3 + 30, PlayerInfo.coins);
			// Achievements 0, 8, 11, 13 and 14 are set, and gamesWon is saved as 1.
			Assert.Equal (new[] { 1, 1, 1, 1, 1, 1 }, new[] { 0, 8, 11, 13, 14 }.Select (i => MenuScript.achievments [i]).Append (PlayerPrefs.GetInt ("gamesWon")));
			int stock = PlayerInfo.removeQuestion + PlayerInfo.shortcuts + PlayerInfo.speedUps + PlayerInfo.stops + PlayerInfo.slowDowns;
			// Opening "poklon1" on the end card must add exactly one item across the five helper
			// counts.
			Game.Do ("wait 6", "tap \"KRAJ kartica\"", "wait 1", "tap poklon1", "wait 1");
			Assert.Equal (stock + 1, PlayerInfo.removeQuestion + PlayerInfo.shortcuts + PlayerInfo.speedUps + PlayerInfo.stops + PlayerInfo.slowDowns);
			Game.Do ("tap \"KRAJ kartica\"", "wait 4");
			Assert.Equal ((PlayerInfo.level + 2).ToString (), MenuScript.levelList [0]);
			Assert.Equal ((MenuScript.pozicija - 3) + ".", Game.Text ("P12/Poz"));
			Assert.Equal (0, Game.PathFrame ("Nosi animaciju Putanje"));
			Game.Do ("send Intro LoadMenuFunction3", "wait 1");
			Assert.Equal ("Menu", Application.loadedLevelName);
			// After the menu loads, reloading the saved profile must still give the win and level
			// 2.
			PlayerInfo.Load ();
			Assert.Equal (1, PlayerInfo.gamesWon);
			Assert.Equal (2, PlayerInfo.level);
		}

		[Fact]
		public void AnOpponentFirstOverTheLineWinsAndThePlayerGetsLess () {
			Game.Start ("Play", NoTutorial);
			// Car 2 starts at 2700 and crosses first.
			Game.PlaceCar ("Nosi animaciju Putanje3", 2700);
			Game.WaitForQuestion ();
			Answer (Game.RightAnswer ());
			Game.Do ("wait 8");
			Assert.True (Game.Field<bool> ("kraj"));
			Assert.Equal (Game.Text ("Player3Name"), Game.Text ("KRAJ kartica/winnerName"));
			Assert.Equal (0, PlayerInfo.gamesWon);
			// The sum comes to 30 experience after the answer and a lost race, with gamesWon still
			// 0.
			Assert.Equal (10 + 20 - 50 + 50, PlayerInfo.expiriance);
		}

		[Fact]
		public void BelowFullEnergyComesBackAPointEveryTwoMinutes () {
			Game.Start ("Play", f => { NoTutorial (f); PlayerPrefs.SetInt ("energy", 10); });
			Game.WaitForQuestion ();
			// 10 becomes 9 for the question, and one point returns within the 115-second wait. The
			// timer then shows less than two minutes to the next point.
			Assert.Equal (9, PlayerInfo.energy);
			Game.Do ("wait 115");
			Assert.Equal (10, PlayerInfo.energy);
			Assert.Matches ("^1:[0-5][0-9]$", Game.Text ("TimerText"));
			Assert.Equal ("10/25", Game.Text ("energyText"));
		}

		[Fact]
		public void WithoutEnergyTheOfferTurnsCoinsIntoEnergyTwoCoinsAPoint () {
			// With 0 energy and 21 coins no question is drawn (pitanje stays null) and the offer
			// shows. Buying spends 20 coins on 10 points, leaving 1 coin.
			Game.Start ("Play", f => { NoTutorial (f); PlayerPrefs.SetInt ("energy", 0); PlayerPrefs.SetInt ("coins", 21); });
			Game.Do ("wait 15");
			Assert.Null (Game.Manager.pitanje);
			Assert.True (Game.Find ("buy energy2").GetComponent<Renderer> ().enabled);
			Game.Do ("tap \"buy energy2\"", "wait 1");
			Assert.Equal (10, PlayerInfo.energy);
			Assert.Equal (1, PlayerInfo.coins);
			Assert.Equal (10, PlayerPrefs.GetInt ("energy"));
			Assert.True (Game.Find ("Dugme veliko play").GetComponent<Collider> ().enabled);

			// the points that came back while the offer waited are kept
			Game.Start ("Play", f => { NoTutorial (f); PlayerPrefs.SetInt ("energy", 0); PlayerPrefs.SetInt ("coins", 3); });
			// 265 seconds bring back two points, one per 120 seconds. Buying then spends 2 of the
			// 3 coins on one more point, giving 3 energy and keeping the two points already
			// regained.
			Game.Do ("wait 265");
			Assert.Equal (2, PlayerInfo.energy);
			Game.Do ("tap \"buy energy2\"", "wait 1");
			Assert.Equal (3, PlayerInfo.energy);
			Assert.Equal (1, PlayerInfo.coins);
		}

		[Fact]
		public void WithoutEnergyAndCoinsTheCoinPacksOpenAndTheOfferCanBeClosed () {
			// A single coin buys no point, so the coin packs open instead. Backing out enables the
			// play button again, and so does closing the offer with Plane75, which leaves buySmall
			// false.
			Game.Start ("Play", f => { NoTutorial (f); PlayerPrefs.SetInt ("energy", 0); PlayerPrefs.SetInt ("coins", 1); });
			Game.Do ("wait 15", "tap \"buy energy2\"", "wait 1");
			Assert.Equal (0, PlayerInfo.energy);
			Assert.Equal (1, PlayerInfo.coins);
			Assert.True (Game.Find ("buy coins1").GetComponent<Collider> ().enabled);
			Game.Do ("tap \"Dugme back inapp\"", "wait 1");
			Assert.True (Game.Find ("Dugme veliko play").GetComponent<Collider> ().enabled); // the race goes on
			Game.Start ("Play", f => { NoTutorial (f); PlayerPrefs.SetInt ("energy", 0); });
			Game.Do ("wait 15", "tap Plane75", "wait 1");
			Assert.False (Game.Field<bool> ("buySmall"));
			Assert.True (Game.Find ("Dugme veliko play").GetComponent<Collider> ().enabled);
		}

		[Fact]
		public void AQuestionComesBackOnlyWhenItsLevelIsUsedUpAndTheAskedOnesAreKeptAcrossRaces () {
			Game.Start ("Play", NoTutorial);
			XMLParser parser = Game.Find ("Main Camera").GetComponent<XMLParser> ();
			// Two level-1 questions are drawn and saveLists stores them. After the scene reloads,
			// a new parser draws four more, and all six must differ, so the asked ones carried
			// across the reload.
			string[] asked = { parser.returnQuestion (1) [1], parser.returnQuestion (1) [1] };
			parser.saveLists ();
			Application.LoadLevel ("Play");
			parser = Game.Find ("Main Camera").GetComponent<XMLParser> ();
			string[] rest = Enumerable.Range (0, 4).Select (i => parser.returnQuestion (1) [1]).ToArray ();
			Assert.Equal (6, asked.Concat (rest).Distinct ().Count ());
			// With those six used up, the next draw repeats one of them. A question array has 7
			// elements.
			string[] question = parser.returnQuestion (1);
			Assert.Contains (question [1], asked.Concat (rest));
			Assert.Equal (7, question.Length);
		}
	}
}
