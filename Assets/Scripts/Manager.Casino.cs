/*
 * Handles the result of a social post or login callback, runs one slot-machine spin, advances the
 * player level and removes one wrong answer from the current question. FacebookPosted and
 * CancelPost both play the share and loading panels backwards and clear stopToPost, so either one
 * closes the pending post UI. PlayAparat is a coroutine that keeps spinning true while it runs,
 * spends a token, picks a prize and writes the changed counters to PlayerPrefs. The spin, NewLevel
 * and RemoveQuestion all change the shared MenuScript.achievments array, which is stored as one
 * pipe-separated string under the "achievements" key.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public partial class Manager : MonoBehaviour
{
	/// <summary>
	/// Called with a string split on '|', where part 0 is stored as the id and part 1 as the
	/// display name; the player fields are only filled in when MenuScript.loggedIn is still false.
	/// </summary>
	public void FacebookPosted(string nista)
	{	
		if(shareQuestion)
		{
			shareQuestion = false;
			// Setting normalizedTime to 1 with a negative speed plays the clip backwards from its
			// last frame, at double speed here, so the panel animates closed.
			GameObject.Find("shareQuestion").GetComponent<Animation>()["rateApp"].normalizedTime = 1;
			GameObject.Find("shareQuestion").GetComponent<Animation>()["rateApp"].speed = -2;
			GameObject.Find("shareQuestion").GetComponent<Animation>().Play("rateApp");
			
			GameObject.Find("Loading").GetComponent<Animation>()["Loading start 1"].normalizedTime = 1;
			GameObject.Find("Loading").GetComponent<Animation>()["Loading start 1"].speed = -2;
			GameObject.Find("Loading").GetComponent<Animation>().Play("Loading start 1");
		}
		else
		{
			GameObject.Find("Loading").GetComponent<Animation>()["Loading start 1"].normalizedTime = 1;
			GameObject.Find("Loading").GetComponent<Animation>()["Loading start 1"].speed = -2;
			GameObject.Find("Loading").GetComponent<Animation>().Play("Loading start 1");
			
			// Hides both child renderers of the button and turns off its collider, so the button
			// can neither be seen nor clicked again after a post.
			GameObject.Find("Dugme face").transform.GetChild(0).GetComponent<Renderer>().enabled = false;
			GameObject.Find("Dugme face").transform.GetChild(1).GetComponent<Renderer>().enabled = false;
			GameObject.Find("Dugme face").transform.GetComponent<Collider>().enabled = false;
		}

		stopToPost = false;

		// Login data is taken only on the first successful callback. For example "123|Alexandrina"
		// gives fBookId "123" and a name cut to nine characters, "Alexandri", which is then
		// written to PlayerPrefs and shown on three text meshes.
		if(!MenuScript.loggedIn)
		{
			MenuScript.loggedIn = true;
			string[] parts = nista.Split('|');
			if(parts[1].Length > 9)
			{
				PlayerInfo.name = parts[1].Substring(0, 9);
				
			}
			else
			{
				PlayerInfo.name = parts[1];

			}
			PlayerInfo.fBookId = parts[0];
			PlayerPrefs.SetString("name", PlayerInfo.name);
			PlayerPrefs.SetString("fBookId", PlayerInfo.fBookId);
			GameObject.Find("Player1Name").GetComponent<TextMesh>().text = PlayerInfo.name;
			GameObject.Find("PlayerName").GetComponent<TextMesh>().text = PlayerInfo.name;
			GameObject.Find("P4").transform.FindChild("name").GetComponent<TextMesh>().text = PlayerInfo.name;
			MenuScript.loggedIn = true;
			// AutoLogin set to 1 is saved together with the name and id by the Save call below.
			PlayerPrefs.SetInt("AutoLogin", 1);


			PlayerPrefs.Save();
			
		}


		// Stops any pending Invoke of CancelPost, so the panels are not played backwards a second
		// time after this callback has already closed them.
		CancelInvoke("CancelPost");
	}

	/// <summary>
	/// Closes the share panel or the loading panel without changing login data; the share panel
	/// reverses at normal speed here, where FacebookPosted reverses it at double speed.
	/// </summary>
	public void CancelPost()
	{
		if(shareQuestion)
		{
			shareQuestion = false;
			GameObject.Find("shareQuestion").GetComponent<Animation>()["rateApp"].normalizedTime = 1;
			GameObject.Find("shareQuestion").GetComponent<Animation>()["rateApp"].speed = -1;
			GameObject.Find("shareQuestion").GetComponent<Animation>().Play("rateApp");

		}
		else
		{
			GameObject.Find("Loading").GetComponent<Animation>()["Loading start 1"].normalizedTime = 1;
			GameObject.Find("Loading").GetComponent<Animation>()["Loading start 1"].speed = -2;
			GameObject.Find("Loading").GetComponent<Animation>().Play("Loading start 1");

		}

		stopToPost = false;
	}


	/// <summary>
	/// Spin sequence: the token is taken at once and saved after 0.4 seconds, the three reels start
	/// in the order child 2, child 1, child 0, and the prize is applied about 0.8 seconds after the
	/// result is set. The caller should not start another spin while spinning is true.
	/// </summary>
	IEnumerator PlayAparat()
	{
		if(MenuScript.soundOn)
		GameObject.Find("slotsRoll").GetComponent<AudioSource>().Play();

		spinning = true;
		PlayerInfo.tokens--;
		GameObject.Find("ZetonTeks").GetComponent<TextMesh>().text = PlayerInfo.tokens.ToString();

		// Waits one frame before the machine's start animation plays.
		yield return 0;

		Aparat.transform.FindChild("Plane45").GetComponent<Animation>().Play("Aparat start");

		yield return new WaitForSeconds(0.4f);
		PlayerPrefs.SetInt("tokens", PlayerInfo.tokens);

		Aparat.transform.FindChild("Plane45").GetChild(2).GetChild(0).GetComponent<Animation>().Play();
		yield return new WaitForSeconds(0.2f);
		Aparat.transform.FindChild("Plane45").GetChild(1).GetChild(0).GetComponent<Animation>().Play();
		yield return new WaitForSeconds(0.2f);
		Aparat.transform.FindChild("Plane45").GetChild(0).GetChild(0).GetComponent<Animation>().Play();
		yield return new WaitForSeconds(0.1f);

		int randCasino = 0;
		// Range with int arguments excludes the upper bound, so the value is 0 to 99. Each prize
		// branch covers five values (0-4, 5-9 and so on up to 25-29), which gives each of the six
		// prizes a 5% chance and a 70% chance of losing.
		randCasino = UnityEngine.Random.Range(0, 100);
		

		// Reel angles for the six symbols, in the same order as the prize branches below: 44
		// shortcut, -44 speed, 66 token, 22 stop, -63 slow, 0 remove. The losing branch picks from
		// this array.
		int[] nizRotacija = new int[6];
		nizRotacija[0] = 44;
		nizRotacija[1] = -44;
		nizRotacija[2] = 66;
		nizRotacija[3] = 22;
		nizRotacija[4] = -63;
		nizRotacija[5] = 0;

		// The very first spin on a device always wins a shortcut. The key is checked and written
		// with this exact spelling, so renaming it would give the free win again.
		if(!PlayerPrefs.HasKey("fristRoll"))
		{
			if(MenuScript.soundOn)
			GameObject.Find("slotsWin").GetComponent<AudioSource>().Play();

			PlayerPrefs.SetInt("fristRoll", 1);
			Aparat.transform.FindChild("Plane45").GetChild(0).eulerAngles = new Vector3(44, 0, 0);
			Aparat.transform.FindChild("Plane45").GetChild(1).eulerAngles = new Vector3(44, 0, 0);
			Aparat.transform.FindChild("Plane45").GetChild(2).eulerAngles = new Vector3(44, 0, 0);
			// whatIsWon shows the mesh of the prize. It is set before the 0.8 second wait, so the
			// right symbol is ready when the win animation plays.
			whatIsWon.mesh = shortcut.mesh;

			if(MenuScript.soundOn)
			GameObject.Find("KarakterSrecanKratko").GetComponent<AudioSource>().Play();
			

			yield return new WaitForSeconds(0.8f);

			Aparat.transform.FindChild("Plane45").GetComponent<Animation>().Play("Aparat dobio");
			PlayerInfo.shortcuts++;
			GameObject.Find("Karakter telo").GetComponent<Animation>().Play("Karakter srecan kratko");
			// When the count is zero or less, the label shows a fixed text instead of the number.
			if(PlayerInfo.shortcuts >0)
			{
				GameObject.Find("BrojPrecica").GetComponent<TextMesh>().text = PlayerInfo.shortcuts.ToString();
			}
			else
			{
				GameObject.Find("BrojPrecica").GetComponent<TextMesh>().text = "50@";
			}
			PlayerPrefs.SetInt("shortcuts", PlayerInfo.shortcuts);
			PlayerPrefs.Save();
		}
		else if(randCasino < 5)
		{
			if(MenuScript.soundOn)
			GameObject.Find("slotsWin").GetComponent<AudioSource>().Play();

			Aparat.transform.FindChild("Plane45").GetChild(0).eulerAngles = new Vector3(44, 0, 0);
			Aparat.transform.FindChild("Plane45").GetChild(1).eulerAngles = new Vector3(44, 0, 0);
			Aparat.transform.FindChild("Plane45").GetChild(2).eulerAngles = new Vector3(44, 0, 0);
			whatIsWon.mesh = shortcut.mesh;

			yield return new WaitForSeconds(0.8f);

			Aparat.transform.FindChild("Plane45").GetComponent<Animation>().Play("Aparat dobio");
			PlayerInfo.shortcuts++;
			GameObject.Find("Karakter telo").GetComponent<Animation>().Play("Karakter srecan kratko");

			if(MenuScript.soundOn)
			GameObject.Find("KarakterSrecanKratko").GetComponent<AudioSource>().Play();
			
			if(PlayerInfo.shortcuts >0)
			{
				GameObject.Find("BrojPrecica").GetComponent<TextMesh>().text = PlayerInfo.shortcuts.ToString();
			}
			else
			{
				GameObject.Find("BrojPrecica").GetComponent<TextMesh>().text = "50@";
			}
			PlayerPrefs.SetInt("shortcuts", PlayerInfo.shortcuts);

			// Index 4 goes up on every random win in all six prize branches, but not on the
			// first-roll win above.
			MenuScript.achievments[4]++;
			
			
			// Joins the achievements with '|' and puts no separator after the last one. For
			// example {0,3,3,3,2} becomes "0|3|3|3|2".
			string achievements = string.Empty;
			for(int i =0;i < MenuScript.achievments.Length-1; i++)
			{
				achievements += (MenuScript.achievments[i]).ToString() +"|";
			}
			achievements += (MenuScript.achievments[MenuScript.achievments.Length-1]).ToString();
			PlayerPrefs.SetString("achievements", achievements);
			PlayerPrefs.Save();
		}
		else if(randCasino < 10)
		{
			if(MenuScript.soundOn)
			GameObject.Find("slotsWin").GetComponent<AudioSource>().Play();

			Aparat.transform.FindChild("Plane45").GetChild(0).eulerAngles = new Vector3(-44, 0, 0);
			Aparat.transform.FindChild("Plane45").GetChild(1).eulerAngles = new Vector3(-44, 0, 0);
			Aparat.transform.FindChild("Plane45").GetChild(2).eulerAngles = new Vector3(-44, 0, 0);
			whatIsWon.mesh = speed.mesh;

			yield return new WaitForSeconds(0.8f);

			Aparat.transform.FindChild("Plane45").GetComponent<Animation>().Play("Aparat dobio");
			PlayerInfo.speedUps++;
			GameObject.Find("Karakter telo").GetComponent<Animation>().Play("Karakter srecan kratko");
			if(MenuScript.soundOn)
			GameObject.Find("KarakterSrecanKratko").GetComponent<AudioSource>().Play();
			
			if(PlayerInfo.speedUps > 0)
			{
				GamePlayTorbaPomoc2x.text = PlayerInfo.speedUps.ToString();
			}
			else
			{
				GamePlayTorbaPomoc2x.text = "40@";
			}

			MenuScript.achievments[4]++;
			
			
			string achievements = string.Empty;
			for(int i =0;i < MenuScript.achievments.Length-1; i++)
			{
				achievements += (MenuScript.achievments[i]).ToString() +"|";
			}
			achievements += (MenuScript.achievments[MenuScript.achievments.Length-1]).ToString();
			PlayerPrefs.SetString("achievements", achievements);
			PlayerPrefs.SetInt("speedUps", PlayerInfo.speedUps);
			PlayerPrefs.Save();
		}
		else if(randCasino < 15)
		{
			if(MenuScript.soundOn)
			GameObject.Find("slotsWin").GetComponent<AudioSource>().Play();

			Aparat.transform.FindChild("Plane45").GetChild(0).eulerAngles = new Vector3(66, 0, 0);
			Aparat.transform.FindChild("Plane45").GetChild(1).eulerAngles = new Vector3(66, 0, 0);
			Aparat.transform.FindChild("Plane45").GetChild(2).eulerAngles = new Vector3(66, 0, 0);
			whatIsWon.mesh = token.mesh;

			yield return new WaitForSeconds(0.8f);

			Aparat.transform.FindChild("Plane45").GetComponent<Animation>().Play("Aparat dobio");
			// The token prize gives back the token spent on this spin. A player with 5 tokens
			// drops to 4 at the start and ends at 5 again.
			PlayerInfo.tokens++;
			GameObject.Find("Karakter telo").GetComponent<Animation>().Play("Karakter srecan kratko");
			if(MenuScript.soundOn)
			GameObject.Find("KarakterSrecanKratko").GetComponent<AudioSource>().Play();
			
			GameObject.Find("ZetonTeks").GetComponent<TextMesh>().text = PlayerInfo.tokens.ToString();
			PlayerPrefs.SetInt("tokens", PlayerInfo.tokens);

			MenuScript.achievments[4]++;
			
			
			string achievements = string.Empty;
			for(int i =0;i < MenuScript.achievments.Length-1; i++)
			{
				achievements += (MenuScript.achievments[i]).ToString() +"|";
			}
			achievements += (MenuScript.achievments[MenuScript.achievments.Length-1]).ToString();
			PlayerPrefs.SetString("achievements", achievements);
			PlayerPrefs.Save();
		}
		else if(randCasino < 20)
		{
			if(MenuScript.soundOn)
			GameObject.Find("slotsWin").GetComponent<AudioSource>().Play();

			Aparat.transform.FindChild("Plane45").GetChild(0).eulerAngles = new Vector3(22, 0, 0);
			Aparat.transform.FindChild("Plane45").GetChild(1).eulerAngles = new Vector3(22, 0, 0);
			Aparat.transform.FindChild("Plane45").GetChild(2).eulerAngles = new Vector3(22, 0, 0);
			whatIsWon.mesh = stop.mesh;

			yield return new WaitForSeconds(0.8f);

			Aparat.transform.FindChild("Plane45").GetComponent<Animation>().Play("Aparat dobio");
			PlayerInfo.stops++;
			GameObject.Find("Karakter telo").GetComponent<Animation>().Play("Karakter srecan kratko");
			if(MenuScript.soundOn)
			GameObject.Find("KarakterSrecanKratko").GetComponent<AudioSource>().Play();
			
			if(PlayerInfo.stops > 0)
			{
				GamePlayTorbaStop.text = PlayerInfo.stops.ToString();
				
			}
			else
			{
				GamePlayTorbaStop.text = "50@";
			}
			PlayerPrefs.SetInt("stops", PlayerInfo.stops);

			MenuScript.achievments[4]++;
			
			
			string achievements = string.Empty;
			for(int i =0;i < MenuScript.achievments.Length-1; i++)
			{
				achievements += (MenuScript.achievments[i]).ToString() +"|";
			}
			achievements += (MenuScript.achievments[MenuScript.achievments.Length-1]).ToString();
			PlayerPrefs.SetString("achievements", achievements);
			PlayerPrefs.Save();
		}
		else if(randCasino < 25)
		{
			if(MenuScript.soundOn)
			GameObject.Find("slotsWin").GetComponent<AudioSource>().Play();

			Aparat.transform.FindChild("Plane45").GetChild(0).eulerAngles = new Vector3(-63, 0, 0);
			Aparat.transform.FindChild("Plane45").GetChild(1).eulerAngles = new Vector3(-63, 0, 0);
			Aparat.transform.FindChild("Plane45").GetChild(2).eulerAngles = new Vector3(-63, 0, 0);
			whatIsWon.mesh = slow.mesh;

			yield return new WaitForSeconds(0.8f);
			Aparat.transform.FindChild("Plane45").GetComponent<Animation>().Play("Aparat dobio");
			PlayerInfo.slowDowns++;
			GameObject.Find("Karakter telo").GetComponent<Animation>().Play("Karakter srecan kratko");
			if(MenuScript.soundOn)
			GameObject.Find("KarakterSrecanKratko").GetComponent<AudioSource>().Play();
			
			if(PlayerInfo.slowDowns > 0)
			{
				GamePlayTorbaSlow.text = PlayerInfo.slowDowns.ToString();
			}
			else
			{
				GamePlayTorbaSlow.text = "30@";
			}
			PlayerPrefs.SetInt("slowDowns", PlayerInfo.slowDowns);

			MenuScript.achievments[4]++;
			
			
			string achievements = string.Empty;
			for(int i =0;i < MenuScript.achievments.Length-1; i++)
			{
				achievements += (MenuScript.achievments[i]).ToString() +"|";
			}
			achievements += (MenuScript.achievments[MenuScript.achievments.Length-1]).ToString();
			PlayerPrefs.SetString("achievements", achievements);
			PlayerPrefs.Save();
		}
		else if(randCasino < 30)
		{
			if(MenuScript.soundOn)
			GameObject.Find("slotsWin").GetComponent<AudioSource>().Play();

			Aparat.transform.FindChild("Plane45").GetChild(0).eulerAngles = new Vector3(0, 0, 0);
			Aparat.transform.FindChild("Plane45").GetChild(1).eulerAngles = new Vector3(0, 0, 0);
			Aparat.transform.FindChild("Plane45").GetChild(2).eulerAngles = new Vector3(0, 0, 0);
			whatIsWon.mesh = remov.mesh;

			yield return new WaitForSeconds(0.8f);

			Aparat.transform.FindChild("Plane45").GetComponent<Animation>().Play("Aparat dobio");
			PlayerInfo.removeQuestion++;
			GameObject.Find("Karakter telo").GetComponent<Animation>().Play("Karakter srecan kratko");
			if(MenuScript.soundOn)
			GameObject.Find("KarakterSrecanKratko").GetComponent<AudioSource>().Play();
			
			if(PlayerInfo.removeQuestion > 0)
			{
				GamePlayTorbaPomocPitanje.text = PlayerInfo.removeQuestion.ToString();
				
			}
			else
			{
				GamePlayTorbaPomocPitanje.text = "10@";
			}
			PlayerPrefs.SetInt("removeQuestion", PlayerInfo.removeQuestion);

			MenuScript.achievments[4]++;
			
			
			string achievements = string.Empty;
			for(int i =0;i < MenuScript.achievments.Length-1; i++)
			{
				achievements += (MenuScript.achievments[i]).ToString() +"|";
			}
			achievements += (MenuScript.achievments[MenuScript.achievments.Length-1]).ToString();
			PlayerPrefs.SetString("achievements", achievements);
			PlayerPrefs.Save();
		}
		else
		{
			// Losing result: reels 2 and 1 get random symbols, each from 0 to 5.
			int wrong = UnityEngine.Random.Range(0, 6);
			Aparat.transform.FindChild("Plane45").GetChild(2).eulerAngles = new Vector3(nizRotacija[wrong], 0, 0);

			wrong = UnityEngine.Random.Range(0, 6);
			Aparat.transform.FindChild("Plane45").GetChild(1).eulerAngles = new Vector3(nizRotacija[wrong], 0, 0);

			int wrong2 = UnityEngine.Random.Range(0, 6);
			// If reel 0 would match reel 1, its index is moved along. For example wrong 3 and
			// wrong2 3 give wrong2 4. Reels 0 and 1 end up different, so a loss never shows three
			// matching symbols.
			if(wrong2 == wrong)
			wrong2 = (wrong2+1)%5;

			Aparat.transform.FindChild("Plane45").GetChild(0).eulerAngles = new Vector3(nizRotacija[wrong2], 0, 0);
		}

		
		// Gives the result time to show before the machine may leave the screen.
		yield return new WaitForSeconds(0.8f);
		
		// The machine leaves after the fifth use (kazinoNumber) or when the tokens run out. It
		// sets totalFrames and restarts the resumePitanje coroutine by name before the machine's
		// exit animation plays.
		if(kazinoNumber >= 5 || PlayerInfo.tokens <= 0)
		{
			AparatOut = false;
			totalFrames = 2748;
			StartCoroutine("resumePitanje", "Animacija Putanje");
			GameObject.Find("Kazino aparat nov").GetComponent<Animation>().enabled = true;
			GameObject.Find("Kazino aparat nov").GetComponent<Animation>().Play("AparatIzlazi");
		}

		// Cleared only after the last wait, so spinning stays true for the whole sequence,
		// including the exit check.
		spinning = false;
	}

	/// <summary>
	/// After 0.6 seconds, prevLevelExp is worked out from the level before it goes up. Level 1
	/// gives 50 and the level becomes 2. Level 2 gives 50 + 1*50 + 200 = 300 and the level becomes
	/// 3. Level 3 gives 300 + 100 + 200 = 600.
	/// </summary>
	IEnumerator NewLevel()
	{
		
		yield return new WaitForSeconds(0.6f);
		PlayerInfo.prevLevelExp = PlayerInfo.level == 1 ? 50 : PlayerInfo.prevLevelExp + (PlayerInfo.level-1)*50 + 200;
		PlayerInfo.level++;
		PlayerPrefs.SetInt("level", PlayerInfo.level);
		PlayerPrefs.Save();
		// Achievement slots 1 to 3 all copy the new level. They are not saved here; they are saved
		// the next time the achievements string is written.
		MenuScript.achievments[1] = PlayerInfo.level;
		MenuScript.achievments[2] = PlayerInfo.level;
		MenuScript.achievments[3] = PlayerInfo.level;
	}


	void RemoveQuestion()
	{
		// Counter 6 rises by one on each use and stops at 5. The achievements string is only saved
		// at the moment it reaches 5.
		if(MenuScript.achievments[6] < 5)
		{
			MenuScript.achievments[6] = Mathf.Clamp(MenuScript.achievments[6]+1, 0, 5); 
			if(MenuScript.achievments[6] == 5)
			{
				string achievements = string.Empty;
				for(int i =0;i < MenuScript.achievments.Length-1; i++)
				{
					achievements += (MenuScript.achievments[i]).ToString() +"|";
				}
				achievements += (MenuScript.achievments[MenuScript.achievments.Length-1]).ToString();
				PlayerPrefs.SetString("achievements", achievements);
				PlayerPrefs.Save();
				
			}
		}

		bool izaberi = true;

		// Starts at a random answer from 0 to 3 and steps forward, wrapping around, up to three
		// times. It looks for an answer that is neither tacanOdgovor nor already listed in
		// odgovori, which holds the removed answers as digits numbered from 1. For example, with
		// tacanOdgovor 2, odgovori "1" and n 2, the first check fails, n becomes 3, and "4" is not
		// in "1", so answer 3 is removed.
		int n = UnityEngine.Random.Range(0, 4);
		if(n != tacanOdgovor && !odgovori.Contains((n+1).ToString()))
		{
			izaberi = true;
		}
		else
		{
			n = (n+1)%4;
			if(n != tacanOdgovor && !odgovori.Contains((n+1).ToString()))
			{
				izaberi = true;
			
			}
			else
			{
				n = (n+1)%4;
				if(n != tacanOdgovor && !odgovori.Contains((n+1).ToString()))
				{
					izaberi = true;
				}
				else
				{
					n = (n+1)%4;
					if(n != tacanOdgovor && !odgovori.Contains((n+1).ToString()))
					{
						izaberi = true;
					}
				}
			}
		}

		// Records the removed answer numbered from 1, so later calls skip it. In the example above
		// odgovori becomes "14".
		odgovori += (n+1).ToString();
		// Plays the leaving animation on the chosen child of "Odgovor". The child index n is
		// numbered from 0, while odgovori stores n + 1.
		transform.FindChild("Odgovor").GetChild(n).GetComponent<Animation>().Play("Odgovori odlaze");
	}
}
