/*
 * Handles Manager's trigger events: a player reaching a shortcut fork or its end, the casino
 * machine, compass and token pickups, and the finish. At a fork, player 1 pauses. Its path
 * position goes into pozTime, the path animation and question coroutines stop, and the fork rises;
 * the later choice resumes through resumePitanje. Players 2 to 4 take a fork only on a level-based
 * random roll, and then restart at once through resumePitanjeN with whatAnimationN and
 * totalFramesN set. "EndPrecica" maps each shortcut to a frame on "Animacija Putanje" and restarts
 * that path there. TheEnd stops engine sounds, awards experience, saves progress to PlayerPrefs
 * and shows the result once, guarded by winnerBool and kraj.
 */
using UnityEngine;
using System;

public partial class Manager : MonoBehaviour {

	/// <summary>
	/// kojaPrecic is "Precica1" to "Precica4" or "EndPrecica". Player 1 is the one driven by the
	/// fork UI; players 2 to 4 decide by a random roll. Each player keeps its own pozTime,
	/// leftToPlay, whatAnimation and totalFrames fields.
	/// </summary>
	public void Precica(string kojaPrecic, int playernum)
	{
		if (!(kojaPrecic == "EndPrecica")) {
			// Ignored once kraj is set, so a fork reached after the finish does not reopen the
			// choice.
			if (playernum == 1 && !kraj) {
				// A visible share prompt is dismissed by playing its rateApp clip backwards from
				// the end: normalizedTime 1 with speed -1.
				if (shareQuestion) {
					shareQuestion = false;
					GameObject.Find ("shareQuestion").GetComponent<Animation> () ["rateApp"].normalizedTime = 1;
					GameObject.Find ("shareQuestion").GetComponent<Animation> () ["rateApp"].speed = -1f;
					GameObject.Find ("shareQuestion").GetComponent<Animation> ().Play ("rateApp");
				}
				// CasinoTriggered sets the same flag before it also stops the path.
				AnimationExtensions.braker1 = true;
				// Moves Odbaci and Prihvati next to the fork that was reached; an unknown name
				// leaves them where they are.
				switch (kojaPrecic) {
				case "Precica1":
					GameObject.Find ("Odbaci").transform.localPosition = new Vector3 (-2.883316f, 4.79941f, -0.5f);
					GameObject.Find ("Prihvati").transform.localPosition = new Vector3 (-2.4213f, 3.1141f, 0f);
					break;
				case "Precica2":
					GameObject.Find ("Odbaci").transform.localPosition = new Vector3 (-1.3116f, 2.4531f, -0.5f);
					GameObject.Find ("Prihvati").transform.localPosition = new Vector3 (-4.1529f, -0.1245f, 0f);
					break;
				case "Precica3":
					GameObject.Find ("Odbaci").transform.localPosition = new Vector3 (-7.14f, 1.97f, -0.5f);
					GameObject.Find ("Prihvati").transform.localPosition = new Vector3 (-5.14f, 0, 0f);
					break;
				case "Precica4":
					GameObject.Find ("Odbaci").transform.localPosition = new Vector3 (-4.36647f, 5.1324f, -0.5f);
					GameObject.Find ("Prihvati").transform.localPosition = new Vector3 (-1.8883f, 4.139f, 0f);
					break;
				}

				// An open profile menu is closed so it does not overlap the fork UI, and
				// outLeaderboard is cleared with it.
				if (profilOut) {
					GameObject.Find ("Meni profil").GetComponent<Animation> ().Play ("Meni profil se zatvara");
					profilOut = false;
					outLeaderboard = false;
				}
				// PitanjeZaPrecicu marks a pending choice. TheEnd checks it to resume the path and
				// lower the fork if the race ends while the question is still open.
				kojaPrecica = kojaPrecic;
				PitanjeZaPrecicu = true;
				
				clickAble = false;

				// Normalized time times 2748 gives the current frame; 2748 is also the main path's
				// totalFrames. For example, 0.5 stores 1374. The value is read before Stop, which
				// rewinds the clip.
				pozTime = (int)(player1.GetComponent<Animation> () ["Animacija Putanje"].normalizedTime * 2748);
				player1.GetComponent<Animation> ().Stop ();
				// These coroutines are started by name, which is what lets this string overload of
				// StopCoroutine stop them.
				StopCoroutine ("MovePitanje");
				StopCoroutine ("setPitanje");
				StopCoroutine ("resumePitanje");
				// leftFrames1 is kept as a non-negative count through Mathf.Abs.
				leftToPlay = Mathf.Abs (AnimationExtensions.leftFrames1);
				// Shows the shortcut count, or the fixed "50@" label when the count is zero or
				// below.
				GameObject.Find ("BrojPrecica").GetComponent<TextMesh> ().text = PlayerInfo.shortcuts <= 0 ? "50@" : (PlayerInfo.shortcuts).ToString ();
				GameObject.Find ("Raskrsnica").GetComponent<Animation> ().Play ("Raskrsnica se dize");
				// The tutorial reacts only to the first fork. It switches to the fourth arrow,
				// shows tutorijali [3], moves the text and replays its appear clip from the start.
				if (playTutorial && kojaPrecic == "Precica1") {
					clickOnPower = true;
					GameObject.Find ("Tutorial strelica").GetComponent<Renderer> ().enabled = false;
					GameObject.Find ("Tutorial strelica2").GetComponent<Renderer> ().enabled = false;
					GameObject.Find ("Tutorial strelica3").GetComponent<Renderer> ().enabled = false;
					GameObject.Find ("Tutorial strelica4").GetComponent<Renderer> ().enabled = true;
					GameObject.Find ("tutorialplayTekst").GetComponent<TextMesh> ().text = tutorijali [3];
					GameObject.Find ("Tutorial text").transform.parent.Translate (1, -2.5f, 0);
					GameObject.Find ("Tutorial text").GetComponent<Animation> ().Stop ();
					GameObject.Find ("Tutorial text").GetComponent<Animation> () ["Tutorial pojavljuje"].speed = 1;
					GameObject.Find ("Tutorial text").GetComponent<Animation> () ["Tutorial pojavljuje"].normalizedTime = 0;
					GameObject.Find ("Tutorial text").GetComponent<Animation> ().Play ("Tutorial pojavljuje");
				}
			}
			// Roll 0 to 99 against 20, plus the level when the level is a multiple of 5. Level 3
			// gives a 20 percent chance, level 5 gives 25 and level 10 gives 30.
			if (playernum == 2) {
				int shortcutDecider = UnityEngine.Random.Range (0, 100);
				if (shortcutDecider < (20 + (PlayerInfo.level % 5 == 0 ? PlayerInfo.level : 0))) {
					// Shortcuts taken are capped at 1, raised to 2 at level 5 and 3 at level 10;
					// pl2Shortcuts counts those taken.
					if (pl2Shortcuts < (1 + (PlayerInfo.level == 5 ? 1 : (PlayerInfo.level == 10 ? 2 : 0)))) {
						pl2Shortcuts++;
						// No choice UI exists here, so the path stops and the shortcut clip starts
						// immediately through resumePitanje2.
						StopCoroutine ("WaitForPlayer2");
						pozTime2 = (int)(player2.GetComponent<Animation> () ["Animacija Putanje"].normalizedTime * 2748);
						player2.GetComponent<Animation> ().Stop ();
						leftToPlay2 = AnimationExtensions.leftFrames2;
						whatAnimation2 = kojaPrecic;
						// totalFrames2 takes a per-shortcut value from 20 to 105 in place of the
						// main path's 2748, which EndPrecica restores.
						switch (kojaPrecic) {
						case "Precica1":
							totalFrames2 = 20;
							break;
						case "Precica2":
							totalFrames2 = 105f;
							
							break;
						case "Precica3":
							totalFrames2 = 75f;
											
							break;
						case "Precica4":
							totalFrames2 = 60f;
											
							break;
						}
						StartCoroutine ("resumePitanje2",whatAnimation2);

					}
				}
			}
			// Player 3 follows the same roll, cap and restart as player 2, using its own fields.
			if (playernum == 3) {
				int shortcutDecider = UnityEngine.Random.Range (0, 100);
				if (shortcutDecider < (20 + (PlayerInfo.level % 5 == 0 ? PlayerInfo.level : 0))) {
					if (pl3Shortcuts < (1 + (PlayerInfo.level == 5 ? 1 : (PlayerInfo.level == 10 ? 2 : 0)))) {
						pl3Shortcuts++;
						StopCoroutine ("WaitForPlayer3");
						pozTime3 = (int)(player3.GetComponent<Animation> () ["Animacija Putanje"].normalizedTime * 2748);
						player3.GetComponent<Animation> ().Stop ();
						leftToPlay3 = AnimationExtensions.leftFrames3;
						whatAnimation3 = kojaPrecic;
						switch (kojaPrecic) {
						case "Precica1":
							totalFrames3 = 20;
							break;
						case "Precica2":
							totalFrames3 = 105f;
							
							break;
						case "Precica3":
							totalFrames3 = 75f;
							
							break;
						case "Precica4":
							totalFrames3 = 60f;
							
							break;
						}
						StartCoroutine ("resumePitanje3",whatAnimation3);

					}
				}
			}
			// Player 4 follows the same roll, cap and restart as player 2, using its own fields.
			if (playernum == 4) {
				int shortcutDecider = UnityEngine.Random.Range (0, 100);
				if (shortcutDecider < (20 + (PlayerInfo.level % 5 == 0 ? PlayerInfo.level : 0))) {
					if (pl4Shortcuts < (1 + (PlayerInfo.level == 5 ? 1 : (PlayerInfo.level == 10 ? 2 : 0)))) {
						pl4Shortcuts++;
						StopCoroutine ("WaitForPlayer4");
						pozTime4 = (int)(player4.GetComponent<Animation> () ["Animacija Putanje"].normalizedTime * 2748);
						player4.GetComponent<Animation> ().Stop ();
						leftToPlay4 = AnimationExtensions.leftFrames4;
						whatAnimation4 = kojaPrecic;
						switch (kojaPrecic) {
						case "Precica1":
							totalFrames4 = 20;
							break;
						case "Precica2":
							totalFrames4 = 105f;
							break;
						case "Precica3":
							totalFrames4 = 75f;
							break;
						case "Precica4":
							totalFrames4 = 60f;
							break;
						}
						StartCoroutine ("resumePitanje4", whatAnimation4);

					}
				}
			}
		} else {
			// Only acts when the player is not already on "Animacija Putanje", so a repeated
			// EndPrecica does nothing.
			if (playernum == 1 && whatAnimation != "Animacija Putanje") {
				StopCoroutine ("resumePitanje");
				StopCoroutine ("MovePitanje");
				StopCoroutine ("setPitanje");
				int frame = 0;
				// Maps the finished shortcut to the main-path frame where it rejoins; for example,
				// Precica2 resumes at 957. An unrecognised name leaves frame 0, the start of the
				// path.
				switch (whatAnimation) {
				case "Precica1":
					frame = 362;
					break;
				case "Precica2":
					frame = 957;
					break;
				case "Precica3":
					frame = 1292;
					break;
				case "Precica4":
					frame = 2158;
					break;
				}
				// The main path's frame total is restored before resuming.
				totalFrames = 2748;
				
				
				leftToPlay = Mathf.Abs (AnimationExtensions.leftFrames1);
				pozTime = frame;
				// whatAnimation is switched before StartCoroutine, so the guard above sees the
				// main path on any later EndPrecica.
				whatAnimation = "Animacija Putanje";
				StartCoroutine ("resumePitanje",whatAnimation);
			}
			// Player 2 stops WaitForPlayer2 rather than the question coroutines, then rejoins
			// using the same frame table.
			if (playernum == 2 && whatAnimation2 != "Animacija Putanje") {
				StopCoroutine ("WaitForPlayer2");
				
				int frame = 0;
				switch (whatAnimation2) {
				case "Precica1":
					frame = 362;
					break;
				case "Precica2":
					frame = 957;
					break;
				case "Precica3":
					frame = 1292;
					break;
				case "Precica4":
					frame = 2158;
					break;
				}
				totalFrames2 = 2748;
				
				
				leftToPlay2 = Mathf.Abs (AnimationExtensions.leftFrames2);
				pozTime2 = frame;
				whatAnimation2 = "Animacija Putanje";
				StartCoroutine ("resumePitanje2",whatAnimation2);
			}
			if (playernum == 3 && whatAnimation3 != "Animacija Putanje") {
				StopCoroutine ("WaitForPlayer3");
				
				int frame = 0;
				switch (whatAnimation3) {
				case "Precica1":
					frame = 362;
					break;
				case "Precica2":
					frame = 957;
					break;
				case "Precica3":
					frame = 1292;
					break;
				case "Precica4":
					frame = 2158;
					break;
				}
				totalFrames3 = 2748;
			
			
				leftToPlay3 = Mathf.Abs (AnimationExtensions.leftFrames3);
				pozTime3 = frame;
				whatAnimation3 = "Animacija Putanje";
				StartCoroutine ("resumePitanje3",whatAnimation3);
			}
			if (playernum == 4 && whatAnimation4 != "Animacija Putanje") {
				StopCoroutine ("WaitForPlayer4");
				
				int frame = 0;
				switch (whatAnimation4) {
				case "Precica1":
					frame = 362;
					break;
				case "Precica2":
					frame = 957;
					break;
				case "Precica3":
					frame = 1292;
					break;
				case "Precica4":
					frame = 2158;
					break;
				}
				totalFrames4 = 2748;
				
				
				leftToPlay4 = Mathf.Abs (AnimationExtensions.leftFrames4);
				pozTime4 = frame;
				whatAnimation4 = "Animacija Putanje";
				StartCoroutine ("resumePitanje4",whatAnimation4);
			}
		}
	}

	/// <summary>
	/// Opens the casino machine only while the player has tokens. Like a fork, it pauses player 1:
	/// it stores pozTime and leftToPlay, stops the path and question coroutines, and sets clickAble
	/// false.
	/// </summary>
	void CasinoTriggered()
	{
		if (PlayerInfo.tokens > 0) {
			AparatOut = true;
			if (profilOut) {
				GameObject.Find ("Meni profil").GetComponent<Animation> ().Play ("Meni profil se zatvara");
				profilOut = false;
				outLeaderboard = false;
			}
			AnimationExtensions.braker1 = true;

			clickAble = false;
			// Position and remaining frames are read before Stop, the same order used at a fork.
			pozTime = (int)(player1.GetComponent<Animation> () ["Animacija Putanje"].normalizedTime * 2748);
			leftToPlay = Mathf.Abs (AnimationExtensions.leftFrames1);
			player1.GetComponent<Animation> ().Stop ();
			StopCoroutine ("MovePitanje");
			StopCoroutine ("setPitanje");
			StopCoroutine ("resumePitanje");
			GameObject.Find ("BrojPrecica").GetComponent<TextMesh> ().text = PlayerInfo.shortcuts <= 0 ? "50@" : (PlayerInfo.shortcuts).ToString();
			GameObject.Find ("Kazino aparat nov").GetComponent<Animation> ().enabled = true;
			GameObject.Find ("Kazino aparat nov").GetComponent<Animation> ().Play ("AparatUlazi");
		}
	}

	/// <summary>
	/// Gives one shortcut and stores the new count under "shortcuts" right away, outside TheEnd's
	/// save.
	/// </summary>
	void KompasPickUp(Transform kompas)
	{
		kompas.GetComponent<Animation> ().Play ();
		PlayerInfo.shortcuts++;
		PlayerPrefs.SetInt ("shortcuts", PlayerInfo.shortcuts);
		GameObject.Find ("BrojPrecica").GetComponent<TextMesh> ().text = PlayerInfo.shortcuts <= 0 ? "50@" : (PlayerInfo.shortcuts).ToString();
		// skupioZeton borrows the shortcut button's mesh so the pickup shows the matching icon;
		// ZetonPickUp does the same with the token button.
		GameObject.Find ("skupioZeton").transform.GetComponent<MeshFilter> ().mesh = GameObject.Find ("Dugme shortcuts").transform.GetComponent<MeshFilter> ().mesh;
		// The pickup clip is skipped while "Bacio turbo" plays, so that clip is not cut off.
		if (!GameObject.Find ("Karakter telo").GetComponent<Animation> ().IsPlaying ("Bacio turbo")) {
			GameObject.Find ("Karakter telo").GetComponent<Animation> ().Play ("Karakter Pokupio nesto");
		}
		if (MenuScript.soundOn) {
			GameObject.Find ("KarakterPokupiNesto").GetComponent<AudioSource> ().Play ();	
		}
	}

	/// <summary>
	/// Only plays the compass's default animation; no counter changes.
	/// </summary>
	void KompasDisapear(Transform kompas)
	{
		kompas.GetComponent<Animation> ().Play ();
	}

	/// <summary>
	/// Same as KompasPickUp, but for the tokens that CasinoTriggered requires; saved under
	/// "tokens".
	/// </summary>
	void ZetonPickUp(Transform zeton)
	{
		zeton.GetComponent<Animation> ().Play ();
		PlayerInfo.tokens++;
		GameObject.Find ("skupioZeton").transform.GetComponent<MeshFilter> ().mesh = GameObject.Find ("Dugme token").transform.GetComponent<MeshFilter> ().mesh;
		if (!GameObject.Find ("Karakter telo").GetComponent<Animation> ().IsPlaying ("Bacio turbo")) {
			GameObject.Find ("Karakter telo").GetComponent<Animation> ().Play ("Karakter Pokupio nesto");
		}
		PlayerPrefs.SetInt ("tokens", PlayerInfo.tokens);
		if (MenuScript.soundOn) {
			GameObject.Find ("KarakterPokupiNesto").GetComponent<AudioSource> ().Play ();	
		}
	}

	void ZetonDisapear(Transform zeton)
	{
		zeton.GetComponent<Animation> ().Play ();
	}

	/// <summary>
	/// winner is "auto1" for player 1; any other value takes the losing branch, and only "player2"
	/// to "player4" update imePobednika.
	/// </summary>
	void TheEnd(string winner)
	{	
		// Engine sounds stop on every call, even during loading or after the result has been
		// shown.
		AutoRegular.GetComponent<AudioSource> ().Stop ();
		AutoBrzi.GetComponent<AudioSource> ().Stop ();
		AutoSpori.GetComponent<AudioSource> ().Stop ();
		
		BrodRegular.GetComponent<AudioSource> ().Stop ();
		BrodBrzi.GetComponent<AudioSource> ().Stop ();
		BrodSpori.GetComponent<AudioSource> ().Stop ();
		
		// The first finished game stores the "Tutorial" key and saves lists through parserRef.
		if (!PlayerPrefs.HasKey ("Tutorial")) {
			PlayerPrefs.SetInt ("Tutorial", 1);
			PlayerPrefs.Save ();
			parserRef.saveLists ();
		}
		// While loading, the call only handles the help panel; see the else branch.
		if (!loading) {
			if (!kraj) {
				if (shareQuestion) {
					shareQuestion = false;
					GameObject.Find ("shareQuestion").GetComponent<Animation> () ["rateApp"].normalizedTime = 1;
					GameObject.Find ("shareQuestion").GetComponent<Animation> () ["rateApp"].speed = -1f;
					GameObject.Find ("shareQuestion").GetComponent<Animation> ().Play ("rateApp");
				}
			
				PlayerPrefs.SetInt ("FirstGame", 1);
				if (MenuScript.soundOn) {
					GameObject.Find ("endGame").GetComponent<AudioSource> ().Play ();	
				}


				GameObject.Find ("poklon2").GetComponent<Animation> ().Play ("Poklon kraj idle");	
				GameObject.Find ("poklon1").GetComponent<Animation> ().Play ("Poklon kraj idle");	
				GameObject.Find ("poklon3").GetComponent<Animation> ().Play ("Poklon kraj idle");	
			

				// Each Animation component is enabled before its Play call; the pause button,
				// player buttons and bag then slide away.
				dugmePauza.GetComponent<Animation> ().enabled = true;
				GameObject.Find ("Dugmici pozicija igraca").GetComponent<Animation> ().enabled = true;
				GamePlayTorba.GetComponent<Animation> ().enabled = true;
				dugmePauza.transform.parent.GetComponent<Animation> ().enabled = true;
				dugmePauza.transform.parent.GetComponent<Animation> () ["dugmePauzaOdlazi"].speed = 1;
				dugmePauza.transform.parent.GetComponent<Animation> () ["dugmePauzaOdlazi"].normalizedTime = 0;
				dugmePauza.transform.parent.GetComponent<Animation> ().Play ("dugmePauzaOdlazi");

				GameObject.Find ("Dugmici pozicija igraca").GetComponent<Animation> ().enabled = true;
				GameObject.Find ("Dugmici pozicija igraca").GetComponent<Animation> ().Play ("igracianimOdlaze");
				GamePlayTorba.GetComponent<Animation> ().Play ("torbaanimacijaOdlazi");
				// winnerBool makes the result run only once, even if several players trigger
				// TheEnd.
				if (!winnerBool) {
					winnerBool = true;
					if (winner == "auto1") {
						GameObject.Find ("KRAJ kartica").transform.FindChild ("winnerName").GetComponent<Renderer> ().enabled = true;
						GameObject.Find ("KRAJ kartica").transform.FindChild ("winnerName").GetComponent<TextMesh> ().text = PlayerInfo.name;
						if (MenuScript.soundOn) {
							GameObject.Find ("coinsZvuk").GetComponent<AudioSource> ().Play ();
						}
						GameObject.Find ("Karakter za bodovanje2").GetComponent<Animation> ().Play ();
						// Thirty shootCoins calls are spaced 0.05 s apart, from 0.25 s to 1.7 s.
						for (int i=0; i<30; i++) {
							Invoke ("shootCoins", 0.2f + 0.05f * (i + 1));
						}
						// Achievement 8 needs noHelp and achievement 11 needs 10 or fewer
						// questions. Each is saved only when it flips from 0 to 1.
						if (noHelp) {
							if (MenuScript.achievments [8] == 0) {
								MenuScript.achievments [8] = 1;
								string achieved = string.Empty;
								int aC;
								// Joins all achievement values with "|" between them and no
								// trailing bar, so {1,0,3} becomes "1|0|3".
								for (aC = 0; aC < MenuScript.achievments.Length - 1; aC++) {
									achieved += MenuScript.achievments [aC].ToString () + "|";
								}
								achieved += MenuScript.achievments [aC].ToString ();
								PlayerPrefs.SetString ("achievements", achieved);
								PlayerPrefs.Save ();
							}
						}
						if (questionsInAGame <= 10) {
							if (MenuScript.achievments [11] == 0) {
								MenuScript.achievments [11] = 1;
								string achieved = string.Empty;
								int aC;
								for (aC = 0; aC < MenuScript.achievments.Length - 1; aC++) {
									achieved += MenuScript.achievments [aC].ToString () + "|";
								}
								achieved += MenuScript.achievments [aC].ToString ();
								PlayerPrefs.SetString ("achievements", achieved);
								PlayerPrefs.Save ();
							}
						}
						kraj = true;
						// Achievement 0 is set on the first win; the new gamesWon is then copied
						// into slots 13 and 14.
						if (PlayerInfo.gamesWon == 0) {
							MenuScript.achievments [0] = 1;
						}
						PlayerInfo.gamesWon++;

						MenuScript.achievments [13] = PlayerInfo.gamesWon;
						// The achievement string is saved here only when the win count reaches 5
						// or 20; other counts stay in memory until another achievement save.
						if (MenuScript.achievments [13] == 5) {
							string achieved = string.Empty;
							int aC;
							for (aC = 0; aC < MenuScript.achievments.Length - 1; aC++) {
								achieved += MenuScript.achievments [aC].ToString () + "|";
							}
							achieved += MenuScript.achievments [aC].ToString ();
							PlayerPrefs.SetString ("achievements", achieved);
							PlayerPrefs.Save ();
						}
						MenuScript.achievments [14] = PlayerInfo.gamesWon;
						if (MenuScript.achievments [13] == 20) {
							string achieved = string.Empty;
							int aC;
							for (aC = 0; aC < MenuScript.achievments.Length - 1; aC++) {
								achieved += MenuScript.achievments [aC].ToString () + "|";
							}
							achieved += MenuScript.achievments [aC].ToString ();
							PlayerPrefs.SetString ("achievements", achieved);
							PlayerPrefs.Save ();
						}
						PlayerPrefs.SetInt ("gamesWon", PlayerInfo.gamesWon);
						PlayerPrefs.Save ();
						// These labels and the bar are filled before the 200 experience below is
						// added, so they show pre-win values. A level needs 50 at level 1, else
						// prevLevelExp + (level - 1) * 50 + 200. After level 1, prevLevelExp is
						// 50, so level 2 needs 300 and level 3 needs 300 + 100 + 200 = 600.
						GameObject.Find ("LevelText").GetComponent<TextMesh> ().text = tekstovi [5] + ": " + PlayerInfo.level;
						GameObject.Find ("expText").GetComponent<TextMesh> ().text = "Exp:" + PlayerInfo.expiriance + "/" + (PlayerInfo.level == 1 ? 50 : PlayerInfo.prevLevelExp + (PlayerInfo.level - 1) * 50 + 200);
						
						GameObject.Find ("gamesText").GetComponent<TextMesh> ().text = tekstovi [6] + ": " + PlayerInfo.gamesWon;
						GameObject.Find ("ExpBar").transform.localScale = new Vector3 ((float)PlayerInfo.expiriance / (PlayerInfo.level == 1 ? 50 : PlayerInfo.prevLevelExp + (PlayerInfo.level - 1) * 50 + 200), 1, 1);
						GameObject.Find ("barr").transform.GetComponent<Renderer> ().material.mainTextureScale = new Vector3 ((float)PlayerInfo.expiriance / (PlayerInfo.level == 1 ? 50 : PlayerInfo.prevLevelExp + (PlayerInfo.level - 1) * 50 + 200), 1, 1);
						StopCoroutine ("setPitanje");
						StopCoroutine ("MovePitanje");
						StopCoroutine ("resumePitanje");
						ScoreText.text = scoreOnLevel.ToString ();
						PlayerInfo.totalExpiriance += 200;
						PlayerInfo.expiriance += 200;
						expiriance.text = "+200exp";
						expiriance.transform.GetComponent<Animation> ().Play ();
						// A level is gained only when experience strictly exceeds the need, and at
						// most once per call. For example, level 1 with 40 + 200 = 240 leaves 190,
						// sets prevLevelExp to 50 and moves to level 2. Achievements 1 to 3 then
						// track the level.
						if (PlayerInfo.expiriance > (PlayerInfo.level == 1 ? 50 : PlayerInfo.prevLevelExp + (PlayerInfo.level - 1) * 50 + 200)) {
							PlayerInfo.expiriance -= (PlayerInfo.level == 1 ? 50 : PlayerInfo.prevLevelExp + (PlayerInfo.level - 1) * 50 + 200);
							PlayerInfo.prevLevelExp = (PlayerInfo.level == 1 ? 50 : PlayerInfo.prevLevelExp + (PlayerInfo.level - 1) * 50 + 200);
							PlayerInfo.level++;
							MenuScript.achievments [1] = PlayerInfo.level;
							MenuScript.achievments [2] = PlayerInfo.level;
							MenuScript.achievments [3] = PlayerInfo.level;
						}
						// Progress is saved on every win, followed by parserRef.saveLists.
						PlayerPrefs.SetInt ("level", PlayerInfo.level);
						PlayerPrefs.SetInt ("expiriance", PlayerInfo.expiriance);
						PlayerPrefs.SetInt ("totalExpiriance", PlayerInfo.totalExpiriance);
						PlayerPrefs.Save ();
						parserRef.saveLists ();
						zvezdice.GetComponent<Animation> ().enabled = true;
						zvezdice.GetComponent<Animation> ().Play ();

						// krajanimacija runs 3 seconds later. KarakterAnimator is stopped so it
						// does not replace the victory clip.
						Invoke ("krajanimacija", 3);
						StopCoroutine ("KarakterAnimator");
						GameObject.Find ("Karakter telo").GetComponent<Animation> ().Play ("karakter pobeda");
						if (MenuScript.soundOn) {
							GameObject.Find ("KarakterPobeda").GetComponent<AudioSource> ().Play ();	
						}
						player1.transform.GetChild (0).GetChild (0).GetChild (0).GetComponent<Animation> ().Stop ();
						GameObject.Find ("partikli kraj").GetComponent<ParticleSystem> ().Play ();

					} else {
						// If the race ends while player 1 is at a fork, the path resumes from the
						// stored pozTime and the fork is lowered.
						if (PitanjeZaPrecicu) {

							totalFrames = 2748;

							StartCoroutine ("resumePitanje", "Animacija Putanje");
							GameObject.Find ("Raskrsnica").GetComponent<Animation> ().Play ("Raskrsnica se spusta");

						}
						if (MenuScript.soundOn) {
							GameObject.Find ("coinsZvuk").GetComponent<AudioSource> ().Play ();
						}
						// Five coins fire between 0.205 s and 0.225 s after the call.
						for (int i=0; i<5; i++) {
							Invoke ("shootCoins", 0.2f + 0.005f * (i + 1));
						}
						if (MenuScript.soundOn) {
							GameObject.Find ("endGame").GetComponent<AudioSource> ().Play ();	
						}

						// kraj also makes Precica ignore later forks for player 1.
						lose = true;
						kraj = true;

						StopCoroutine ("setPitanje");
						StopCoroutine ("MovePitanje");
						StopCoroutine ("resumePitanje");

						PlayerInfo.totalExpiriance += 20;
						PlayerInfo.expiriance += 20;
						expiriance.text = "+20exp";
						expiriance.transform.GetComponent<Animation> ().Play ();
						// A loss gives only 20 experience, and these values reach PlayerPrefs only
						// inside the level-up branch.
						if (PlayerInfo.expiriance > (PlayerInfo.level == 1 ? 50 : PlayerInfo.prevLevelExp + (PlayerInfo.level - 1) * 50 + 200)) {
				
							PlayerInfo.expiriance -= (PlayerInfo.level == 1 ? 50 : PlayerInfo.prevLevelExp + (PlayerInfo.level - 1) * 50 + 200);
							PlayerInfo.prevLevelExp = (PlayerInfo.level == 1 ? 50 : PlayerInfo.prevLevelExp + (PlayerInfo.level - 1) * 50 + 200);
							PlayerInfo.level++;
							PlayerPrefs.SetInt ("level", PlayerInfo.level);
							PlayerPrefs.SetInt ("expiriance", PlayerInfo.expiriance);
							PlayerPrefs.SetInt ("totalExpiriance", PlayerInfo.totalExpiriance);
							PlayerPrefs.Save ();
							MenuScript.achievments [1] = PlayerInfo.level;
							MenuScript.achievments [2] = PlayerInfo.level;
							MenuScript.achievments [3] = PlayerInfo.level;
					
						}
			
						ScoreText.text = string.Empty;
						zvezdice.GetComponent<Animation> ().Play ();
						Invoke ("krajanimacija", 3);
						StopCoroutine ("KarakterAnimator");
						GameObject.Find ("Karakter telo").GetComponent<Animation> ().Play ("Izgubio");
						if (MenuScript.soundOn) {
							GameObject.Find ("KarakterIzgubio").GetComponent<AudioSource> ().Play ();	
						}

						// The winner's plane is shown and its name label is copied into
						// imePobednika, which then fills the result card.
						if (winner == "player2") {
							GameObject.Find ("p2plane").GetComponent<Renderer> ().enabled = true;
							imePobednika = GameObject.Find ("Player2Name").GetComponent<TextMesh> ().text;	
							player2.transform.GetChild (0).GetChild (0).GetChild (0).GetComponent<Animation> ().Stop ();
						}
						if (winner == "player3") {
							GameObject.Find ("p3plane").GetComponent<Renderer> ().enabled = true;
							imePobednika = GameObject.Find ("Player3Name").GetComponent<TextMesh> ().text;	
							player3.transform.GetChild (0).GetChild (0).GetChild (0).GetComponent<Animation> ().Stop ();
						}
						if (winner == "player4") {
							GameObject.Find ("p4plane").GetComponent<Renderer> ().enabled = true;
							imePobednika = GameObject.Find ("Player4Name").GetComponent<TextMesh> ().text;
							player4.transform.GetChild (0).GetChild (0).GetChild (0).GetComponent<Animation> ().Stop ();
						}
						GameObject.Find ("KRAJ kartica").transform.FindChild ("winnerName").GetComponent<Renderer> ().enabled = true;
						GameObject.Find ("KRAJ kartica").transform.FindChild ("winnerName").GetComponent<TextMesh> ().text = imePobednika;

					}
				}
			}
		} else {
			// During loading, a mouse release clears stopEverything and closes the help holder by
			// playing its clip backwards from the end.
			if (Input.GetMouseButtonUp (0)) {
				stopEverything = false;
				helpHolder.GetComponent<Animation> ()["HelpHolder"].speed = -1;
				helpHolder.GetComponent<Animation> ()["HelpHolder"].normalizedTime = 1;
				helpHolder.GetComponent<Animation> ().Play ("HelpHolder");
			}
		}
	}
}
