/*
 * Runs the movement phase after a question is answered, as one long coroutine on the partial
 * Manager class. It first hides the hint buttons, the unchosen answers and the question panel. It
 * then turns the attempt count and remaining time into a distance, applies the Fast or Slow
 * modifiers and plays the player's path animation. Next it waits on several shared flags and on
 * the waitForOthers counter before sorting players and offering the continue button. An opponent's
 * stop flag can cut that wait short and restart setPitanje. The per-player stop and slow markers
 * are cleared at the end. EndTrail stamps VremeIzmedju with the time of the last move.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using System;
using Facebook.Unity;

public partial class Manager : MonoBehaviour {

	/// <summary>
	/// Its progress is driven by fields other code sets or clears (shareQuestion, waitForContinue,
	/// waitForOthers, the ply*stop flags), so the loops below hold the coroutine until those
	/// change.
	/// </summary>
	IEnumerator MovePitanje()
	{
		rejtuj = false;
		// When the speed power is active, the Fast icon and the speed marker are shown up front;
		// they are hidden again after the move finishes.
		if (speeed) {
			player1Icon.GetComponent<Renderer> ().material = IkonaSpeed;
			player1Icon.GetComponent<Renderer> ().enabled = true;
			player1Icon.Play ();
			player1Maker.transform.FindChild ("speed").GetComponent<Renderer> ().enabled = true;
				
		}
		GamePlayTorba.transform.FindChild ("Dugme pomoc 2x").GetComponent<Renderer> ().enabled = false;
		GamePlayTorba.transform.FindChild ("Dugme pomoc pitanje").GetComponent<Renderer> ().enabled = false;
		GamePlayTorba.transform.FindChild ("Dugme pomoc 2x").GetChild(0).GetComponent<Renderer> ().enabled = false;
		GamePlayTorba.transform.FindChild ("Dugme pomoc pitanje").GetChild(0).GetComponent<Renderer> ().enabled = false;
		GamePlayTorba.transform.FindChild ("Dugme pomoc 2x").GetChild(1).GetComponent<Renderer> ().enabled = false;
		GamePlayTorba.transform.FindChild ("Dugme pomoc pitanje").GetChild(1).GetComponent<Renderer> ().enabled = false;

		cameraScriptRef.FollowPlayerYes ();
		// Stops the countdown coroutine so the timer cannot keep running during the move; the
		// timer renderer is hidden next.
		StopCoroutine ("CountDown");
		timer.transform.gameObject.GetComponent<Renderer> ().enabled = false;
		Removee = 0;
		yield return new WaitForSeconds (0.5f);
		GameObject.Find ("Dugmici pozicija igraca").GetComponent<Animation> ().enabled = true;
		player1Maker.transform.parent.GetComponent<Animation> ().Play ("igracianim");

	
		clickAble = false;
		bool wait = true;
		// dontHide skips the whole hide sequence for this round and is reset to false near the
		// end, so it only lasts one call.
		if (!dontHide) {
			// Stars are played only when some time was left on the clock (timerTextInt is
			// non-zero).
			if (timerTextInt != 0) {
				zvezdice.GetComponent<Animation> ().enabled = true;
				zvezdice.GetComponent<Animation> ().Play();
			}
			// odgovori holds the digits of answers to keep, so each answer slot 1–4 whose digit is
			// absent plays its leave animation; the string is then emptied for the next question.
			if (!odgovori.Contains ("1")) {
				transform.FindChild ("Odgovor").GetChild (0).GetComponent<Animation> ().Play ("Odgovori odlaze");
			}
			if (!odgovori.Contains ("2")) {
				transform.FindChild ("Odgovor").GetChild (1).GetComponent<Animation> ().Play ("Odgovori odlaze");
			}
			if (!odgovori.Contains ("3")) {
				transform.FindChild ("Odgovor").GetChild (2).GetComponent<Animation> ().Play ("Odgovori odlaze");
			}
			if (!odgovori.Contains ("4")) {
				transform.FindChild ("Odgovor").GetChild (3).GetComponent<Animation> ().Play ("Odgovori odlaze");
				yield return new	 WaitForSeconds (0.1f);
			}
			odgovori = string.Empty;
			timer.transform.gameObject.GetComponent<Renderer> ().enabled = false;
			// The panel type follows the question: "painting" closes the picture panel and
			// kojiHolder the book panel; anything else closes the map panel. Each plays its exit
			// clip backwards from the end (speed -1, normalizedTime 1).
			if (pitanje [0] == "painting") {
				if (MenuScript.soundOn) {
					GameObject.Find ("closePicture").GetComponent<AudioSource> ().Play ();
				}
				transform.FindChild ("Pitanja nosi").GetChild (0).FindChild ("Pitanje slika pozadina").GetComponent<Animation> () ["Pitanje slika izlazi"].speed = -1;
				transform.FindChild ("Pitanja nosi").GetChild (0).FindChild ("Pitanje slika pozadina").GetComponent<Animation> () ["Pitanje slika izlazi"].normalizedTime = 1;
				transform.FindChild ("Pitanja nosi").GetChild (0).FindChild ("Pitanje slika pozadina").GetComponent<Animation> ().Play ("Pitanje slika izlazi");
			} else if (kojiHolder) {
				if (MenuScript.soundOn) {
					GameObject.Find ("closeBook").GetComponent<AudioSource> ().Play ();
				}
				transform.FindChild ("Pitanja nosi").GetChild (0).FindChild ("Pitanje jezik pozadina").GetComponent<Animation> () ["Pitanje knjiga izlazi"].speed = -1;
				transform.FindChild ("Pitanja nosi").GetChild (0).FindChild ("Pitanje jezik pozadina").GetComponent<Animation> () ["Pitanje knjiga izlazi"].normalizedTime = 1;
				transform.FindChild ("Pitanja nosi").GetChild (0).FindChild ("Pitanje jezik pozadina").GetComponent<Animation> ().Play ("Pitanje knjiga izlazi");
				
			} else {
				if (MenuScript.soundOn) {
					GameObject.Find ("closeMap").GetComponent<AudioSource> ().Play ();
				}
				transform.FindChild ("Pitanja nosi").GetChild (0).FindChild ("Pitanje teritorija pozadina").GetComponent<Animation> () ["Pitanje teritorija izlazi"].speed = -1;
				transform.FindChild ("Pitanja nosi").GetChild (0).FindChild ("Pitanje teritorija pozadina").GetComponent<Animation> () ["Pitanje teritorija izlazi"].normalizedTime = 1;
				transform.FindChild ("Pitanja nosi").GetChild (0).FindChild ("Pitanje teritorija pozadina").GetComponent<Animation> ().Play ("Pitanje teritorija izlazi");
			}
		}
	
		// Random.Range with int arguments excludes the maximum, so this waits either 1 or 2
		// seconds.
		yield return new WaitForSeconds (UnityEngine.Random.Range (1, 3));
		playAll = false;
		// Difficulty rises more for fewer attempts: pokusaj 1 adds 0.3 and pokusaj 3 adds 0.1;
		// pokusaj 0 adds nothing, which also avoids dividing by zero. The result is clamped to
		// 0–4.
		if (pokusaj != 0) {
			tezina += 0.3f / pokusaj;
		}

		tezina = Mathf.Clamp (tezina, 0f, 4.0f);
		moveBy = 0;
		dodatniTekst = "Regular";
		StartCoroutine ("EndTrail");
		if (pokusaj == 0) {
			moveBy = 0;
		} else {
			// From the third attempt, 30 per attempt is subtracted from a base of 250, and the
			// result is scaled by 0.7 plus 0.015 per second left. With pokusaj 1 and 10 seconds
			// left: 250 × 0.85 = 212.5, truncated to 212. With pokusaj 2 and 0 seconds: 250 × 0.7
			// = 175.
			moveBy = (int)((250-(pokusaj>1?30*pokusaj:0))*( 0.7f+ timerTextInt * 0.015000001f));
		}
		// Fast multiplies by 1.5 before any slow is applied, e.g. 212 becomes 318. dodatniTekst
		// picks the matching sound object below.
		if (speeed) {
			dodatniTekst = "Fast";
			moveBy = (int)(moveBy * 1.5f);
		}
		/// SLOW 
		if (ply2Slow) {
			// Only the first set flag among ply2Slow, ply3Slow and ply4Slow halves the move with
			// integer division (212 becomes 106). All three are cleared afterwards, so several
			// slows in one round still halve only once.
			dodatniTekst = "Slow";
			moveBy = moveBy / 2;
			ply2Slow = false;
			// The slow icon does not replace a stop icon that is still playing; the slow marker on
			// the player is shown either way.
			if (!(player1Icon.GetComponent<Renderer> ().material.name == "stop ikona (Instance)" && player1Icon.isPlaying)) {
				player1Icon.GetComponent<Renderer> ().material = IkonaSlow;
				player1Icon.GetComponent<Renderer> ().enabled = true;
				player1Icon.Play ();
			}
			player1Maker.transform.FindChild ("slow").GetComponent<Renderer> ().enabled = true;
			reverseSlow1 = true;
		} else
		if (ply3Slow) {
			dodatniTekst = "Slow";
			moveBy = moveBy / 2;
			ply3Slow = false;
			if (!(player1Icon.GetComponent<Renderer> ().material.name == "stop ikona (Instance)" && player1Icon.isPlaying)) {
				player1Icon.GetComponent<Renderer> ().material = IkonaSlow;
				player1Icon.GetComponent<Renderer> ().enabled = true;
				player1Icon.Play ();
			} 
			reverseSlow1 = true;
			player1Maker.transform.FindChild ("slow").GetComponent<Renderer> ().enabled = true;
		} else
		if (ply4Slow) {
			dodatniTekst = "Slow";
			moveBy = moveBy / 2;
			ply4Slow = false;
			Debug.Log (player1Icon.GetComponent<Renderer> ().material.name + "%%%%" + player1Icon.isPlaying);
			if (!(player1Icon.GetComponent<Renderer> ().material.name == "stop ikona (Instance)" && player1Icon.isPlaying)) {
				player1Icon.GetComponent<Renderer> ().material = IkonaSlow;
				player1Icon.GetComponent<Renderer> ().enabled = true;
				player1Icon.Play ();
			} 
			reverseSlow1 = true;
			player1Maker.transform.FindChild ("slow").GetComponent<Renderer> ().enabled = true;
		}
		ply4Slow = ply3Slow = ply2Slow = false;
		// The distance counter grows by ten times the move until it reaches 1,000,000, after which
		// this block is skipped.
		if (MenuScript.achievments [10] < 1000000) {
			MenuScript.achievments [10] += moveBy * 10;
			// The full achievements array is written only at the moment of crossing. The loop adds
			// every value but the last with a trailing "|" and then adds the last, so {3,0,5}
			// becomes "3|0|5".
			if (MenuScript.achievments [10] >= 1000000) {
				string snimi = string.Empty;
				int i =0;
				for ( i = 0;i < MenuScript.achievments.Length-1;i++)
				{
			
					snimi = snimi + MenuScript.achievments[i].ToString()+"|";	
				}
				snimi+=MenuScript.achievments[i].ToString();
				PlayerPrefs.SetString("achievements",snimi);
				PlayerPrefs.Save();
			}

		}

		if (MenuScript.soundOn)
		{
			// The sound object is found by name: the vehicle's current state followed by
			// "Regular", "Fast" or "Slow".
			GameObject.Find(player1.transform.GetChild(0).GetComponent<AuticScript>().GetCurrentState()+dodatniTekst).GetComponent<Animation>().Play("SoundAnimInV");
			GameObject.Find(player1.transform.GetChild(0).GetComponent<AuticScript>().GetCurrentState()+dodatniTekst).GetComponent<AudioSource>().Play();
		}
		cameraScriptRef.FollowPlayerYes ();
		// 2748 is the length of the main path in the same units as moveBy. At normalizedTime 0.95
		// with a move of 212, 2610.6 + 212 exceeds it, so the camera turns to the finish and the
		// music changes.
		if(whatAnimation=="Animacija Putanje"&&player1.GetComponent<Animation>()[whatAnimation].normalizedTime*2748f+moveBy>2748f)
		{
			cameraScriptRef.LookAtEnd();
			AuticScript.whatmusic="SAmerikaTheme2";
		}
		// The callback given to Play clears the local wait flag, and the loop further down blocks
		// on that flag before the round continues.
		StartCoroutine (player1.GetComponent<Animation> ().Play (whatAnimation, moveBy, totalFrames, true,speeed,(bool what)=>{wait=false;},1));
			
		ply1Add = moveBy;
		// The move sound is started after a random 0–0.3 s delay, and only while the end particles
		// are not playing.
		if (!GameObject.Find ("partikli kraj").GetComponent<ParticleSystem> ().isPlaying) {
			Invoke ("PlayMove1", UnityEngine.Random.Range (0f, 0.3f));
		}
		shareQuestion = false;
		// The share prompt appears at most once per postOnce, only for a first-attempt answer at
		// difficulty above 2.5, and only for "_city" or "_language" questions.
		if (!postOnce && pokusaj == 1 && tezina > 2.5f) {
			if (pitanje[0] == "_city" || pitanje[0] == "_language") {
				// share question
				postOnce = true;
				shareQuestion = true;
				GameObject.Find ("shareQuestion").GetComponent<Animation>()["rateApp"].normalizedTime = 0;
				GameObject.Find ("shareQuestion").GetComponent<Animation>()["rateApp"].speed = 1;
				GameObject.Find ("shareQuestion").GetComponent<Animation>().Play ("rateApp");
			}
		}
		// pokusaj is reset here, after every use of it above, so the next question starts counting
		// attempts from zero.
		pokusaj = 0;

		// Blocks until other code clears shareQuestion, then until the path animation reports
		// through the callback.
		while (shareQuestion) {
			yield return null;
		}
		while (wait) {
			yield return null;
		}
		// Each finished move lowers the shared counter; the loop below waits for it to reach zero,
		// and it is set back to 4 once all have arrived.
		waitForOthers--;
		if (GameObject.Find ("Karakter telo").GetComponent<Animation> ().IsPlaying ("Bacio turbo")) {
			GameObject.Find ("Karakter telo").GetComponent<Animation> ().Stop ();
			GameObject.Find ("Karakter telo").GetComponent<Animation> ().Stop ();
		}

		// The pause button returns only if the player actually moved.
		if (moveBy != 0) {
			dugmePauza.transform.parent.GetComponent<Animation> ().enabled = true;
			dugmePauza.transform.parent.GetComponent<Animation> ().Play ("dugmePauza");
			dugmePauza.transform.GetComponent<Collider> ().enabled = true;
		}
		cameraScriptRef.FollowPlayerNo ();
		GameObject.Find(player1.transform.GetChild(0).GetComponent<AuticScript>().GetCurrentState()+dodatniTekst).GetComponent<Animation>().Play("SoundAnimOutV");
		yield return new WaitForSeconds (0.4f);
		if (!kraj) {
			// Every vehicle sound variant is stopped, since the one playing depends on the vehicle
			// state and modifier; this is skipped once the game has ended.
			VozRegular.GetComponent<AudioSource> ().Stop ();
			VozBrzi.GetComponent<AudioSource> ().Stop ();
			VozSpori.GetComponent<AudioSource> ().Stop ();
			AutoRegular.GetComponent<AudioSource> ().Stop ();
			AutoBrzi.GetComponent<AudioSource> ().Stop ();
			AutoSpori.GetComponent<AudioSource> ().Stop ();
			AvionRegular.GetComponent<AudioSource> ().Stop ();
			AvionBrzi.GetComponent<AudioSource> ().Stop ();
			AvionSpori.GetComponent<AudioSource> ().Stop ();
			BrodRegular.GetComponent<AudioSource> ().Stop ();
			BrodBrzi.GetComponent<AudioSource> ().Stop ();
			BrodSpori.GetComponent<AudioSource> ().Stop ();
		}
		if (speeed) {
		    	
			player1Icon.Stop ();
			player1Icon.GetComponent<Renderer> ().enabled = false;
			player1Maker.transform.FindChild ("speed").GetComponent<Renderer> ().enabled = false;
		}

		// On the round where the shop should appear, both curtains are posed halfway with speed 0
		// so they hold still, the in-app panel slides in and all three coin labels show the
		// current coins.
		if (questionsInAGame == appearAt) {
			GameObject.Find ("Prodavac telo").GetComponent<Animation> ().Play ("Prodavac idle");
			GameObject.Find ("saloni kolica2").GetComponent<Animation> () ["zavesa spusta"].normalizedTime = 0.5f;
			GameObject.Find ("saloni kolica2").GetComponent<Animation> () ["zavesa spusta"].speed = 0;
			GameObject.Find ("saloni kolica2").GetComponent<Animation> ().Play ("zavesa spusta");
			GameObject.Find ("saloni kolica3").GetComponent<Animation> () ["zavesa spusta"].normalizedTime = 0.5f;
			GameObject.Find ("saloni kolica3").GetComponent<Animation> () ["zavesa spusta"].speed = 0;
			GameObject.Find ("saloni kolica3").GetComponent<Animation> ().Play ("zavesa spusta");
			GameObject.Find ("Inapp kolca").GetComponent<Animation> () ["Inapp Dolazi"].normalizedTime = 0;
			GameObject.Find ("Inapp kolca").GetComponent<Animation> () ["Inapp Dolazi"].speed = 1;
			GameObject.Find ("Inapp kolca").GetComponent<Animation> ().Play ("Inapp Dolazi");
			coinsText3.text = coinsText.text=coinsText4.text=PlayerInfo.coins.ToString ();
			InAppOut = true;

		}
		speeed = false;
		if (!GameObject.Find ("partikli kraj").GetComponent<ParticleSystem> ().isPlaying) {
			// The vehicle returns to its idle clip, named after its state plus " idle", unless the
			// end particles are playing.
			player1.transform.GetChild (0).GetChild (0).GetChild (0).GetComponent<Animation> ().Play (player1.transform.GetChild (0).GetComponent<AuticScript> ().GetCurrentState () + " idle");
		}
		// Unused assets are released on every fourth call: the counter goes 1, 2, 3, 4, unloads
		// and resets to 0.
		counterUnload++;
		if (counterUnload > 3) {
			Resources.UnloadUnusedAssets ();		
			counterUnload = 0;
		}
		while (waitForOthers > 0) {
			yield return null;
		}
		// A stop icon still playing at this point is ended, and the loading animation runs
		// backwards from its end to close.
		if (player1Icon.isPlaying && player1Icon.GetComponent<Renderer> ().material.name == "stop ikona (Instance)") {
			player1Icon.Stop ();
			GameObject.Find ("Loading").GetComponent<Animation> ().Stop ();
			GameObject.Find ("Loading").GetComponent<Animation> () ["Loading start 1"].normalizedTime = 1;
			GameObject.Find ("Loading").GetComponent<Animation> () ["Loading start 1"].speed = -1;
			GameObject.Find ("Loading").GetComponent<Animation> ().Play ("Loading start 1");




		}
		yield return new WaitForSeconds (1.4f);
		// waitForSort is raised before SortPlayers starts. The sound fade-out and audio stop then
		// repeat for whatever started meanwhile.
		waitForSort = true;
		StartCoroutine ("SortPlayers");
		GameObject.Find(player1.transform.GetChild(0).GetComponent<AuticScript>().GetCurrentState()+dodatniTekst).GetComponent<Animation>().Play("SoundAnimOutV");
		yield return new WaitForSeconds (0.4f);
		if (!kraj) {
			VozRegular.GetComponent<AudioSource> ().Stop ();
			VozBrzi.GetComponent<AudioSource> ().Stop ();
			VozSpori.GetComponent<AudioSource> ().Stop ();
			AutoRegular.GetComponent<AudioSource> ().Stop ();
			AutoBrzi.GetComponent<AudioSource> ().Stop ();
			AutoSpori.GetComponent<AudioSource> ().Stop ();
			AvionRegular.GetComponent<AudioSource> ().Stop ();
			AvionBrzi.GetComponent<AudioSource> ().Stop ();
			AvionSpori.GetComponent<AudioSource> ().Stop ();
			BrodRegular.GetComponent<AudioSource> ().Stop ();
			BrodBrzi.GetComponent<AudioSource> ().Stop ();
			BrodSpori.GetComponent<AudioSource> ().Stop ();
		}
		waitForOthers = 4;


	
			// The slow and stop markers on all four players are hidden before the next round;
			// player1's icon is handled by the reverse flags further down.
			player4Maker.transform.FindChild ("slow").GetComponent<Renderer> ().enabled = false;
			player4Maker.transform.FindChild ("stop").GetComponent<Renderer> ().enabled = false;
			player3Maker.transform.FindChild ("slow").GetComponent<Renderer> ().enabled = false;
			player2Maker.transform.FindChild ("stop").GetComponent<Renderer> ().enabled = false;
			player1Maker.transform.FindChild ("stop").GetComponent<Renderer> ().enabled = false;
			player1Maker.transform.FindChild ("slow").GetComponent<Renderer> ().enabled = false;
			player2Maker.transform.FindChild ("slow").GetComponent<Renderer> ().enabled = false;
			player3Maker.transform.FindChild ("stop").GetComponent<Renderer> ().enabled = false;
		// During the tutorial's first question the power arrow and the first tutorial text are
		// shown, and clickOnPower is set.
		if (playTutorial && questionsInAGame < 2) {
			clickOnPower = true;
			GameObject.Find ("Tutorial strelica").GetComponent<Renderer> ().enabled = true;
			GameObject.Find ("Tutorial strelica2").GetComponent<Renderer> ().enabled = false;
			GameObject.Find ("Tutorial strelica3").GetComponent<Renderer> ().enabled = false;
			GameObject.Find ("Tutorial strelica4").GetComponent<Renderer> ().enabled = false;
			GameObject.Find ("Tutorial text").transform.parent.localPosition = new Vector3 (0, 0, 6.92f);
			GameObject.Find ("tutorialplayTekst").GetComponent<TextMesh> ().text = tutorijali [0];
			GameObject.Find ("Tutorial text").GetComponent<Animation> () ["Tutorial pojavljuje"].speed = 1;
			GameObject.Find ("Tutorial text").GetComponent<Animation> () ["Tutorial pojavljuje"].normalizedTime = 0;
			GameObject.Find ("Tutorial text").GetComponent<Animation> ().Play ("Tutorial pojavljuje");
		}
		// The continue button is offered only when no opponent has a stop pending.
		if (!ply2stop && !ply3stop && !ply4stop) {
			waitForContinue = true;
			ContinueButton.GetComponent<Animation> () ["VelikoPlayDugme"].normalizedTime = 0f;
			ContinueButton.GetComponent<Animation> () ["VelikoPlayDugme"].speed = 1;
			ContinueButton.GetComponent<Animation> ().Play ("VelikoPlayDugme");
			playContinue=true;
			// && binds tighter than ||, so this runs outside the tutorial, or inside it from the
			// second question on. At exactly question 2 the second tutorial text and its arrows
			// are shown.
			if (playTutorial && questionsInAGame > 1 || !playTutorial) {
				if (playTutorial && questionsInAGame == 2) {
					GameObject.Find ("Tutorial strelica").GetComponent<Renderer> ().enabled = false;
					GameObject.Find ("Tutorial strelica2").GetComponent<Renderer> ().enabled = true;
					GameObject.Find ("Tutorial strelica3").GetComponent<Renderer> ().enabled = true;
					GameObject.Find ("Tutorial strelica4").GetComponent<Renderer> ().enabled = false;
					GameObject.Find ("Tutorial text").transform.parent.localPosition = new Vector3 (0, 0, 6.92f);
					GameObject.Find ("tutorialplayTekst").GetComponent<TextMesh> ().text = tutorijali [2];
					GameObject.Find ("Tutorial text").GetComponent<Animation> () ["Tutorial pojavljuje"].speed = 1;
					GameObject.Find ("Tutorial text").GetComponent<Animation> () ["Tutorial pojavljuje"].normalizedTime = 0;
					GameObject.Find ("Tutorial text").GetComponent<Animation> ().Play ("Tutorial pojavljuje");
					clickOnPower = true;
				}
				dugmePauza.transform.parent.GetComponent<Animation> ().enabled = true;
				dugmePauza.transform.parent.GetComponent<Animation> ().Play ("dugmePauza");
				dugmePauza.transform.GetComponent<Collider> ().enabled = true;
				GamePlayTorba.transform.FindChild ("Dugme stop").GetComponent<Renderer> ().material = powerOn;
				GamePlayTorba.transform.FindChild ("Dugme Slow").GetComponent<Renderer> ().material = powerOn;
				GamePlayTorba.transform.FindChild ("Dugme stop").FindChild ("Bljesak kruzni").GetComponent<ParticleSystem> ().Play ();
				GamePlayTorba.transform.FindChild ("Dugme Slow").FindChild ("Bljesak kruzni").GetComponent<ParticleSystem> ().Play ();
				GamePlayTorba.GetComponent<Animation> ().enabled = true;
				GamePlayTorba.GetComponent<Animation> ().Play ("gamePlayTorbaCrveno");
			}
			// Waits until continue is pressed (waitForContinue cleared elsewhere) or until an
			// opponent's stop flag is set.
			while (waitForContinue && (!ply2stop && !ply3stop && !ply4stop)) {
				yield return null;
			}
			// When an opponent stops this player, the continue button plays backwards at double
			// speed and loses its collider. Any open share prompt is closed, and the power buttons
			// are hidden if energy remains.
			if (ply2stop || ply3stop || ply4stop) {
				Debug.Log (2);
				ContinueButton.GetComponent<Animation> () ["VelikoPlayDugme"].normalizedTime = 1;
				ContinueButton.GetComponent<Animation> () ["VelikoPlayDugme"].speed=-2;
				waitForContinue = false;
				ContinueButton.GetComponent<Animation> ().Play ("VelikoPlayDugme");
				ContinueButton.GetComponent<Collider> ().enabled=false;
				if (shareQuestion) {
					shareQuestion = false;
					GameObject.Find ("shareQuestion").GetComponent<Animation>()["rateApp"].normalizedTime = 1;
					GameObject.Find ("shareQuestion").GetComponent<Animation>()["rateApp"].speed = -1;
					GameObject.Find ("shareQuestion").GetComponent<Animation>().Play ("rateApp");
				}
				player4.transform.GetChild (0).GetChild (0).GetChild (0).FindChild("Pozicija").GetComponent<ParticleSystem> ().Stop ();
				player3.transform.GetChild (0).GetChild (0).GetChild (0).FindChild("Pozicija").GetComponent<ParticleSystem> ().Stop ();
				player2.transform.GetChild (0).GetChild (0).GetChild (0).FindChild("Pozicija").GetComponent<ParticleSystem> ().Stop ();
				dugmePauza.transform.GetComponent<Collider> ().enabled = false;
				if (PlayerInfo.energy > 0) {
					GamePlayTorba.transform.FindChild ("Dugme Slow").GetComponent<Renderer> ().enabled = false;
					GamePlayTorba.transform.FindChild ("Dugme Slow").GetChild (0).GetComponent<Renderer> ().enabled = false;
					GamePlayTorba.transform.FindChild ("Dugme Slow").GetChild (1).GetComponent<Renderer> ().enabled = false;
					GamePlayTorba.transform.FindChild ("Dugme stop").GetComponent<Renderer> ().enabled = false;
					GamePlayTorba.transform.FindChild ("Dugme stop").GetChild (0).GetComponent<Renderer> ().enabled = false;
					GamePlayTorba.transform.FindChild ("Dugme stop").GetChild (1).GetComponent<Renderer> ().enabled = false;
				}
				// setPitanje is stopped before it is started so that only one question coroutine
				// runs after the forced skip.
				StopCoroutine ("setPitanje");
				StartCoroutine ("setPitanje");
				playAll = true;
				waitForContinue=false;

			}
		}


		// Each pending stop or slow display, for any of the four players, is cleared once here:
		// its flag is reset, its icon stopped and hidden, and its marker turned off.
		if (reverseStop1) {
			reverseStop1 = false;
			player1Icon.Stop ();
			player1Icon.GetComponent<Renderer> ().enabled = false;
			player1Maker.transform.FindChild ("stop").GetComponent<Renderer> ().enabled = false;
		
		}
		if (reverseSlow1) {
			reverseSlow1 = false;
			player1Icon.Stop ();
			player1Icon.GetComponent<Renderer> ().enabled = false;
			player1Maker.transform.FindChild ("slow").GetComponent<Renderer> ().enabled = false;

		}
		if (reverseStop2) {
			reverseStop2 = false;
			player2Icon.Stop ();
			player2Icon.GetComponent<Renderer> ().enabled = false;
			player2Maker.transform.FindChild ("stop").GetComponent<Renderer> ().enabled = false;

		}
		if (reverseSlow2) {
			reverseSlow2 = false;
			player2Icon.Stop ();
			player2Icon.GetComponent<Renderer> ().enabled = false;
			player2Maker.transform.FindChild ("slow").GetComponent<Renderer> ().enabled = false;
		}
		if (reverseStop3) {
			reverseStop3 = false;
			player3Icon.Stop ();
			player3Icon.GetComponent<Renderer> ().enabled = false;
			player3Maker.transform.FindChild ("stop").GetComponent<Renderer> ().enabled = false;
		}
		if (reverseSlow3) {
			player3Icon.Stop ();
			player3Icon.GetComponent<Renderer> ().enabled = false;
			reverseSlow3 = false;
			player3Maker.transform.FindChild ("slow").GetComponent<Renderer> ().enabled = false;
		}
		if (reverseStop4) {
			reverseStop4 = false;
			player4Icon.Stop ();
			player4Icon.GetComponent<Renderer> ().enabled = false;
			player4Maker.transform.FindChild ("stop").GetComponent<Renderer> ().enabled = false;

		}
		if (reverseSlow4) {
			reverseSlow4 = false;
			player4Icon.Stop ();
			player4Icon.GetComponent<Renderer> ().enabled = false;
			player4Maker.transform.FindChild ("slow").GetComponent<Renderer> ().enabled = false;

		}

		// Restores the defaults for the next round. The end trigger is enabled only when the
		// player moved.
		dontHide = false;
		playAll = true;
		if (moveBy != 0) {
			GameObject.Find ("Kraj").GetComponent<Collider> ().enabled = true;
		}
		
	}
	/// <summary>
	/// Started by name from MovePitanje. It delays 0.7 s unless VremeIzmedju is still 0, so the
	/// first call stamps the time at once. Each later call stamps it 0.7 s after it starts.
	/// </summary>
	IEnumerator EndTrail()
	{
		if (VremeIzmedju != 0)
			yield return new WaitForSeconds (0.7f);
		VremeIzmedju = Time.time;
		
		
	}

}
