/*
 * Handles the end of a race and the menu screens around it, as part of the Manager class.
 * RaycastFunct returns the object under a screen point, and while profilOut is set it returns only
 * a short list of menu buttons. krajanimacija fills the end card with the rows around the player's
 * place, and EndPlay rewinds the leaderboard, resets every racer, sound, marker and animation
 * counter, and saves the time and achievements to PlayerPrefs. CancelLogin and LogedIn both run
 * the loading clip in reverse; LogedIn also stores the identity, adds energy and schedules
 * CancelPost. saloniAnim2 turns the shop panel from item buttons into coin packs. All of them
 * share static state in MenuScript, PlayerInfo and AnimationExtensions.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public partial class Manager : MonoBehaviour
{
	/// <summary>
	/// Casts a ray from the "Main Camera" through screen point v, reaching up to 200 units. It
	/// returns the first object hit, or null on a miss. While profilOut is true, a hit on any
	/// object outside the allowed names also returns null, so other scene objects can't be clicked
	/// through the profile panel.
	/// </summary>
	private GameObject RaycastFunct (Vector3 v)
	{
		var ray = GameObject.Find ("Main Camera").GetComponent<Camera>().ScreenPointToRay (v + Vector3.forward * 10.00f);
		var hit = new RaycastHit ();
		if (Physics.Raycast (ray, out hit, 200.00f)) {
			if (this.profilOut == true) {
				// The help buttons are matched by substring, so any object whose name contains
				// "DugmeHelp" passes, while the other names must match exactly.
				if (hit.transform.gameObject.name == "Dugme main" || hit.transform.gameObject.name == "Dugme quit" || hit.transform.gameObject.name == "Dugme back profil" || hit.transform.gameObject.name == "Dugme leaderboard" || hit.transform.gameObject.name == "Leaderbord pozadina" || hit.transform.gameObject.name == "Inapp dugme" || hit.transform.gameObject.name.Contains ("DugmeHelp")) {
					return hit.transform.gameObject;
				}
				return null;
			}
			return hit.transform.gameObject;
		}
		return null;
	}

	/// <summary>
	/// Sets kraj2, plays the KRAJ card and fills six rows, P12 to P62, centred on
	/// MenuScript.pozicija. The player sits in the fourth row (P42). Example: pozicija 7 gives the
	/// places 4. 5. 6. 7. 8. 9.
	/// </summary>
	private void krajanimacija ()
	{
		this.kraj2 = true;
		GameObject.Find ("KRAJ kartica").GetComponent<Animation>().Play ("KRAJ");
		// namesList is replaced by the parser's result. Indices 0 to 4 are read below, so it must
		// hold at least five names. The player's own name comes from PlayerInfo and is not in this
		// list.
		MenuScript.namesList = this.GetComponent<XMLParser> ().retunrNamesTexts ();
		// levelList runs from two above the player's level down to one below it. Example: level 10
		// gives "12","11","11","10","9". The clamp keeps the last entry from going negative, so
		// level 0 gives "0".
		MenuScript.levelList [0] = (PlayerInfo.level + 2).ToString ();
		MenuScript.levelList [1] = (PlayerInfo.level + 1).ToString ();
		MenuScript.levelList [2] = (PlayerInfo.level + 1).ToString ();
		MenuScript.levelList [3] = (PlayerInfo.level + 0).ToString ();
		MenuScript.levelList [4] = Mathf.Clamp (PlayerInfo.level - 1, 0, 50000).ToString ();
		// Every row's level label shows PlayerInfo.level, not the matching levelList entry.
		GameObject.Find ("P12").transform.FindChild ("level").GetComponent<TextMesh> ().text = "[" + PlayerInfo.level + "]";
		GameObject.Find ("P12").transform.FindChild ("name").GetComponent<TextMesh> ().text = MenuScript.namesList [0];
		GameObject.Find ("P12").transform.FindChild ("Poz").GetComponent<TextMesh> ().text = (MenuScript.pozicija - 3) + ".";
		GameObject.Find ("P22").transform.FindChild ("level").GetComponent<TextMesh> ().text = "[" + PlayerInfo.level + "]";
		GameObject.Find ("P22").transform.FindChild ("name").GetComponent<TextMesh> ().text = MenuScript.namesList [1];
		GameObject.Find ("P22").transform.FindChild ("Poz").GetComponent<TextMesh> ().text = (MenuScript.pozicija - 2) + ".";
		GameObject.Find ("P32").transform.FindChild ("level").GetComponent<TextMesh> ().text = "[" + PlayerInfo.level + "]";
		GameObject.Find ("P32").transform.FindChild ("name").GetComponent<TextMesh> ().text = MenuScript.namesList [2];
		GameObject.Find ("P32").transform.FindChild ("Poz").GetComponent<TextMesh> ().text = (MenuScript.pozicija - 1) + ".";
		GameObject.Find ("P42").transform.FindChild ("level").GetComponent<TextMesh> ().text = "[" + PlayerInfo.level + "]";
		GameObject.Find ("P42").transform.FindChild ("name").GetComponent<TextMesh> ().text = PlayerInfo.name;
		GameObject.Find ("P42").transform.FindChild ("Poz").GetComponent<TextMesh> ().text = (MenuScript.pozicija - 0) + ".";
		GameObject.Find ("P52").transform.FindChild ("level").GetComponent<TextMesh> ().text = "[" + PlayerInfo.level + "]";
		GameObject.Find ("P52").transform.FindChild ("name").GetComponent<TextMesh> ().text = MenuScript.namesList [3];
		GameObject.Find ("P52").transform.FindChild ("Poz").GetComponent<TextMesh> ().text = (MenuScript.pozicija + 1) + ".";
		GameObject.Find ("P62").transform.FindChild ("level").GetComponent<TextMesh> ().text = "[" + PlayerInfo.level + "]";
		GameObject.Find ("P62").transform.FindChild ("name").GetComponent<TextMesh> ().text = MenuScript.namesList [4];
		GameObject.Find ("P62").transform.FindChild ("Poz").GetComponent<TextMesh> ().text = (MenuScript.pozicija + 2) + ".";
		// The top-three level is base + clamp(level - base, 0, 100) + 2. Example with base 5:
		// level 12 gives 5+7+2 = 14, level 3 gives 5+0+2 = 7, and level 200 gives 5+100+2 = 107.
		// int.Parse throws a FormatException if a firstList entry is not an integer.
		GameObject.Find ("TaraLevel2").GetComponent<TextMesh> ().text = "[" + (int.Parse (MenuScript.firstList [0]) + Mathf.Clamp (PlayerInfo.level - int.Parse (MenuScript.firstList [0]), 0, 100) + 2) + "]";
		GameObject.Find ("Tara2").GetComponent<TextMesh> ().text = MenuScript.firstNames [0];
		GameObject.Find ("VukLevel2").GetComponent<TextMesh> ().text = "[" + (int.Parse (MenuScript.firstList [1]) + Mathf.Clamp (PlayerInfo.level - int.Parse (MenuScript.firstList [1]), 0, 100) + 2) + "]";
		GameObject.Find ("Vuk2").GetComponent<TextMesh> ().text = MenuScript.firstNames [1];
		GameObject.Find ("NinaLevel2").GetComponent<TextMesh> ().text = "[" + (int.Parse (MenuScript.firstList [2]) + Mathf.Clamp (PlayerInfo.level - int.Parse (MenuScript.firstList [2]), 0, 100) + 2) + "]";
		GameObject.Find ("Nina2").GetComponent<TextMesh> ().text = MenuScript.firstNames [2];
	}

	/// <summary>
	/// Rewinds LeaderboardAnimacija to its start and plays it forward at normal speed. EndPlay
	/// plays the same clip in reverse.
	/// </summary>
	private void playLeaderboard ()
	{
		GameObject.Find ("Leaderbord pozadina2").GetComponent<Animation>() ["LeaderboardAnimacija"].speed = 1.00f;
		GameObject.Find ("Leaderbord pozadina2").GetComponent<Animation>() ["LeaderboardAnimacija"].normalizedTime = 0.00f;
		GameObject.Find ("Leaderbord pozadina2").GetComponent<Animation>().Play ("LeaderboardAnimacija");
	}

	private void EndPlay ()
	{
		// When kraj is set, the leaderboard clip runs backward from its end at speed -2, so it
		// closes in half the time it took to open.
		if (this.kraj == true) {
			GameObject.Find ("Leaderbord pozadina2").GetComponent<Animation>() ["LeaderboardAnimacija"].speed = -2.00f;
			GameObject.Find ("Leaderbord pozadina2").GetComponent<Animation>() ["LeaderboardAnimacija"].normalizedTime = 1.00f;
			GameObject.Find ("Leaderbord pozadina2").GetComponent<Animation>().Play ("LeaderboardAnimacija");
		}
		// whatSet on player 1's vehicle runs before anything is reset here. The matching setWhat
		// call comes only after every vehicle's setCar.
		this.player1.transform.GetChild (0).GetComponent<AuticScript> ().whatSet ();
		// Stops all twelve vehicle audio sources, whichever one was playing during the race.
		this.VozRegular.GetComponent<AudioSource>().Stop ();
		this.VozBrzi.GetComponent<AudioSource>().Stop ();
		this.VozSpori.GetComponent<AudioSource>().Stop ();
		this.AutoRegular.GetComponent<AudioSource>().Stop ();
		this.AutoBrzi.GetComponent<AudioSource>().Stop ();
		this.AutoSpori.GetComponent<AudioSource>().Stop ();
		this.AvionRegular.GetComponent<AudioSource>().Stop ();
		this.AvionBrzi.GetComponent<AudioSource>().Stop ();
		this.AvionSpori.GetComponent<AudioSource>().Stop ();
		this.BrodRegular.GetComponent<AudioSource>().Stop ();
		this.BrodBrzi.GetComponent<AudioSource>().Stop ();
		this.BrodSpori.GetComponent<AudioSource>().Stop ();
		// Turns off the "Kraj" collider so it can't be triggered again while the scene returns to
		// the menu.
		GameObject.Find ("Kraj").GetComponent<Collider>().enabled = false;
		// The model three levels under each player stops its own animation and then gets setCar.
		this.player1.transform.GetChild (0).GetChild (0).GetChild (0).GetComponent<Animation>().Stop ();
		this.player2.transform.GetChild (0).GetChild (0).GetChild (0).GetComponent<Animation>().Stop ();
		this.player3.transform.GetChild (0).GetChild (0).GetChild (0).GetComponent<Animation>().Stop ();
		this.player4.transform.GetChild (0).GetChild (0).GetChild (0).GetComponent<Animation>().Stop ();
		this.player1.transform.GetChild (0).GetChild (0).GetChild (0).GetComponent<KolcaScript>().setCar ();
		this.player2.transform.GetChild (0).GetChild (0).GetChild (0).GetComponent<KolcaScript>().setCar ();
		this.player3.transform.GetChild (0).GetChild (0).GetChild (0).GetComponent<KolcaScript>().setCar ();
		this.player4.transform.GetChild (0).GetChild (0).GetChild (0).GetComponent<KolcaScript>().setCar ();
		this.player1.transform.GetChild (0).GetComponent<AuticScript> ().setWhat ();
		// Hides the models of players 2, 3 and 4 and the model under "Nosi animaciju Putanje".
		// Player 1's model renderer is not changed here.
		this.player3.transform.GetChild (0).GetChild (0).GetChild (0).GetComponent<Renderer>().enabled = false;
		GameObject.Find ("Nosi animaciju Putanje").transform.GetChild (0).GetChild (0).GetChild (0).GetComponent<Renderer>().enabled = false;
		this.player4.transform.GetChild (0).GetChild (0).GetChild (0).GetComponent<Renderer>().enabled = false;
		this.player2.transform.GetChild (0).GetChild (0).GetChild (0).GetComponent<Renderer>().enabled = false;
		// Turns on the Intro camera and plays its "Vraca se u meni" clip, with a particle flash.
		GameObject.Find ("Intro").transform.FindChild ("Camera").GetComponent<Camera>().enabled = true;
		GameObject.Find ("Intro").GetComponent<Animation>().Play ("Vraca se u meni");
		GameObject.Find ("Bljesak2").GetComponent<ParticleSystem>().Play ();
		// Every child of kompasHolder must have both a Renderer and a Collider. GetComponent
		// returns null for a missing one, and setting enabled on it then throws.
		Transform kompasHolder = GameObject.Find ("kompasHolder").transform;
		for (int i = 0; i < kompasHolder.childCount; i++) {
			kompasHolder.GetChild (i).GetComponent<Renderer>().enabled = false;
			kompasHolder.GetChild (i).GetComponent<Collider>().enabled = false;
		}
		this.player1.GetComponent<Animation>().Stop ();
		this.player2.GetComponent<Animation>().Stop ();
		this.player3.GetComponent<Animation>().Stop ();
		this.player4.GetComponent<Animation>().Stop ();
		// Clears the per-player static counters and brake flags in AnimationExtensions so the next
		// race does not inherit leftover values.
		AnimationExtensions.leftFrames1 = 0.00f;
		AnimationExtensions.leftFrames2 = 0.00f;
		AnimationExtensions.leftFrames3 = 0.00f;
		AnimationExtensions.leftFrames4 = 0.00f;
		AnimationExtensions.braker1 = false;
		AnimationExtensions.braker2 = false;
		AnimationExtensions.braker3 = false;
		AnimationExtensions.braker4 = false;
		this.player1.GetComponent<Animation>().Stop ();
		this.player2.GetComponent<Animation>().Stop ();
		this.player3.GetComponent<Animation>().Stop ();
		this.player4.GetComponent<Animation>().Stop ();
		// Hides the slow, stop and speed markers on all four player makers.
		this.player1Maker.transform.FindChild ("slow").GetComponent<Renderer>().enabled = false;
		this.player2Maker.transform.FindChild ("slow").GetComponent<Renderer>().enabled = false;
		this.player3Maker.transform.FindChild ("slow").GetComponent<Renderer>().enabled = false;
		this.player4Maker.transform.FindChild ("slow").GetComponent<Renderer>().enabled = false;
		this.player1Maker.transform.FindChild ("stop").GetComponent<Renderer>().enabled = false;
		this.player2Maker.transform.FindChild ("stop").GetComponent<Renderer>().enabled = false;
		this.player3Maker.transform.FindChild ("stop").GetComponent<Renderer>().enabled = false;
		this.player4Maker.transform.FindChild ("stop").GetComponent<Renderer>().enabled = false;
		this.player1Maker.transform.FindChild ("speed").GetComponent<Renderer>().enabled = false;
		this.player2Maker.transform.FindChild ("speed").GetComponent<Renderer>().enabled = false;
		this.player3Maker.transform.FindChild ("speed").GetComponent<Renderer>().enabled = false;
		this.player4Maker.transform.FindChild ("speed").GetComponent<Renderer>().enabled = false;
		// Each icon is stopped first and then hidden.
		this.player1Icon.Stop ();
		this.player1Icon.GetComponent<Renderer>().enabled = false;
		this.player2Icon.Stop ();
		this.player2Icon.GetComponent<Renderer>().enabled = false;
		this.player3Icon.Stop ();
		this.player3Icon.GetComponent<Renderer>().enabled = false;
		this.player4Icon.Stop ();
		this.player4Icon.GetComponent<Renderer>().enabled = false;
		GameObject.Find ("Meni logo").GetComponent<Animation>().Play ("Logo pojavljivanje");
		// For each player, the path clip is set back to time 0 at forward speed, then played and
		// stopped. This leaves every racer at the start of its path before the coroutines below
		// begin.
		this.player1.GetComponent<Animation>() ["Animacija Putanje"].normalizedTime = 0.00f;
		this.player1.GetComponent<Animation>() ["Animacija Putanje"].speed = 1.00f;
		this.player1.GetComponent<Animation>().Play ("Animacija Putanje");
		this.player1.GetComponent<Animation>().Stop ();
		this.player2.GetComponent<Animation>() ["Animacija Putanje"].normalizedTime = 0.00f;
		this.player2.GetComponent<Animation>() ["Animacija Putanje"].speed = 1.00f;
		this.player2.GetComponent<Animation>().Play ("Animacija Putanje");
		this.player2.GetComponent<Animation>().Stop ();
		this.player3.GetComponent<Animation>() ["Animacija Putanje"].normalizedTime = 0.00f;
		this.player3.GetComponent<Animation>() ["Animacija Putanje"].speed = 1.00f;
		this.player3.GetComponent<Animation>().Play ("Animacija Putanje");
		this.player3.GetComponent<Animation>().Stop ();
		this.player4.GetComponent<Animation>() ["Animacija Putanje"].normalizedTime = 0.00f;
		this.player4.GetComponent<Animation>() ["Animacija Putanje"].speed = 1.00f;
		this.player4.GetComponent<Animation>().Play ("Animacija Putanje");
		this.player4.GetComponent<Animation>().Stop ();
		bool wait;
		// Each path playback runs as a coroutine owned by this MonoBehaviour, so it ends if the
		// Manager is destroyed or its GameObject is deactivated. All four calls pass the same
		// arguments.
		this.StartCoroutine (this.player1.GetComponent<Animation>().Play ("Animacija Putanje", 0.00f, 2748.00f, true, false, delegate(bool what) {
			wait = false;
		}, 1));
		this.StartCoroutine (this.player2.GetComponent<Animation>().Play ("Animacija Putanje", 0.00f, 2748.00f, true, false, delegate(bool what) {
			wait = false;
		}, 1));
		this.StartCoroutine (this.player3.GetComponent<Animation>().Play ("Animacija Putanje", 0.00f, 2748.00f, true, false, delegate(bool what) {
			wait = false;
		}, 1));
		this.StartCoroutine (this.player4.GetComponent<Animation>().Play ("Animacija Putanje", 0.00f, 2748.00f, true, false, delegate(bool what) {
			wait = false;
		}, 1));
		this.player1.transform.GetChild (0).GetChild (0).GetChild (0).GetComponent<Animation>().Play ();
		this.player2.transform.GetChild (0).GetChild (0).GetChild (0).GetComponent<Animation>().Play ();
		this.player3.transform.GetChild (0).GetChild (0).GetChild (0).GetComponent<Animation>().Play ();
		this.player4.transform.GetChild (0).GetChild (0).GetChild (0).GetComponent<Animation>().Play ();
		// The current time is stored as five separate integer keys. PlayerPrefs.Save writes them
		// to storage at once.
		PlayerPrefs.SetInt ("minutes", JeziciAnimacije.currentDate.Minute);
		PlayerPrefs.SetInt ("hours", JeziciAnimacije.currentDate.Hour);
		PlayerPrefs.SetInt ("year", JeziciAnimacije.currentDate.Year);
		PlayerPrefs.SetInt ("day", JeziciAnimacije.currentDate.Day);
		PlayerPrefs.SetInt ("month", JeziciAnimacije.currentDate.Month);
		PlayerPrefs.Save ();
		// Joins the achievements with "|" and leaves no trailing pipe. Example: {1,0,1} becomes
		// "1|0|1". The loop stops one short, and the last entry is appended after it, so the array
		// needs at least one entry: an empty one makes index 0 out of range.
		var newstr = string.Empty;
		var j = 0;
		for (j = 0; j < MenuScript.achievments.Length - 1; j++) {
			newstr = newstr + MenuScript.achievments [j].ToString () + "|";
		}
		newstr = newstr + MenuScript.achievments [j].ToString ();
		PlayerPrefs.SetString ("achievements", newstr);
		PlayerPrefs.Save ();
		// Sets timeScale back to normal speed, in case it was changed during the race.
		Time.timeScale = 1.00f;
	}

	/// <summary>
	/// Backs out of a login: clears loading and plays "Loading start 1" in reverse from its end, so
	/// the loading panel retracts. It also clears stopToPost.
	/// </summary>
	private void CancelLogin ()
	{
		this.loading = false;
		GameObject.Find ("Loading").GetComponent<Animation>() ["Loading start 1"].speed = -1.00f;
		GameObject.Find ("Loading").GetComponent<Animation>() ["Loading start 1"].normalizedTime = 1.00f;
		GameObject.Find ("Loading").GetComponent<Animation>().Play ("Loading start 1");
		this.stopToPost = false;
	}

	/// <summary>
	/// pName must have the form "id|name". With no "|" the array has a single element and word3[1]
	/// throws. Any text after a second "|" is ignored.
	/// </summary>
	private void LogedIn (string pName)
	{
		// Cancels any pending Invoke of CancelLogin, so a scheduled cancel does not undo this
		// successful login.
		this.CancelInvoke ("CancelLogin");
		PlayerPrefs.SetInt ("AutoLogin", 1);
		PlayerPrefs.Save ();
		this.loading = false;
		GameObject.Find ("Loading").GetComponent<Animation>() ["Loading start 1"].speed = -1.00f;
		GameObject.Find ("Loading").GetComponent<Animation>() ["Loading start 1"].normalizedTime = 1.00f;
		GameObject.Find ("Loading").GetComponent<Animation>().Play ("Loading start 1");
		// Sets achievement 12 and saves the whole list in the same pipe format as EndPlay. The
		// array must hold at least 13 entries.
		MenuScript.achievments [12] = 1;
		var newstr = string.Empty;
		var i = 0;
		for (i = 0; i < MenuScript.achievments.Length - 1; i++) {
			newstr = newstr + MenuScript.achievments [i].ToString () + "|";
		}
		newstr = newstr + MenuScript.achievments [i].ToString ();
		PlayerPrefs.SetString ("achievements", newstr);
		PlayerPrefs.Save ();
		var word3 = pName.Split ('|');
		// Names are cut to 9 characters. Example: "ABCDEFGHIJK" becomes "ABCDEFGHI".
		if (word3 [1].Length > 9) {
			PlayerInfo.name = word3 [1].Substring (0, 9);
		} else {
			PlayerInfo.name = word3 [1];
		}
		PlayerInfo.fBookId = word3 [0];
		// The name and id are written here and made durable by the PlayerPrefs.Save call in either
		// branch below.
		PlayerPrefs.SetString ("name", PlayerInfo.name);
		PlayerPrefs.SetString ("fBookId", PlayerInfo.fBookId);
		MenuScript.loggedIn = true;
		// Both branches replay the loading clip forward, set stopToPost, add 2 energy capped at 25
		// (24 becomes 25, 25 stays 25), save, and schedule CancelPost after 5 seconds. Only the
		// Wait2 branch sets postOnce; only the other branch clears Wait2.
		if (this.Wait2) {
			// Random.Range with int arguments excludes its maximum, so randomq is 0 to 3. The
			// answers rotate through indices mod 4, and D is always pitanje[5]. Example: randomq 2
			// gives prompt pitanje[2], A pitanje[3], B pitanje[0], C pitanje[1].
			var randomq = UnityEngine.Random.Range (0, 4);
			var pitanje = this.pitanje [randomq] + "A. " + this.pitanje [(randomq + 1) % 4] + "   B. " + this.pitanje [(randomq + 2) % 4] + "  C. " + this.pitanje [(randomq + 3) % 4] + "  D. " + this.pitanje [5];
			GameObject.Find ("Loading").GetComponent<Animation>() ["Loading start 1"].normalizedTime = 0.00f;
			GameObject.Find ("Loading").GetComponent<Animation>() ["Loading start 1"].speed = 1.00f;
			GameObject.Find ("Loading").GetComponent<Animation>().Play ("Loading start 1");
			this.stopToPost = true;
			PlayerInfo.energy = Mathf.Clamp (PlayerInfo.energy + 2, 0, 25);
			PlayerPrefs.SetInt ("energy", PlayerInfo.energy);
			PlayerPrefs.Save ();
			this.postOnce = true;
			this.Invoke ("CancelPost", 5.00f);
		} else {
			GameObject.Find ("Loading").GetComponent<Animation>() ["Loading start 1"].normalizedTime = 0.00f;
			GameObject.Find ("Loading").GetComponent<Animation>() ["Loading start 1"].speed = 1.00f;
			GameObject.Find ("Loading").GetComponent<Animation>().Play ("Loading start 1");
			this.stopToPost = true;
			PlayerInfo.energy = Mathf.Clamp (PlayerInfo.energy + 2, 0, 25);
			PlayerPrefs.SetInt ("energy", PlayerInfo.energy);
			PlayerPrefs.Save ();
			this.Invoke ("CancelPost", 5.00f);
			this.Wait2 = false;
		}
	}

	/// <summary>
	/// Iterator method: calling it alone does nothing until it is started with StartCoroutine. It
	/// enables the Dugmici animation only while "buy shortcut2" is visible, and it ends 0.25
	/// seconds after all the changes below.
	/// </summary>
	private IEnumerator saloniAnim2 ()
	{
		if (GameObject.Find ("buy shortcut2").GetComponent<Renderer>().enabled == true) {
			GameObject.Find ("Dugmici pozicija igraca").GetComponent<Animation>().enabled = true;
		}
		GameObject.Find ("Dugmici pozicija igraca").GetComponent<Animation>().Play ("igracianim");
		// A speed of 0 at normalizedTime 0.5 freezes both curtains at the midpoint of "zavesa
		// spusta" instead of playing them through.
		GameObject.Find ("saloni kolica2").GetComponent<Animation>() ["zavesa spusta"].normalizedTime = 0.50f;
		GameObject.Find ("saloni kolica2").GetComponent<Animation>() ["zavesa spusta"].speed = 0.00f;
		GameObject.Find ("saloni kolica2").GetComponent<Animation>().Play ("zavesa spusta");
		GameObject.Find ("saloni kolica3").GetComponent<Animation>() ["zavesa spusta"].normalizedTime = 0.50f;
		GameObject.Find ("saloni kolica3").GetComponent<Animation>() ["zavesa spusta"].speed = 0.00f;
		GameObject.Find ("saloni kolica3").GetComponent<Animation>().Play ("zavesa spusta");
		// InAppOut marks the in-app panel as open. The "Inapp Dolazi" clip then plays from its
		// start.
		this.InAppOut = true;
		GameObject.Find ("Inapp kolca").GetComponent<Animation>() ["Inapp Dolazi"].normalizedTime = 0.00f;
		GameObject.Find ("Inapp kolca").GetComponent<Animation>() ["Inapp Dolazi"].speed = 1.00f;
		GameObject.Find ("Inapp kolca").GetComponent<Animation>().Play ("Inapp Dolazi");
		// The four coin packs and their labels are made visible and clickable.
		GameObject.Find ("buy coins1").GetComponent<Collider>().enabled = true;
		GameObject.Find ("buy coins2").GetComponent<Collider>().enabled = true;
		GameObject.Find ("buy coins3").GetComponent<Collider>().enabled = true;
		GameObject.Find ("buy coins4").GetComponent<Collider>().enabled = true;
		GameObject.Find ("buy coins1").GetComponent<Renderer>().enabled = true;
		GameObject.Find ("buy coins2").GetComponent<Renderer>().enabled = true;
		GameObject.Find ("buy coins3").GetComponent<Renderer>().enabled = true;
		GameObject.Find ("buy coins4").GetComponent<Renderer>().enabled = true;
		GameObject.Find ("coins1Text").GetComponent<Renderer>().enabled = true;
		GameObject.Find ("coins2Text").GetComponent<Renderer>().enabled = true;
		GameObject.Find ("coins3Text").GetComponent<Renderer>().enabled = true;
		GameObject.Find ("coins4Text").GetComponent<Renderer>().enabled = true;
		// The item buttons lose both collider and renderer, so raycasts reach only the coin packs
		// while this panel is shown.
		GameObject.Find ("buy ?").GetComponent<Collider>().enabled = false;
		GameObject.Find ("buy energy").GetComponent<Collider>().enabled = false;
		GameObject.Find ("buy shortcut").GetComponent<Collider>().enabled = false;
		GameObject.Find ("buy slow").GetComponent<Collider>().enabled = false;
		GameObject.Find ("buy stop").GetComponent<Collider>().enabled = false;
		GameObject.Find ("buy token").GetComponent<Collider>().enabled = false;
		GameObject.Find ("buy turbo").GetComponent<Collider>().enabled = false;
		GameObject.Find ("buy ?").GetComponent<Renderer>().enabled = false;
		GameObject.Find ("buy energy").GetComponent<Renderer>().enabled = false;
		GameObject.Find ("buy shortcut").GetComponent<Renderer>().enabled = false;
		GameObject.Find ("buy slow").GetComponent<Renderer>().enabled = false;
		GameObject.Find ("buy stop").GetComponent<Renderer>().enabled = false;
		GameObject.Find ("buy token").GetComponent<Renderer>().enabled = false;
		GameObject.Find ("buy turbo").GetComponent<Renderer>().enabled = false;
		// Nothing follows the wait, so the coroutine only finishes a quarter second after the
		// panel changes.
		yield return new WaitForSeconds (0.25f);
	}
}
