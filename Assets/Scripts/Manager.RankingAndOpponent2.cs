/*
 * Runs the between-question race step for the opponent at index 1 and then re-ranks all four
 * racers. WaitForPlayer2 picks a move distance from difficulty, level and current standings and
 * plays it on player2's path animation. It then waits on the shared waitForOthers and
 * waitForContinue flags before possibly firing slow or stop effects on other racers. SortPlayers
 * compares positions from GetCurrentPoints and animates each rank swap through SwapPosition, one
 * at a time, using SwapWait as the handshake. When sorting ends it adds each plyNAdd into plyNPos
 * and clears waitForSort.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class Manager : MonoBehaviour {

	/// <summary>
	/// Bubble-sorts order so that index 0 holds the racer with the most points. Each swap's marker
	/// animation finishes before the next comparison, because SwapPosition clears SwapWait only
	/// after the lower marker stops playing.
	/// </summary>
	IEnumerator SortPlayers()
	{
		string c = "";
		int[] neworder = new int[4];
		// neworder then refers to the same array as order, so the swaps below reorder order
		// itself.
		neworder = order;
		for (int i = 0; i < 3; i++) {
			// j walks from slot 3 down to i+1, so a high scorer can climb several slots in one
			// pass; three outer passes settle four racers.
			for(int j = 3; j > i;j--)
			{
				if (GetCurrentPoints(neworder[j]) > GetCurrentPoints(neworder[j-1])) {
					// a is the racer moving up into slot j-1 and b the one moving down into slot
					// j; c is passed as j so the marker clips can be picked by slot.
					StartCoroutine(SwapPosition(neworder[j], neworder[j-1], j));
					int h = neworder[j];
					neworder[j] = neworder[j-1];
					neworder[j-1] = h;
					// Set after StartCoroutine has already run SwapPosition to its first yield.
					// The loop below then spins until SwapPosition resets the flag.
					SwapWait = true;
					while(SwapWait)
						yield return null;
				}
			}
		}
		c = "";
		// The per-turn move amounts chosen in the wait coroutines (ply2Add for this racer) are
		// folded into the running totals only once ranking is done.
		ply1Pos += ply1Add;
		ply2Pos += ply2Add;
		ply3Pos += ply3Add;
		ply4Pos += ply4Add;

		order = neworder;
		yield return null;
		// The one-frame yield above lets order settle before callers polling waitForSort resume.
		waitForSort = false;
	}

	/// <summary>
	/// Maps a racer index (0 to 3) to one distance scale so racers on different clips can be
	/// compared. The main path spans 0 to 2748. Each Precica clip maps onto its own offset range,
	/// for example Precica2 at normalizedTime 0.5 gives 0.5*105+720 = 772.5. Any other index
	/// returns -1.
	/// </summary>
	float GetCurrentPoints(int which)
	{
		switch (which) {
		case 0:
			if (whatAnimation == "Precica1") {
				return player1.GetComponent<Animation>()["Precica1"].normalizedTime * 20 + 261;
			}
			if (whatAnimation == "Precica2"){
				return player1.GetComponent<Animation>()["Precica2"].normalizedTime * 105 + 720;
			}
			if (whatAnimation == "Precica3"){
				return player1.GetComponent<Animation>()["Precica3"].normalizedTime * 75 + 1111;
			}
			if (whatAnimation == "Precica4"){
				return player1.GetComponent<Animation>()["Precica4"].normalizedTime * 60 + 2000;
			}
			// Anything not named Precica1 to Precica4 is read from the main path clip, for example
			// normalizedTime 0.5 gives 1374.
			return player1.GetComponent<Animation>()["Animacija Putanje"].normalizedTime * 2748;
		case 1:
			if (whatAnimation2 == "Precica1") {
				return player2.GetComponent<Animation>()["Precica1"].normalizedTime * 20 + 261;
			}
			if (whatAnimation2 == "Precica2"){
				return player2.GetComponent<Animation>()["Precica2"].normalizedTime * 105 + 720;
			}
			if (whatAnimation2 == "Precica3"){
				return player2.GetComponent<Animation>()["Precica3"].normalizedTime * 75 + 1111;
			}
			if (whatAnimation2 == "Precica4"){
				return player2.GetComponent<Animation>()["Precica4"].normalizedTime * 60 + 2000;
			}
			return player2.GetComponent<Animation>()["Animacija Putanje"].normalizedTime * 2748;
		case 2:
			if (whatAnimation3 == "Precica1") {
				return player3.GetComponent<Animation>()["Precica1"].normalizedTime * 20 + 261;
			}
			if (whatAnimation3 == "Precica2"){
				return player3.GetComponent<Animation>()["Precica2"].normalizedTime * 105 + 720;
			}
			if (whatAnimation3 == "Precica3"){
				return player3.GetComponent<Animation>()["Precica3"].normalizedTime * 75 + 1111;
			}
			if (whatAnimation3 == "Precica4"){
				return player3.GetComponent<Animation>()["Precica4"].normalizedTime * 60 + 2000;
			}
			return player3.GetComponent<Animation>()["Animacija Putanje"].normalizedTime * 2748;
		case 3:
			if (whatAnimation4 == "Precica1") {
				return player4.GetComponent<Animation>()["Precica1"].normalizedTime * 20 + 261;
			}
			if (whatAnimation4 == "Precica2"){
				return player4.GetComponent<Animation>()["Precica2"].normalizedTime * 105 + 720;
			}
			if (whatAnimation4 == "Precica3"){
				return player4.GetComponent<Animation>()["Precica3"].normalizedTime * 75 + 1111;
			}
			if (whatAnimation4 == "Precica4"){
				return player4.GetComponent<Animation>()["Precica4"].normalizedTime * 60 + 2000;
			}
			return player4.GetComponent<Animation>()["Animacija Putanje"].normalizedTime * 2748;
		default:
			return -1f;
		}
	}

	/// <summary>
	/// Plays the marker swap for two racers. Clip names are built from slot c, so with c = 2, racer
	/// a plays "3 ide gore" and racer b plays "2 ide dole".
	/// </summary>
	IEnumerator SwapPosition(int a, int b, int c)
	{
		switch (a) {
		case 0:
			player1Maker.GetComponent<Animation>().Play((c + 1) + " ide gore");
			break;
		case 1:
			player2Maker.GetComponent<Animation>().Play((c+ 1) + " ide gore");
			break;
		case 2:
			player3Maker.GetComponent<Animation>().Play((c+ 1) + " ide gore");
			break;
		case 3:
			player4Maker.GetComponent<Animation>().Play((c+ 1) + " ide gore");
			break;
		}
		
		// Only b's marker is waited on. If b is outside 0 to 3, no clip plays and SwapWait clears
		// after one frame.
		switch (b) {
		case 0:
			
			player1Maker.GetComponent<Animation>().Play((c) + " ide dole");
			while (player1Maker.GetComponent<Animation>().isPlaying) {
				yield return null;
			}
			break;
		case 1:
			player2Maker.GetComponent<Animation>().Play(c + " ide dole");
			while (player2Maker.GetComponent<Animation>().isPlaying) {
				yield return null;
			}
			break;
		case 2:
			player3Maker.GetComponent<Animation>().Play(c + " ide dole");
			while (player3Maker.GetComponent<Animation>().isPlaying) {
				yield return null;
			}
			break;
		case 3:
			player4Maker.GetComponent<Animation>().Play(c + " ide dole");
			while (player4Maker.GetComponent<Animation>().isPlaying) {
				yield return null;
			}
			break;
		}
		yield return null;
		SwapWait = false;
	}

	/// <summary>
	/// Drives one turn for the opponent at index 1. It decides whether this racer is stopped,
	/// slowed or sped up, animates its move, then waits for the other racers and the continue
	/// signal. Afterwards it may hand out slow or stop effects based on standings.
	/// </summary>
	IEnumerator WaitForPlayer2()
	{
		bool speedLocal = false;

		bool slowDown = false;
		// A pending slow applies to this move unless skipSlow2 is set together with slowee2, which
		// happens when this racer cast the slow itself. That pair is consumed here so it only
		// exempts one move.
		if (slowee) {
			slowDown = true;
		}
		if (slowee2 && skipSlow2) {
			slowDown = skipSlow2 = false;
		}
		bool stopped = false;


		// Stopped when this racer leads, or sits second behind index 0, while stopee is set; the
		// move is then skipped entirely.
		if (order [0] == 1 && stopee || order [0] == 0 && order [1] == 1 && stopee) {
			stopped = true;
			reverseStop2 = true;
		}
		while (playAll) {
			yield return null;
		}
		// Every difficulty branch draws the same range: Random.Range(0, 2 + bonus), where bonus is
		// 1 at level 5, 2 at level 10 and 0 otherwise. For example, level 10 yields 0 to 3, which
		// caps speedNumber2.
		int helpneki = 0;
		if(raceDifficulty <20)
			helpneki = Random.Range(0,2+ (PlayerInfo.level==5?1:PlayerInfo.level==10?2:0));
		if (raceDifficulty >= 20 && raceDifficulty < 40) {
			helpneki = Random.Range(0,2+ (PlayerInfo.level==5?1:PlayerInfo.level==10?2:0));
		} else {
			helpneki = Random.Range(0,2+ (PlayerInfo.level==5?1:PlayerInfo.level==10?2:0));
		}
		if (!stopped) {
			// Speed chance is (1+bonus) in 10, so 10%, 20% or 30%. It is only allowed after three
			// questions and while speedNumber2 is below the cap drawn above.
			if (Random.Range(0, 10) < 1+ (PlayerInfo.level==5?1:PlayerInfo.level==10?2:0) && speedNumber2 < helpneki && questionsInAGame > 3) {
				speedNumber2++;
				speed2 = true;
				player2Icon.GetComponent<Renderer>().material = IkonaSpeed;
				player2Icon.GetComponent<Renderer>().enabled = true;
				player2Icon.Play();
				player2Maker.transform.FindChild("speed").GetComponent<Renderer>().enabled = true;
				// Shows only the child named speed on the mock object; every other child's
				// renderer is turned off.
				for (int i = 0; i < player2Mock.childCount; i++) {
					if (player2Mock.GetChild(i).name == "speed")
						player2Mock.GetChild(i).GetComponent<Renderer>().enabled = true;
					else
						player2Mock.GetChild(i).GetComponent<Renderer>().enabled = false;
				}
				player2Mock.GetComponent<Animation>().Play();
			}
		}

		bool wait = true;
		if (stopped) {
			wait = false;
			stopee = false;
		} else {
			// PlayMove2 is only scheduled, with a random 0 to 0.3 s delay, while the end particles
			// are not playing.
			if(!GameObject.Find("partikli kraj").GetComponent<ParticleSystem>().isPlaying)
			{
				Invoke ("PlayMove2", Random.Range (0f, 0.3f));
			}
			int vred;
			// In 20% of turns the move is a flat 250, and that value skips the first-game
			// reduction below.
			if(Random.Range(0,100) < 20)
			{
				vred = 250;
			}else
			{
				if (raceDifficulty <20) {
					if (Random.Range (0, 10) < 6) {
						vred = Random.Range (200, 250);
					} else {
						vred = Random.Range (130, 170);
					}

					// On easy difficulty, a draw of 200 becomes 100 when this racer is more than
					// 500 points ahead of index 0.
					if (GetCurrentPoints (0) + 500f < GetCurrentPoints (1)) {
						vred /= 2;
					}
				} 
				else if (raceDifficulty >= 20 && raceDifficulty < 40) {
					if (GetCurrentPoints (0) > GetCurrentPoints (1)) {
						// Example: moveBy 150 with a roll of -50 gives 100, which is clamped up to
						// 180. If pokusaj is 4, it becomes clamp(230, 160, 250) = 230.
						vred = Mathf.Clamp (moveBy + Random.Range (-50, 80), 180, 250);
						if (pokusaj == 4) {
							vred = Mathf.Clamp (vred+50, 160, 250);
						}
					} else {
						vred = Mathf.Clamp (moveBy + Random.Range (-60, 60), 170, 250);
					}
				} else 
				{
					if (GetCurrentPoints (0) > GetCurrentPoints (1)) {
						vred = Mathf.Clamp (moveBy + Random.Range (-40, 140), 160, 250);
						if (pokusaj == 4) {
							vred = Mathf.Clamp (vred+50, 180, 250);
						}
					} else {
						vred = Mathf.Clamp (moveBy + Random.Range (-90, 100), 170, 250);
					}
				}

				if(!PlayerPrefs.HasKey("FirstGame"))
				{
					// Without the FirstGame key, moves shrink by 15%, truncated: 230 * 0.85 =
					// 195.5 becomes 195.
					vred = (int)(vred * 0.85f);
				}
			}
			// Slow halves and speed multiplies by 1.5, in that order. For example, 200 becomes
			// 100, then 150.
			if (slowDown) {
				vred /= 2;
				reverseSlow2 = true;
			}
			if (speed2) {
				vred = (int)(vred * 1.5f);
			}
			// Recorded so SortPlayers can add it to ply2Pos after the ranking pass.
			ply2Add = vred;
			if (whatAnimation2 == "Animacija Putanje") {
				// Switches the camera and music when this move would carry the racer past the 2748
				// end of the main path.
				if (player2.GetComponent<Animation>()[whatAnimation2].normalizedTime * 2748 + vred > 2748) {
					cameraScriptRef.LookAtEnd();
					AuticScript.whatmusic = "SAmerikaTheme2";
				}
			}
			// The completion callback clears wait, and the loop below holds this coroutine until
			// the move animation reports done.
			StartCoroutine(player2.GetComponent<Animation>().Play(whatAnimation2,vred,totalFrames2, true, speedLocal, (bool what) =>
			                                                                                                                    {
				
				wait = false;
				return;
			}, 2));
			while (wait)
				yield return null;
		}
		// Slow and stop flags are cleared only after this racer's move. A slow set below therefore
		// survives to the next turn, where the skipSlow2 check exempts this racer.
		slowee2 = false;
		sloweeBot = false;
		slowee = stopee = false;
		if(!GameObject.Find("partikli kraj").GetComponent<ParticleSystem>().isPlaying)
		{
			player2.transform.GetChild (0).GetChild (0).GetChild (0).GetComponent<Animation> ().Play (player2.transform.GetChild (0).GetComponent<AuticScript> ().GetCurrentState () + " idle");
		}
		// Each racer's coroutine decrements the shared counter, and all of them wait here until it
		// reaches zero before continuing.
		waitForOthers--;
		while(waitForOthers >0)
			yield return null;
		while (!waitForContinue)
			yield return null;
		yield return new WaitForSeconds (0.5f);
		if (speed2) {
			speed2 = false;
			player2Icon.Stop();
			player2Icon.GetComponent<Renderer>().enabled = false;
			player2Maker.transform.FindChild("speed").GetComponent<Renderer>().enabled = false;
		}
		if (whatAnimation == "Animacija Putanje" && whatAnimation2 == "Animacija Putanje") {
			// Slow fires when both racers are on the main path, slowPl2 is still available, index
			// 0 is more than 300 points ahead, and a 7-in-10 roll passes (values 3 to 9). It is
			// single-use because slowPl2 is cleared.
			if(slowPl2 && (int)(player1.GetComponent<Animation>()["Animacija Putanje"].normalizedTime * 2748) > (int)(player2.GetComponent<Animation>()["Animacija Putanje"].normalizedTime * 2748) + 300 && Random.Range(0,10) > 2)
			{
				slowee = true;
				skipSlow2 = true;
				sloweeBot = true;
				slowPl2= false;
				ply2Slow = true;
				for (int i = 0; i < player2Mock.childCount; i++) {
					if (player2Mock.GetChild(i).name == "slow")
						player2Mock.GetChild(i).GetComponent<Renderer>().enabled = true;
					else
						player2Mock.GetChild(i).GetComponent<Renderer>().enabled = false;
				}
				player2Mock.GetComponent<Animation>().Play();
				Debug.Log (player1Icon.GetComponent<Renderer> ().material.name + "%%%%" + player1Icon.isPlaying);
				// An icon is switched to slow unless it is currently playing with the stop
				// material, so a visible stop is not overwritten.
				if(player1Icon.GetComponent<Renderer>().material.name != "stop ikona (Instance)" ||!player1Icon.isPlaying)
				{
					player1Icon.GetComponent<Renderer>().material = IkonaSlow;
					player1Icon.GetComponent<Renderer>().enabled = true;
					player1Icon.Play();
				}
				player4Maker.transform.FindChild("slow").GetComponent<Renderer>().enabled = true;
				player3Maker.transform.FindChild("slow").GetComponent<Renderer>().enabled = true;
				player1Maker.transform.FindChild("slow").GetComponent<Renderer>().enabled = true;
				if(player3Icon.GetComponent<Renderer>().material.name != "stop ikona (Instance)" ||!player3Icon.isPlaying)
				{
					player3Icon.GetComponent<Renderer>().material = IkonaSlow;
					player3Icon.GetComponent<Renderer>().enabled = true;
					player3Icon.Play();
				}
				if(player4Icon.GetComponent<Renderer>().material.name != "stop ikona (Instance)" ||!player4Icon.isPlaying)
				{
					player4Icon.GetComponent<Renderer>().material = IkonaSlow;
					player4Icon.GetComponent<Renderer>().enabled = true;
					player4Icon.Play();
				}
				slowee2 = true;

				// The first slow or stop of the game swaps the tutorial arrows for text entry 4
				// and restarts its appear animation from the start.
				if(FirstSlow)
				{
					FirstSlow = false;
					stopTutorialSlow = true;
					GameObject.Find("Tutorial strelica").GetComponent<Renderer>().enabled = false;
					GameObject.Find ("Tutorial text").transform.parent.localPosition = new Vector3 (0, -1.7f,6.92f);
					GameObject.Find("Tutorial strelica2").GetComponent<Renderer>().enabled = false;
					GameObject.Find("Tutorial strelica3").GetComponent<Renderer>().enabled = false;
					GameObject.Find("Tutorial strelica4").GetComponent<Renderer>().enabled = false;
					GameObject.Find ("tutorialplayTekst").GetComponent<TextMesh> ().text = tutorijali [4];
					GameObject.Find ("Tutorial text").GetComponent<Animation> ().Stop ();
					GameObject.Find ("Tutorial text").GetComponent<Animation> () ["Tutorial pojavljuje"].speed = 1f;
					GameObject.Find ("Tutorial text").GetComponent<Animation> () ["Tutorial pojavljuje"].normalizedTime = 0f;
					GameObject.Find ("Tutorial text").GetComponent<Animation> ().Play ("Tutorial pojavljuje");
				}
			}
			
			
			// Stop against index 0 needs index 0 leading by more than 800 on the main path and a
			// 6-in-10 roll (values 4 to 9); stopPl2 is then spent.
			if(stopPl2 && order[0]==0 && (int)(player1.GetComponent<Animation>()["Animacija Putanje"].normalizedTime * 2748) > (int)(player2.GetComponent<Animation>()["Animacija Putanje"].normalizedTime * 2748) + 800 && Random.Range(0,10) > 3)
			{
				stopPl2= false;
				ply2stop = true;
				
				for (int i = 0; i < player2Mock.childCount; i++) {
					if (player2Mock.GetChild(i).name == "stop")
						player2Mock.GetChild(i).GetComponent<Renderer>().enabled = true;
					else
						player2Mock.GetChild(i).GetComponent<Renderer>().enabled = false;
				}
				player2Mock.GetComponent<Animation>().Play();
				
				player1Icon.GetComponent<Renderer>().material = IkonaStop;
				GameObject.Find ("Loading").GetComponent<Animation> ().Stop ();
				GameObject.Find ("Loading").GetComponent<Animation> () ["Loading start 1"].normalizedTime = 0f;
				GameObject.Find ("Loading").GetComponent<Animation> () ["Loading start 1"].speed = 1f;
				GameObject.Find ("Loading").GetComponent<Animation> ().Play ("Loading start 1");

				player1Icon.GetComponent<Renderer>().enabled = true;
				player1Icon.Play();

				GameObject.Find ("Loading").GetComponent<Animation> ().Stop ();
				GameObject.Find ("Loading").GetComponent<Animation> () ["Loading start 1"].normalizedTime = 0f;
				GameObject.Find ("Loading").GetComponent<Animation> () ["Loading start 1"].speed = 1f;
				GameObject.Find ("Loading").GetComponent<Animation> ().Play ("Loading start 1");

				if(FirstSlow)
				{
					FirstSlow = false;
					stopTutorialSlow = true;
					GameObject.Find("Tutorial strelica").GetComponent<Renderer>().enabled = false;
					GameObject.Find ("Tutorial text").transform.parent.localPosition = new Vector3 (0, -1.7f,6.92f);
					GameObject.Find("Tutorial strelica2").GetComponent<Renderer>().enabled = false;
					GameObject.Find("Tutorial strelica3").GetComponent<Renderer>().enabled = false;
					GameObject.Find("Tutorial strelica4").GetComponent<Renderer>().enabled = false;
					GameObject.Find ("tutorialplayTekst").GetComponent<TextMesh> ().text = tutorijali [4];
					GameObject.Find ("Tutorial text").GetComponent<Animation> ().Stop ();
					GameObject.Find ("Tutorial text").GetComponent<Animation> () ["Tutorial pojavljuje"].speed = 1f;
					GameObject.Find ("Tutorial text").GetComponent<Animation> () ["Tutorial pojavljuje"].normalizedTime = 0f;
					GameObject.Find ("Tutorial text").GetComponent<Animation> ().Play ("Tutorial pojavljuje");
				}
			}

		}
		// A separate 4% chance (rolls 96 to 99) after four questions puts the stop on whoever
		// leads, provided that is not this racer and stopPl2 is still available. A stop on index 0
		// sets ply2stop and spends stopPl2, while a stop on index 2 or 3 sets stopee.
		if (UnityEngine.Random.Range (0, 100) > 95 && questionsInAGame > 4 && order[0] != 1 && stopPl2) {
			for (int i = 0; i < player2Mock.childCount; i++) {
				if (player2Mock.GetChild(i).name == "stop")
					player2Mock.GetChild(i).GetComponent<Renderer>().enabled = true;
				else
					player2Mock.GetChild(i).GetComponent<Renderer>().enabled = false;
			}
			player2Mock.GetComponent<Animation>().Play();
			if (order [0] == 0) {
				stopPl2 = false;
				ply2stop = true;
				player1Icon.GetComponent<Renderer>().material = IkonaStop;
				GameObject.Find ("Loading").GetComponent<Animation> ().Stop ();
				GameObject.Find ("Loading").GetComponent<Animation> () ["Loading start 1"].normalizedTime = 0f;
				GameObject.Find ("Loading").GetComponent<Animation> () ["Loading start 1"].speed = 1f;
				GameObject.Find ("Loading").GetComponent<Animation> ().Play ("Loading start 1");
				player1Icon.GetComponent<Renderer>().enabled = true;
				player1Icon.Play();
				player1Maker.transform.FindChild("stop").GetComponent<Renderer>().enabled = true;
			}
			if (order [0] == 1) {
				player2Icon.GetComponent<Renderer>().material = IkonaStop;
				player2Icon.GetComponent<Renderer>().enabled = true;
				stopee = true;
				player2Icon.Play();
				player2Maker.transform.FindChild("stop").GetComponent<Renderer>().enabled = true;
			}
			if (order [0] == 2) {
				player3Icon.GetComponent<Renderer>().material = IkonaStop;
				player3Icon.GetComponent<Renderer>().enabled = true;
				player3Icon.Play();
				stopee = true;
				player3Maker.transform.FindChild("stop").GetComponent<Renderer>().enabled = true;
			}
			if (order [0] == 3) {
				player4Icon.GetComponent<Renderer>().material = IkonaStop;
				player4Icon.GetComponent<Renderer>().enabled = true;
				player4Icon.Play();
				stopee = true;
				player4Maker.transform.FindChild("stop").GetComponent<Renderer>().enabled = true;
			}
		}
		if (whatAnimation3 == "Animacija Putanje" && whatAnimation2 == "Animacija Putanje") {
			// Stop against index 2 uses the same 800-point gap and 6-in-10 roll, but signals
			// through stopee and leaves stopPl2 set.
			if(stopPl2 && order[0]==2 && (int)(player3.GetComponent<Animation>()["Animacija Putanje"].normalizedTime * 2748) > (int)(player2.GetComponent<Animation>()["Animacija Putanje"].normalizedTime * 2748) + 800 && Random.Range(0,10) > 3)
			{
				stopee = true;
				
				for (int i = 0; i < player2Mock.childCount; i++) {
					if (player2Mock.GetChild(i).name == "stop")
						player2Mock.GetChild(i).GetComponent<Renderer>().enabled = true;
					else
						player2Mock.GetChild(i).GetComponent<Renderer>().enabled = false;
				}
				player2Mock.GetComponent<Animation>().Play();
				player3Icon.GetComponent<Renderer>().material = IkonaStop;
				player3Icon.GetComponent<Renderer>().enabled = true;
				player3Icon.Play();
				player3Maker.transform.FindChild("stop").GetComponent<Renderer>().enabled = true;
			}
		}
		if (whatAnimation4 == "Animacija Putanje" && whatAnimation2 == "Animacija Putanje") {
			// Stop against index 3 follows the same test as index 2: an 800-point gap, a 6-in-10
			// roll and stopee set.
			if(stopPl2 && order[0]==3 && (int)(player4.GetComponent<Animation>()["Animacija Putanje"].normalizedTime * 2748) > (int)(player2.GetComponent<Animation>()["Animacija Putanje"].normalizedTime * 2748) + 800&& Random.Range(0,10) > 3)
			{
				
				stopee = true;
				for (int i = 0; i < player2Mock.childCount; i++) {
					if (player2Mock.GetChild(i).name == "stop")
						player2Mock.GetChild(i).GetComponent<Renderer>().enabled = true;
					else
						player2Mock.GetChild(i).GetComponent<Renderer>().enabled = false;
				}
				player2Mock.GetComponent<Animation>().Play();
				player4Icon.GetComponent<Renderer>().material = IkonaStop;
				player4Icon.GetComponent<Renderer>().enabled = true;
				player4Icon.Play();
				player4Maker.transform.FindChild("stop").GetComponent<Renderer>().enabled = true;
			}
		}
	}
}
