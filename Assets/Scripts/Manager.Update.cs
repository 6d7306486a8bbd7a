/*
 * Handles per-frame input for the game scene of the partial Manager class. Each frame it reads
 * Escape and left-mouse edges and routes most of them to one UI mode, picked from a chain of
 * boolean fields such as buySmall, disconectBool, buyEnergy, InAppOut, profilOut, kraj/kraj2,
 * clickAble, AparatOut and PitanjeZaPrecicu. Those flags are shared with the rest of Manager and
 * with the coroutines started here, so setting one of them changes which branch handles the next
 * frame. Clicks work in two phases: mouse down raycasts and stores the hit object, and mouse up
 * raycasts again and acts on the released object by its GameObject name. Purchases and item uses
 * change PlayerInfo counters, write them to PlayerPrefs and refresh the text meshes that show
 * them.
 */
using UnityEngine;
using Facebook;
using System.Linq;
using System;


public partial class Manager : MonoBehaviour {

	/// <summary>
	/// Two blocks run on every frame: the Escape font refresh and the ad overlay. After them comes
	/// an if/else-if ladder, and its order sets the priority. buySmall is checked first. If
	/// stopToPost is set, nothing below runs. Then come endOnNextClick and disconectBool, and then,
	/// while stopEverything is false, buyEnergy, InAppOut, profilOut, kraj &amp;&amp; kraj2,
	/// clickAble, AparatOut, PitanjeZaPrecicu and a default HUD branch. A higher flag left true
	/// hides every lower mode, so any code that opens a panel by setting a flag must also clear it
	/// when the panel closes.
	/// </summary>
	void Update () {
		// This Escape check is outside the mode ladder, so it runs before any mode branch below
		// sees the same key release. It sets each property of the "pitanje" text mesh to a
		// temporary value and then to its final one: size 1 then 0, Italic then Normal,
		// JosJedanFont then PitanjaFont. It then reassigns the PitanjaFont material, calls
		// HelpWithFonts, and finally assigns the text to itself. The end state is size 0, normal
		// style, PitanjaFont with its material, and the original text.
		if (Input.GetKeyUp(KeyCode.Escape))
		{
			// The path Odgovor → child 0 → child 0 → "pitanje" is looked up again on every line.
			// Renaming or reordering any object in that hierarchy breaks all of these statements
			// together.
			transform.FindChild("Odgovor").GetChild(0).GetChild(0).FindChild("pitanje").GetComponent<TextMesh>().fontSize = 1;
			transform.FindChild("Odgovor").GetChild(0).GetChild(0).FindChild("pitanje").GetComponent<TextMesh>().fontSize = 0;
			transform.FindChild("Odgovor").GetChild(0).GetChild(0).FindChild("pitanje").GetComponent<TextMesh>().fontStyle = FontStyle.Italic;
			transform.FindChild("Odgovor").GetChild(0).GetChild(0).FindChild("pitanje").GetComponent<TextMesh>().fontStyle = FontStyle.Normal;
			transform.FindChild("Odgovor").GetChild(0).GetChild(0).FindChild("pitanje").GetComponent<MeshRenderer>().material = PitanjaFont.material;
			transform.FindChild("Odgovor").GetChild(0).GetChild(0).FindChild("pitanje").GetComponent<TextMesh>().font = JosJedanFont;
			transform.FindChild("Odgovor").GetChild(0).GetChild(0).FindChild("pitanje").GetComponent<TextMesh>().font = PitanjaFont;
			transform.FindChild("Odgovor").GetChild(0).GetChild(0).FindChild("pitanje").GetComponent<TextMesh>().GetComponent<MeshRenderer>().material = PitanjaFont.material;
			HelpWithFonts();
			// The text is assigned to itself after the font and material changes, so the mesh is
			// set again with the new font settings already in place.
			transform.FindChild("Odgovor").GetChild(0).GetChild(0).FindChild("pitanje").GetComponent<TextMesh>().text = transform.FindChild("Odgovor").GetChild(0).GetChild(0).FindChild("pitanje").GetComponent<TextMesh>().text;
		}
		// The ad overlay is handled separately from the mode ladder. It needs both playingAdds and
		// outAdd, and it ignores clicks while hiding is true. Its press is stored in
		// clickedOnAdds, not clickedOn, so it does not clobber the press that a mode branch below
		// records in the same frame.
		if (playingAdds && outAdd){
			if(Input.GetMouseButtonDown(0) && !hiding)
			{
				clickedOnAdds = RaycastFunct(Input.mousePosition);
			}
			if(Input.GetMouseButtonUp(0) && !hiding)
			{
				GameObject pressed = RaycastFunct(Input.mousePosition);

				// Acting only when the released object is the same instance as the pressed one
				// means that pressing one overlay object and releasing on another does nothing.
				// The null check stops a press and release that both miss from matching as null ==
				// null.
				if(pressed != null && pressed == clickedOnAdds )
				{
					// "IKONA" opens iTunesLink before calling stopZezancija. "Dugme veliko play"
					// only calls stopZezancija. Any other object hit on the overlay is ignored.
					if(pressed.name == "IKONA")
					{
						Application.OpenURL(iTunesLink);
						stopZezancija();
					}
                    else if (pressed.name == "Dugme veliko play")
                    {
                        stopZezancija();
                    }
				}
			}
		}
		// Handles the small purchase panel. Mouse down stores the hit in clickedOn and runs
		// AnimateButton phase 1. Mouse up runs phase 2 on the stored object and then acts on
		// whatever is under the pointer at release. Unlike the ad overlay, the released object
		// does not have to match the pressed one here. While buySmall is true, none of the modes
		// further down run.
		if (buySmall)
		{
			if (Input.GetMouseButtonDown(0))
			{
				clickedOn = RaycastFunct(Input.mousePosition);
				if (clickedOn != null)
				{
					AnimateButton(clickedOn, 1);
				}
			}
			if (Input.GetMouseButtonUp(0))
			{
				GameObject pressed = RaycastFunct(Input.mousePosition);
				// Phase 2 goes to the object that got phase 1, not to the released one, so a
				// button pressed and then dragged off still gets its release animation.
				if (clickedOn != null)
				{
					AnimateButton(clickedOn, 2);
				}
				if (pressed != null)
				{
					// "Plane75" closes the panel without buying. Setting speed to -1 and
					// normalizedTime to 1 plays the clip from its last frame back to its first,
					// which reverses the opening animation. The clip is chosen by whether the "buy
					// energy2" renderer is visible: "SmallBuy" when it is hidden, "SmallBuy 1"
					// when it is shown. The closing clip must therefore match the variant that
					// opened the panel.
					if (pressed.name == "Plane75")
					{
						if (!GameObject.Find("buy energy2").GetComponent<Renderer>().enabled)
						{
							GameObject.Find("Plane 1").GetComponent<Animation>()["SmallBuy"].speed = -1;
							GameObject.Find("Plane 1").GetComponent<Animation>()["SmallBuy"].normalizedTime = 1;
							GameObject.Find("Plane 1").GetComponent<Animation>().Play("SmallBuy");
						}
						else
						{
							GameObject.Find("Plane 1").GetComponent<Animation>()["SmallBuy 1"].speed = -1;
							GameObject.Find("Plane 1").GetComponent<Animation>()["SmallBuy 1"].normalizedTime = 1;
							GameObject.Find("Plane 1").GetComponent<Animation>().Play("SmallBuy 1");
							buySmall = false;
						}

						// buySmall is cleared on both paths, so on the next frame input falls
						// through to the lower modes of the ladder.
						buySmall = false;
						// The continue button and the player-position buttons come back only when
						// the "buy shortcut2" item is not visible. This branch also clears
						// buyEnergy so that the energy dialog mode does not take over afterwards.
						if (!GameObject.Find("buy shortcut2").GetComponent<Renderer>().enabled)
						{
							ContinueButton.GetComponent<Animation>()["VelikoPlayDugme"].normalizedTime = 0;
							Debug.Log("Continue");
							ContinueButton.GetComponent<Animation>()["VelikoPlayDugme"].speed = 1;
							ContinueButton.GetComponent<Animation>().Play("VelikoPlayDugme");
							GameObject.Find("Dugmici pozicija igraca").GetComponent<Animation>().enabled = true;
							GameObject.Find("Dugmici pozicija igraca").GetComponent<Animation>().Play("igracianim");
							buyEnergy = false;
						}
					}
					// "buy energy2" turns coins into energy at 2 coins per point, capped at 25.
					// Mouse up always starts the holder animation, schedules CloseSmallBuy after
					// half a second and clears buySmall, whether or not the player can afford
					// anything.
					if (pressed.name == "buy energy2")
					{
						GameObject.Find("fillEnergyHolder2").GetComponent<Animation>().Play();
						Invoke("CloseSmallBuy", .5f);
						buySmall = false;
						// The threshold is 2 coins because one energy point costs 2. With fewer
						// coins, the coin shop opens through saloniAnim2 instead, unless noSaloni
						// is set. In that case waitForContinue is also raised, so the continue
						// button stays expected.
						if (PlayerInfo.coins >= 2)
						{
							int old = PlayerInfo.energy;
							// Energy is raised by as many points as coins/2 allows and then
							// capped. For example, with energy 20 and 7 coins: 7/2 = 3, so energy
							// becomes 23 and 6 coins are taken, leaving 1. With energy 20 and 30
							// coins: 20 + 15 = 35, which is capped to 25, so only 10 coins are
							// taken, leaving 20.
							PlayerInfo.energy = Mathf.Clamp(old + PlayerInfo.coins / 2, 0, 25);
							// The charge comes from the change that was actually applied (new −
							// old) × 2, not from coins/2. This way the cap at 25 never makes the
							// player pay for points they did not get.
							PlayerInfo.coins -= (PlayerInfo.energy - old) * 2;
							// Keeps the coin count from ever being stored below zero.
							if (PlayerInfo.coins < 0) PlayerInfo.coins = 0;

							if (MenuScript.soundOn)
							{
								GameObject.Find("coinsZvuk").GetComponent<AudioSource>().Play();
							}
							// The bar scale uses energy / 25f with float division. Energy 20 gives
							// 0.8. Integer division would collapse every value below 25 to 0.
							EnergyHolder.localScale = new Vector3(1, PlayerInfo.energy / 25f, 1);
							GameObject.Find("energyText").GetComponent<TextMesh>().text = PlayerInfo.energy + "/25";
							coinsText.text = coinsText4.text = coinsText3.text = PlayerInfo.coins.ToString();
							if (MenuScript.soundOn)
							{
								GameObject.Find("coinsZvuk").GetComponent<AudioSource>().Play();
							}
							coinspartikli4.Emit(7);
							if (MenuScript.soundOn)
							{
								GameObject.Find("coinsZvuk").GetComponent<AudioSource>().Play();
							}
							coinsText.text = coinsText4.text = coinsText3.text = PlayerInfo.coins.ToString();
							// Coins and energy are written and then flushed with Save, so the
							// purchase survives if the app is killed right after.
							PlayerPrefs.SetInt("coins", PlayerInfo.coins);
							PlayerPrefs.SetInt("energy", PlayerInfo.energy);
							PlayerPrefs.Save();

							// After a successful purchase, the panel is left through the continue
							// button and the player-button animation, the same way as in the
							// "Plane75" path.
							ContinueButton.GetComponent<Animation>()["VelikoPlayDugme"].normalizedTime = 0;
							ContinueButton.GetComponent<Animation>()["VelikoPlayDugme"].speed = 1;
							ContinueButton.GetComponent<Animation>().Play("VelikoPlayDugme");
							GameObject.Find("Dugmici pozicija igraca").GetComponent<Animation>().enabled = true;
							GameObject.Find("Dugmici pozicija igraca").GetComponent<Animation>().Play("igracianim");
							buyEnergy = false;
							// EnergyBar is scaled on x and its child texture is tiled with the
							// same fraction, so the visible texture does not stretch. EnergyHolder
							// is scaled on y. All of these views must be updated together, or they
							// show different energy values.
							GameObject.Find("EnergyBar").transform.localScale = new Vector3(PlayerInfo.energy / 25f, 1, 1);
							GameObject.Find("EnergyBar").transform.GetChild(0).GetComponent<Renderer>().material.mainTextureScale = new Vector2(PlayerInfo.energy / 25f, 1);
							EnergyHolder.localScale = new Vector3(1, PlayerInfo.energy / 25f, 1);
							GameObject.Find("EnergyLeftText").GetComponent<TextMesh>().text = PlayerInfo.energy + "/25";
							GameObject.Find("energyText").GetComponent<TextMesh>().text = PlayerInfo.energy + "/25";
						}
						else if (!noSaloni)
						{
							buyEnergy = false;
							waitForContinue = true;
							StartCoroutine(saloniAnim2());
						}
					}
					// "buy shortcut2" buys a shortcut and uses it at once. Shortcuts go up by one
					// here and back down by one below, so the stored count ends where it started
					// and the net effect is 50 coins spent. The "Raskrsnica se spusta" animation
					// then plays.
					if (pressed.name == "buy shortcut2")
					{
						if (PlayerInfo.coins >= 50)
						{
							PlayerInfo.coins -= 50;
							coinspartikli3.Emit(15);
							if (MenuScript.soundOn)
							{
								GameObject.Find("coinsZvuk").GetComponent<AudioSource>().Play();
							}
							coinsText.text = coinsText4.text = coinsText3.text = PlayerInfo.coins.ToString();
							PlayerInfo.shortcuts += 1;
							coinsText.text = coinsText4.text = coinsText3.text = PlayerInfo.coins.ToString();
							GameObject.Find("shortcutNum").GetComponent<TextMesh>().text = PlayerInfo.shortcuts.ToString();

							coinspartikli4.Emit(7);
							PlayerPrefs.SetInt("coins", PlayerInfo.coins);

							PlayerPrefs.SetInt("shortcuts", PlayerInfo.shortcuts);
							PlayerPrefs.Save();


							GameObject.Find("Raskrsnica").GetComponent<Animation>().Play("Raskrsnica se spusta");
							// This decrement cancels the increment above, because the shortcut
							// bought in this panel is used immediately instead of stored.
							PlayerInfo.shortcuts = PlayerInfo.shortcuts - 1;
							noHelp = false;
							PlayerPrefs.SetInt("shortcuts", PlayerInfo.shortcuts);

							// Achievement slot 7 counts shortcut uses up to 5 through a clamp. The
							// whole achievements array is serialized to PlayerPrefs only at the
							// moment the count reaches 5. Values below 5 are written by the quit
							// handlers.
							if (MenuScript.achievments[7] < 5)
							{
								MenuScript.achievments[7] = Mathf.Clamp(MenuScript.achievments[7] + 1, 0, 5);
								if (MenuScript.achievments[7] == 5)
								{

									// Joins the achievement values with "|". The loop appends
									// every value except the last with a trailing separator, stops
									// with i at the last index, and then appends that last value
									// alone. For example, [0, 5, 2] becomes "0|5|2".
									string s = string.Empty;

									int i;
									for (i = 0;i < MenuScript.achievments.Length - 1;i++)
									{
										s += MenuScript.achievments[i].ToString() + "|";
									}
									s += MenuScript.achievments[i].ToString();
									PlayerPrefs.SetString("achievements",s);
									PlayerPrefs.Save();
								}
							}

							PlayerPrefs.SetInt("shortcuts", PlayerInfo.shortcuts);
							// kojaPrecica decides both the animation name given to resumePitanje
							// and its totalFrames value. Each of the four known names sets its own
							// frame count. Any other value leaves totalFrames at whatever it was
							// before.
							whatAnimation = kojaPrecica;
							switch (kojaPrecica)
							{
								case ("Precica1"):
									totalFrames = 216;
									break;
								case ("Precica2"):
									totalFrames = 315;
									break;
								case ("Precica3"):
									totalFrames = 528;
									break;
								case ("Precica4"):
									totalFrames = 110;
									break;
							}

							// resumePitanje is started by its string name, which is the form that
							// the matching StopCoroutine("resumePitanje") call elsewhere needs in
							// order to stop it.
							StartCoroutine("resumePitanje", whatAnimation);
							// Closes the small panel by playing "SmallBuy" in reverse, the same
							// way as the "Plane75" path.
							GameObject.Find("Plane 1").GetComponent<Animation>()["SmallBuy"].speed = -1;
							GameObject.Find("Plane 1").GetComponent<Animation>()["SmallBuy"].normalizedTime = 1;
							GameObject.Find("Plane 1").GetComponent<Animation>().Play("SmallBuy");
							buySmall = false;
						}
						else if (!noSaloni)
						{
							StartCoroutine(saloniAnim2());
						}
					}
					// "buy stop2" costs 40 coins and, like the shortcut, is used at once. Stops go
					// up by one here and down by one further on, so the count is unchanged. stopee
					// is then set and the target player is marked.
					if (pressed.name == "buy stop2")
					{
						if (PlayerInfo.coins >= 40)
						{
							coinspartikli4.Emit(7);
							PlayerInfo.coins -= 40;
							coinspartikli3.Emit(15);
							if (MenuScript.soundOn)
							{
								GameObject.Find("coinsZvuk").GetComponent<AudioSource>().Play();
							}
							Debug.Log("stops" + PlayerInfo.stops);
							PlayerInfo.stops += 1;
							coinsText.text = coinsText4.text = coinsText3.text = PlayerInfo.coins.ToString();
							GameObject.Find("stopNum").GetComponent<TextMesh>().text = PlayerInfo.stops.ToString();
							GameObject.Find("stopTekst").GetComponent<TextMesh>().text = PlayerInfo.stops.ToString();
							Debug.Log("stops" + PlayerInfo.stops);
							PlayerPrefs.SetInt("coins", PlayerInfo.coins);

							PlayerPrefs.SetInt("stops", PlayerInfo.stops);
							PlayerPrefs.Save();

							GameObject.Find("Dugmici pozicija igraca").GetComponent<Animation>().enabled = true;
							GameObject.Find("Dugmici pozicija igraca").GetComponent<Animation>().Play("igracianim");
							stopee = true;
							// The stop target is order[0] when it is nonzero. Otherwise it is
							// order[1]. The values 1, 2 and 3 select player2, player3 and player4.
							// For example, order starting {0, 3} marks player4, and {2, ...} marks
							// player3. The same test appears in the HUD "Dugme stop" handler, so
							// both must change together.
							if ((order[0] == 1 && stopee) || (order[0] == 0 && order[1] == 1 && stopee))
							{
								player2Icon.GetComponent<Renderer>().material = IkonaStop;
								player2Icon.GetComponent<Renderer>().enabled = true;
								player2Icon.Play();
								player2Maker.transform.FindChild("stop").GetComponent<Renderer>().enabled = true;
							}
							if ((order[0] == 3 && stopee) || (order[0] == 0 && order[1] == 3 && stopee))
							{
								player4Icon.GetComponent<Renderer>().material = IkonaStop;
								player4Icon.GetComponent<Renderer>().enabled = true;
								player4Icon.Play();
								player4Maker.transform.FindChild("stop").GetComponent<Renderer>().enabled = true;
							}
							if ((order[0] == 2 && stopee) || (order[0] == 0 && order[1] == 2 && stopee))
							{
								player3Icon.GetComponent<Renderer>().material = IkonaStop;
								player3Icon.GetComponent<Renderer>().enabled = true;
								player3Icon.Play();
								player3Maker.transform.FindChild("stop").GetComponent<Renderer>().enabled = true;
							}
							// The clip is put on animation layer 4 before it plays, so it takes
							// precedence over clips on lower layers of the same Animation, such as
							// the slow throw on layer 3.
							GamePlayTorba.GetComponent<Animation>()["zamka stop bacena"].layer = 4;
							GamePlayTorba.GetComponent<Animation>().Play("zamka stop bacena");
							// The character clap animation is skipped while ads play, but the clap
							// sound below still plays when sound is on.
							if (!playingAdds)
								GameObject.Find("Karakter telo").GetComponent<Animation>().Play("Karakter tapse");
							if (MenuScript.soundOn)
							{
								GameObject.Find("KarakterTapse").GetComponent<AudioSource>().Play();
							}
							PlayerInfo.stops -= 1;
							PlayerPrefs.SetInt("stops", PlayerInfo.stops);
							noHelp = false;


							ContinueButton.GetComponent<Animation>()["VelikoPlayDugme"].normalizedTime = 0;
							Debug.Log("Continue");
							ContinueButton.GetComponent<Animation>()["VelikoPlayDugme"].speed = 1;
							ContinueButton.GetComponent<Animation>().Play("VelikoPlayDugme");

							GamePlayTorba.transform.FindChild("Dugme stop").GetComponent<Renderer>().material = powerOff;
							GamePlayTorba.transform.FindChild("Dugme stop").FindChild("Bljesak kruzni").GetComponent<ParticleSystem>().Stop();
							// The bag label shows the price "50@" when no stops are left, and the
							// count otherwise. The same pattern is used for slow (30@), turbo
							// (40@) and remove (10@).
							GamePlayTorbaStop.text = PlayerInfo.stops <= 0 ? "50@" : PlayerInfo.stops.ToString();

							GameObject.Find("Plane 1").GetComponent<Animation>()["SmallBuy"].speed = -1;
							GameObject.Find("Plane 1").GetComponent<Animation>()["SmallBuy"].normalizedTime = 1;
							GameObject.Find("Plane 1").GetComponent<Animation>().Play("SmallBuy");
							buySmall = false;
						}
						else if (!noSaloni)
						{
							StartCoroutine(saloniAnim2());
						}
					}
					// "buy slow2" costs 30 coins and is used at once. slowDowns goes up here and
					// down further on. slowee is set, and the three reverseSlow flags are cleared
					// so that every slowed player starts fresh.
					if (pressed.name == "buy slow2")
					{
						if (PlayerInfo.coins >= 30)
						{
							coinspartikli4.Emit(7);
							PlayerInfo.coins -= 30;
							coinspartikli3.Emit(10);
							if (MenuScript.soundOn)
							{
								GameObject.Find("coinsZvuk").GetComponent<AudioSource>().Play();
							}
							PlayerInfo.slowDowns += 1;
							coinsText.text = coinsText4.text = coinsText3.text = PlayerInfo.coins.ToString();
							coinsText.text = coinsText4.text = coinsText3.text = PlayerInfo.coins.ToString();

							PlayerPrefs.SetInt("coins", PlayerInfo.coins);
							GameObject.Find("slowTekst").GetComponent<TextMesh>().text = PlayerInfo.slowDowns.ToString();
							GameObject.Find("slowNum").GetComponent<TextMesh>().text = PlayerInfo.slowDowns.ToString();
							PlayerPrefs.SetInt("slowDowns", PlayerInfo.slowDowns);
							PlayerPrefs.Save();

							GameObject.Find("Dugmici pozicija igraca").GetComponent<Animation>().enabled = true;
							GameObject.Find("Dugmici pozicija igraca").GetComponent<Animation>().Play("igracianim");
							slowee = true;
							reverseSlow4 = reverseSlow2 = reverseSlow3 = false;
							// Achievement slot 5 counts slow uses and is serialized only when it
							// reaches 5. The join is the same as the one above.
							if (MenuScript.achievments[5] < 5)
							{
								MenuScript.achievments[5] = Mathf.Clamp(MenuScript.achievments[5] + 1, 0, 5);
								if (MenuScript.achievments[5] == 5)
								{

									string s = string.Empty;

									int i;
									for (i = 0; i < MenuScript.achievments.Length - 1;i++)
									{
										s += MenuScript.achievments[i].ToString() + "|";
									}
									s += MenuScript.achievments[i].ToString();
									PlayerPrefs.SetString("achievements", s);
									PlayerPrefs.Save();
								}
							}

							// The slow effect has no target choice. It marks all three other
							// players (2, 3 and 4) with the slow icon and the marker child.
							player2Icon.GetComponent<Renderer>().material = IkonaSlow;
							player2Icon.GetComponent<Renderer>().enabled = true;
							player2Icon.Play();
							player2Maker.transform.FindChild("slow").GetComponent<Renderer>().enabled = true;
							player3Maker.transform.FindChild("slow").GetComponent<Renderer>().enabled = true;
							player4Maker.transform.FindChild("slow").GetComponent<Renderer>().enabled = true;
							player4Icon.GetComponent<Renderer>().material = IkonaSlow;
							player4Icon.GetComponent<Renderer>().enabled = true;
							player4Icon.Play();
							player3Icon.GetComponent<Renderer>().material = IkonaSlow;
							player3Icon.GetComponent<Renderer>().enabled = true;
							player3Icon.Play();
							ContinueButton.GetComponent<Animation>()["VelikoPlayDugme"].normalizedTime = 0;
							Debug.Log("Continue");
							ContinueButton.GetComponent<Animation>()["VelikoPlayDugme"].speed = 1;
							ContinueButton.GetComponent<Animation>().Play("VelikoPlayDugme");


							// The slow throw plays on layer 3, below the stop throw on layer 4.
							GamePlayTorba.GetComponent<Animation>()["Zamka slow bacena"].layer = 3;
							GamePlayTorba.GetComponent<Animation>().Play("Zamka slow bacena");
							if (!playingAdds)
								GameObject.Find("Karakter telo").GetComponent<Animation>().Play("Karakter tapse");
							if (MenuScript.soundOn)
							{
								GameObject.Find("KarakterTapse").GetComponent<AudioSource>().Play();
							}
							GamePlayTorba.transform.FindChild("Dugme Slow").GetComponent<Renderer>().material = powerOff;
							GamePlayTorba.transform.FindChild("Dugme Slow").FindChild("Bljesak kruzni").GetComponent<ParticleSystem>().Stop();
							PlayerInfo.slowDowns -= 1;
							PlayerPrefs.SetInt("slowDowns", PlayerInfo.slowDowns);
							noHelp = false;

							GamePlayTorbaSlow.text = PlayerInfo.slowDowns <= 0 ? "30@" : PlayerInfo.slowDowns.ToString();
							GameObject.Find("Plane 1").GetComponent<Animation>()["SmallBuy"].speed = -1;
							GameObject.Find("Plane 1").GetComponent<Animation>()["SmallBuy"].normalizedTime = 1;
							GameObject.Find("Plane 1").GetComponent<Animation>().Play("SmallBuy");
							buySmall = false;
						}
						else if (!noSaloni)
						{
							StartCoroutine(saloniAnim2());
						}
					}
				}
			}
		}
		else if (!stopToPost)
		{
			// endOnNextClick is set when an end-of-level gift is picked. The next mouse press
			// closes the end card, turns the camera to the end view, plays the leaderboard
			// background forward, and calls EndPlay 3 seconds later.
			if (endOnNextClick)
			{
				if (Input.GetMouseButtonDown(0))
				{
					// loading blocks repeat presses during the 3-second delay. Without it, each
					// click would restart the animations and queue another EndPlay.
					if (!loading)
					{
						GameObject.Find("KRAJ kartica").GetComponent<Animation>().Play("Kraj kartica odlazi");
						loading = true;
						// StopAllCoroutines stops every coroutine running on this Manager,
						// including gameplay ones such as KarakterAnimator, before the end
						// sequence begins.
						StopAllCoroutines();
						cameraScriptRef.LookAtEnd();
						GameObject.Find("Leaderbord pozadina2").GetComponent<Animation>()["LeaderboardAnimacija"].speed = 1;
						GameObject.Find("Leaderbord pozadina2").GetComponent<Animation>()["LeaderboardAnimacija"].normalizedTime = 0;
						GameObject.Find("Leaderbord pozadina2").GetComponent<Animation>().Play("LeaderboardAnimacija");
						Invoke("EndPlay", 3);
					}

				}
			}
			else
			{
				// The disconnect prompt is active after "Dugme main". Escape and "No" both cancel
				// it: they clear disconectBool, restart KarakterAnimator, bring back the profile
				// menu, player buttons and bag animations, and reverse the LogOff clip. These two
				// handlers are copies, so a change to one must be made in the other.
				if (disconectBool)
				{
					if (Input.GetKeyUp(KeyCode.Escape))
					{
						disconectBool = false;
						StartCoroutine("KarakterAnimator");
						GameObject.Find("Meni profil").GetComponent<Animation>().enabled = true;
						GameObject.Find("Meni profil").GetComponent<Animation>()["Meni profil se otvara"].speed = 1;
						GameObject.Find("Meni profil").GetComponent<Animation>()["Meni profil se otvara"].normalizedTime = 0;
						GameObject.Find("Meni profil").GetComponent<Animation>().Play("Meni profil se otvara");
						profilOut = false;
						outLeaderboard = false;

						GameObject.Find("Dugmici pozicija igraca").GetComponent<Animation>().enabled = true;
						GameObject.Find("Dugmici pozicija igraca").GetComponent<Animation>().Play("igracianim");
						GamePlayTorba.GetComponent<Animation>().enabled = true;
						GamePlayTorba.GetComponent<Animation>().Play("torbaanimacija");
						GameObject.Find("Disconect ikone").GetComponent<Animation>()["LogOff"].speed = -1;
						GameObject.Find("Disconect ikone").GetComponent<Animation>()["LogOff"].normalizedTime = 1;
						GameObject.Find("Disconect ikone").GetComponent<Animation>().Play("LogOff");
					}

					if (Input.GetMouseButtonDown(0))
					{
						clickedOn = RaycastFunct(Input.mousePosition);
						if (clickedOn != null)
						{

							AnimateButton(clickedOn, 1);
						}
					}
					if (Input.GetMouseButtonUp(0))
					{
						GameObject pressed = RaycastFunct(Input.mousePosition);
						if (clickedOn != null)
						{

							AnimateButton(clickedOn, 2);
						}
						if (pressed != null)
						{

							// "Yes" confirms leaving. It sets loading, stops all coroutines,
							// zeroes the three leftFrames counters of AnimationExtensions, turns
							// the camera to the end view, starts the CMS "Level" action, and calls
							// EndPlay after 1 second. disconectBool stays true, so this branch
							// keeps handling input until the scene ends.
							if (pressed.name == "Yes")
							{
								loading = true;
								StopAllCoroutines();
								AnimationExtensions.leftFrames1 = 0;
								AnimationExtensions.leftFrames2 = 0;
								AnimationExtensions.leftFrames3 = 0;
								StopAllCoroutines();
								cameraScriptRef.LookAtEnd();
								ZenvirixCMS.Instance.StartCMSAction("Level");
								Invoke("EndPlay", 1);
								GameObject.Find("Disconect ikone").GetComponent<Animation>()["LogOff"].speed = -1;
								GameObject.Find("Disconect ikone").GetComponent<Animation>()["LogOff"].normalizedTime = 1;
								GameObject.Find("Disconect ikone").GetComponent<Animation>().Play("LogOff");
							}
							if (pressed.name == "No")
							{
								disconectBool = false;
								StartCoroutine("KarakterAnimator");
								GameObject.Find("Meni profil").GetComponent<Animation>().enabled = true;
								GameObject.Find("Meni profil").GetComponent<Animation>()["Meni profil se otvara"].speed = 1;
								GameObject.Find("Meni profil").GetComponent<Animation>()["Meni profil se otvara"].normalizedTime = 0;
								GameObject.Find("Meni profil").GetComponent<Animation>().Play("Meni profil se otvara");
								profilOut = false;
								outLeaderboard = false;

								GameObject.Find("Dugmici pozicija igraca").GetComponent<Animation>().enabled = true;
								GameObject.Find("Dugmici pozicija igraca").GetComponent<Animation>().Play("igracianim");
								GamePlayTorba.GetComponent<Animation>().enabled = true;
								GamePlayTorba.GetComponent<Animation>().Play("torbaanimacija");
								GameObject.Find("Disconect ikone").GetComponent<Animation>()["LogOff"].speed = -1;
								GameObject.Find("Disconect ikone").GetComponent<Animation>()["LogOff"].normalizedTime = 1;
								GameObject.Find("Disconect ikone").GetComponent<Animation>().Play("LogOff");

							}
						}
					}
				}

				else if (!stopEverything)
				{
					// buyEnergy serves two dialogs, and rejtuj tells them apart. When rejtuj is
					// true, the rate prompt ("rateApp") is open. Otherwise the energy purchase
					// panel ("Inapp Energija2") is open. Escape and the buttons below close the
					// one that is showing.
					if (buyEnergy)
					{
						if (Input.GetKeyUp(KeyCode.Escape))
						{
							// Escape on the rate prompt plays "rateApp" in reverse, raises
							// waitForContinue and shows the continue button again.
							if (rejtuj)
							{
								buyEnergy = false;
								GameObject.Find("rateApp").GetComponent<Animation>()["rateApp"].normalizedTime = 1;
								GameObject.Find("rateApp").GetComponent<Animation>()["rateApp"].speed = -1;
								GameObject.Find("rateApp").GetComponent<Animation>().Play("rateApp");
								waitForContinue = true;
								ContinueButton.GetComponent<Animation>()["VelikoPlayDugme"].normalizedTime = 0;
								ContinueButton.GetComponent<Animation>()["VelikoPlayDugme"].speed = 1;
								ContinueButton.GetComponent<Animation>().Play("VelikoPlayDugme");
								GameObject.Find("Dugmici pozicija igraca").GetComponent<Animation>().enabled = true;
								GameObject.Find("Dugmici pozicija igraca").GetComponent<Animation>().Play("igracianim");
							}
							else
							{
								// Escape on the energy panel plays "Inapp Dolazi" backward at
								// speed -2, twice the normal rate. It restarts the "Pozicija"
								// particles of players 2 to 4 and slides the pause button back in
								// with its collider enabled. The CMS "Level" action starts only
								// when energy is not unlimited.
								buyEnergy = false;
								GameObject.Find("Inapp Energija2").GetComponent<Animation>()["Inapp Dolazi"].normalizedTime = 1;
								GameObject.Find("Inapp Energija2").GetComponent<Animation>()["Inapp Dolazi"].speed = -2f;
								GameObject.Find("Inapp Energija2").GetComponent<Animation>().Play("Inapp Dolazi");
								ContinueButton.GetComponent<Animation>()["VelikoPlayDugme"].normalizedTime = 0;
								ContinueButton.GetComponent<Animation>()["VelikoPlayDugme"].speed = 1;
								ContinueButton.GetComponent<Animation>().Play("VelikoPlayDugme");
								// GetChild(0) is taken three times and then "Pozicija" is looked
								// up, so this depends on each player prefab keeping that exact
								// nesting.
								player4.transform.GetChild(0).GetChild(0).GetChild(0).FindChild("Pozicija").GetComponent<ParticleSystem>().Play();
								player3.transform.GetChild(0).GetChild(0).GetChild(0).FindChild("Pozicija").GetComponent<ParticleSystem>().Play();
								player2.transform.GetChild(0).GetChild(0).GetChild(0).FindChild("Pozicija").GetComponent<ParticleSystem>().Play();
								dugmePauza.transform.parent.GetComponent<Animation>().Play("dugmePauza");
								dugmePauza.transform.GetComponent<BoxCollider>().enabled = true;
								GameObject.Find("Dugmici pozicija igraca").GetComponent<Animation>().enabled = true;
								GameObject.Find("Dugmici pozicija igraca").GetComponent<Animation>().Play("igracianim");
								if (!PlayerInfo.unlimitedEnergy)
								{
									ZenvirixCMS.Instance.StartCMSAction("Level");
								}
							}

						}
						// The press is recorded here, after the Escape handling, so a click and
						// Escape in the same frame are both processed.
						if (Input.GetMouseButtonDown(0))
						{
							clickedOn = RaycastFunct(Input.mousePosition);
							if (clickedOn != null)
							{
								AnimateButton(clickedOn, 1);

							}
						}
						if (Input.GetKeyUp(KeyCode.Escape) && buyEnergy)
						{

							if (!PlayerInfo.unlimitedEnergy)
							{
								ZenvirixCMS.Instance.StartCMSAction("Level");
							}
							buyEnergy = false;
							GameObject.Find("Inapp Energija2").GetComponent<Animation>()["Inapp Dolazi"].normalizedTime = 1;
							GameObject.Find("Inapp Energija2").GetComponent<Animation>()["Inapp Dolazi"].speed = -2f;
							GameObject.Find("Inapp Energija2").GetComponent<Animation>().Play("Inapp Dolazi");
							ContinueButton.GetComponent<Animation>()["VelikoPlayDugme"].normalizedTime = 0;
							ContinueButton.GetComponent<Animation>()["VelikoPlayDugme"].speed = 1;
							ContinueButton.GetComponent<Animation>().Play("VelikoPlayDugme");
							player4.transform.GetChild(0).GetChild(0).GetChild(0).FindChild("Pozicija").GetComponent<ParticleSystem>().Play();
							player3.transform.GetChild(0).GetChild(0).GetChild(0).FindChild("Pozicija").GetComponent<ParticleSystem>().Play();
							player2.transform.GetChild(0).GetChild(0).GetChild(0).FindChild("Pozicija").GetComponent<ParticleSystem>().Play();
							dugmePauza.transform.parent.GetComponent<Animation>().Play("dugmePauza");
							dugmePauza.transform.GetComponent<BoxCollider>().enabled = true;
							GameObject.Find("Dugmici pozicija igraca").GetComponent<Animation>().enabled = true;
							GameObject.Find("Dugmici pozicija igraca").GetComponent<Animation>().Play("igracianim");
						}
						if (Input.GetMouseButtonUp(0))
						{
							GameObject pressed = RaycastFunct(Input.mousePosition);

							if (clickedOn != null)
							{


								AnimateButton(clickedOn, 2);
							}
							if (pressed != null)
							{

								// "Yes" on the rate prompt opens the store page, stores "rate" =
								// 1, closes the prompt and refills energy to 25 as the reward.
								// Every energy view and the saved value are set to 25 here.
								if (pressed.name == "Yes")
								{
									Application.OpenURL("https://play.google.com/store/apps/details?id=com.Bible.Quiz.Game");
									buyEnergy = false;
									GameObject.Find("rateApp").GetComponent<Animation>()["rateApp"].normalizedTime = 1;
									GameObject.Find("rateApp").GetComponent<Animation>()["rateApp"].speed = -1;
									GameObject.Find("rateApp").GetComponent<Animation>().Play("rateApp");
									PlayerPrefs.SetInt("rate", 1);
									waitForContinue = true;
									ContinueButton.GetComponent<Animation>()["VelikoPlayDugme"].normalizedTime = 0;
									ContinueButton.GetComponent<Animation>()["VelikoPlayDugme"].speed = 1;
									ContinueButton.GetComponent<Animation>().Play("VelikoPlayDugme");
									GameObject.Find("EnergyBar").transform.localScale = new Vector3(1, 1, 1);
									GameObject.Find("EnergyBar").transform.GetChild(0).GetComponent<Renderer>().material.mainTextureScale = new Vector2(1, 1);
									EnergyHolder.localScale = new Vector3(1, 1, 1);
									PlayerInfo.energy = 25;
									GameObject.Find("EnergyLeftText").GetComponent<TextMesh>().text = "25/25";
									GameObject.Find("energyText").GetComponent<TextMesh>().text = "25/25";
									PlayerPrefs.SetInt("energy", 25);
									PlayerPrefs.Save();
								}
								// "Dugme back rate" closes the rate prompt without the reward, the
								// same way as Escape does.
								if (pressed.name == "Dugme back rate")
								{
									buyEnergy = false;
									GameObject.Find("rateApp").GetComponent<Animation>()["rateApp"].normalizedTime = 1;
									GameObject.Find("rateApp").GetComponent<Animation>()["rateApp"].speed = -1;
									GameObject.Find("rateApp").GetComponent<Animation>().Play("rateApp");
									waitForContinue = true;
									ContinueButton.GetComponent<Animation>()["VelikoPlayDugme"].normalizedTime = 0;
									ContinueButton.GetComponent<Animation>()["VelikoPlayDugme"].speed = 1;
									ContinueButton.GetComponent<Animation>().Play("VelikoPlayDugme");
									GameObject.Find("Dugmici pozicija igraca").GetComponent<Animation>().enabled = true;
									GameObject.Find("Dugmici pozicija igraca").GetComponent<Animation>().Play("igracianim");
								}
								// "Dugme back inapp2" closes the energy panel the same way as
								// Escape, but also raises waitForContinue so that the continue
								// button is expected afterwards.
								if (pressed.name == "Dugme back inapp2")
								{
									if (!PlayerInfo.unlimitedEnergy)
									{
										ZenvirixCMS.Instance.StartCMSAction("Level");
									}
									waitForContinue = true;
									buyEnergy = false;
									GameObject.Find("Inapp Energija2").GetComponent<Animation>()["Inapp Dolazi"].normalizedTime = 1;
									GameObject.Find("Inapp Energija2").GetComponent<Animation>()["Inapp Dolazi"].speed = -2f;
									GameObject.Find("Inapp Energija2").GetComponent<Animation>().Play("Inapp Dolazi");
									ContinueButton.GetComponent<Animation>()["VelikoPlayDugme"].normalizedTime = 0;
									ContinueButton.GetComponent<Animation>()["VelikoPlayDugme"].speed = 1;
									ContinueButton.GetComponent<Animation>().Play("VelikoPlayDugme");
									player4.transform.GetChild(0).GetChild(0).GetChild(0).FindChild("Pozicija").GetComponent<ParticleSystem>().Play();
									player3.transform.GetChild(0).GetChild(0).GetChild(0).FindChild("Pozicija").GetComponent<ParticleSystem>().Play();
									player2.transform.GetChild(0).GetChild(0).GetChild(0).FindChild("Pozicija").GetComponent<ParticleSystem>().Play();
									dugmePauza.transform.parent.GetComponent<Animation>().Play("dugmePauza");
									dugmePauza.transform.GetComponent<BoxCollider>().enabled = true;
									GameObject.Find("Dugmici pozicija igraca").GetComponent<Animation>().enabled = true;
									GameObject.Find("Dugmici pozicija igraca").GetComponent<Animation>().Play("igracianim");
								}
								// A click on the panel body only raises waitEn2. Nothing in this
								// method reads that flag.
								if (pressed.name == "Inapp Energija2")
								{
									waitEn2 = true;
								}
							}
						}
					}
					else if (InAppOut)
					{
						if (Input.GetKeyUp(KeyCode.Escape))
						{
							if (InAppOut)
							{
								// Resources.UnloadUnusedAssets frees loaded assets that nothing
								// references any more, such as textures loaded for the shop.
								Resources.UnloadUnusedAssets();
								InAppOut = false;
								GameObject.Find("Inapp kolca").GetComponent<Animation>()["Inapp Dolazi"].normalizedTime = 1;
								GameObject.Find("Inapp kolca").GetComponent<Animation>()["Inapp Dolazi"].speed = -1;
								GameObject.Find("Inapp kolca").GetComponent<Animation>().Play("Inapp Dolazi");

								if (waitForContinue)
								{
									ContinueButton.GetComponent<Animation>()["VelikoPlayDugme"].normalizedTime = 0;
									ContinueButton.GetComponent<Animation>()["VelikoPlayDugme"].speed = 1;
									ContinueButton.GetComponent<Animation>().Play("VelikoPlayDugme");
								}
							}
							else
							{
								minimizingInApp = true;
								inAppHolder.GetComponent<Animation>()["Inapp Dolazi"].speed = -1;
								inAppHolder.GetComponent<Animation>()["Inapp Dolazi"].normalizedTime = 1;
								inAppHolder.GetComponent<Animation>().Play("Inapp Dolazi");
								InAppOut = false;
							}
						}
						if (Input.GetMouseButtonDown(0))
						{
							clickedOn = RaycastFunct(Input.mousePosition);
							if (clickedOn != null)
							{
								AnimateButton(clickedOn, 1);

							}
						}
						if (Input.GetMouseButtonUp(0))
						{
							GameObject pressed = RaycastFunct(Input.mousePosition);
							if (clickedOn != null)
							{


								AnimateButton(clickedOn, 2);
							}
							if (pressed != null)
							{
								if (pressed.name == "Dugme back inapp")
								{
									if (InAppOut)
									{
										Resources.UnloadUnusedAssets();
										InAppOut = false;
										GameObject.Find("Inapp kolca").GetComponent<Animation>()["Inapp Dolazi"].normalizedTime = 1;
										GameObject.Find("Inapp kolca").GetComponent<Animation>()["Inapp Dolazi"].speed = -1;
										GameObject.Find("Inapp kolca").GetComponent<Animation>().Play("Inapp Dolazi");

										if (waitForContinue)
										{
											ContinueButton.GetComponent<Animation>()["VelikoPlayDugme"].normalizedTime = 0;
											ContinueButton.GetComponent<Animation>()["VelikoPlayDugme"].speed = 1;
											ContinueButton.GetComponent<Animation>().Play("VelikoPlayDugme");
										}
									}
									else
									{
										minimizingInApp = true;
										inAppHolder.GetComponent<Animation>()["Inapp Dolazi"].speed = -1;
										inAppHolder.GetComponent<Animation>()["Inapp Dolazi"].normalizedTime = 1;
										inAppHolder.GetComponent<Animation>().Play("Inapp Dolazi");
										InAppOut = false;
									}

								}
								// Store purchases are sent with SendMessage("Buy", id) to the
								// object named "StartUpGameObject(Clone)". The energy product is
								// only offered when energy is not unlimited.
								if (pressed.name == "Inapp Energija")
								{
									if (!PlayerInfo.unlimitedEnergy)
									{
										GameObject.Find("StartUpGameObject(Clone)").SendMessage("Buy", "GeoQuiz3D-Energy");
									}

								}
								if (pressed.name == "Inapp paket manji2")
								{

									GameObject.Find("StartUpGameObject(Clone)").SendMessage("Buy", "GeoQuiz3D-Traps");

								}
								if (pressed.name == "Inapp paket manji")
								{
									GameObject.Find("StartUpGameObject(Clone)").SendMessage("Buy", "GeoQuiz3D-Helps");

								}
								// "buy coins dugme" opens the coin shop animation unless noSaloni
								// is set.
								if (pressed.name == "buy coins dugme" && !noSaloni)
								{
									StartCoroutine(saloniAnim());
								}
								// "buy ?" costs 10 coins for one removeQuestion. Each item button
								// below follows the same pattern. If coins are enough, it takes
								// the price, emits coin particles, raises the count, refreshes
								// every label that shows it, plays the button's first child
								// animation, and saves. Otherwise it opens the coin shop through
								// saloniAnim unless noSaloni is set.
								if (pressed.name == "buy ?")
								{
									if (PlayerInfo.coins >= 10)
									{
										PlayerInfo.removeQuestion += 1;
										GameObject.Find("removeNum").GetComponent<TextMesh>().text = PlayerInfo.removeQuestion.ToString();
										GameObject.Find("pitanjeTekst").GetComponent<TextMesh>().text = PlayerInfo.removeQuestion.ToString();
										PlayerInfo.coins -= 10;
										coinspartikli.Emit(5);
										if (MenuScript.soundOn)
										{
											GameObject.Find("coinsZvuk").GetComponent<AudioSource>().Play();
										}
										coinsText.text = coinsText4.text = coinsText3.text = PlayerInfo.coins.ToString();
										coinsText.text = coinsText4.text = coinsText3.text = PlayerInfo.coins.ToString();
										// The pressed button is looked up again by its name, and
										// the first TextMesh in its children shows the new count.
										GameObject.Find(pressed.name).GetComponentInChildren<TextMesh>().text = PlayerInfo.removeQuestion.ToString();
										GameObject.Find(pressed.name).transform.GetChild(0).GetComponent<Animation>().Play();

										PlayerPrefs.SetInt("coins", PlayerInfo.coins);
										PlayerPrefs.SetInt("removeQuestion", PlayerInfo.removeQuestion);
										PlayerPrefs.Save();
									}
									else if (!noSaloni)
									{
										StartCoroutine(saloniAnim());
									}

								}
								// In this shop a stop costs 50 coins. Unlike "buy stop2", it is
								// stored for later and not used at once.
								if (pressed.name == "buy stop")
								{
									if (PlayerInfo.coins >= 50)
									{
										PlayerInfo.coins -= 50;
										coinspartikli.Emit(15);
										if (MenuScript.soundOn)
										{
											GameObject.Find("coinsZvuk").GetComponent<AudioSource>().Play();
										}

										PlayerInfo.stops += 1;
										coinsText.text = coinsText4.text = coinsText3.text = PlayerInfo.coins.ToString();
										coinsText.text = coinsText4.text = coinsText3.text = PlayerInfo.coins.ToString();
										GameObject.Find("stopNum").GetComponent<TextMesh>().text = PlayerInfo.stops.ToString();
										GameObject.Find(pressed.name).GetComponentInChildren<TextMesh>().text = PlayerInfo.stops.ToString();
										GameObject.Find(pressed.name).transform.GetChild(0).GetComponent<Animation>().Play();
										GameObject.Find("stopTekst").GetComponent<TextMesh>().text = PlayerInfo.stops.ToString();

										PlayerPrefs.SetInt("coins", PlayerInfo.coins);
										PlayerPrefs.SetInt("stops", PlayerInfo.stops);
										PlayerPrefs.Save();
									}
									else if (!noSaloni)
									{
										StartCoroutine(saloniAnim());
									}

								}
								// A slow costs 30 coins here and is stored. "slowTekst" and
								// "slowNum" both show the count.
								if (pressed.name == "buy slow")
								{
									if (PlayerInfo.coins >= 30)
									{
										PlayerInfo.coins -= 30;
										coinspartikli.Emit(10);
										if (MenuScript.soundOn)
										{
											GameObject.Find("coinsZvuk").GetComponent<AudioSource>().Play();
										}
										PlayerInfo.slowDowns += 1;
										coinsText.text = coinsText4.text = coinsText3.text = PlayerInfo.coins.ToString();
										coinsText.text = coinsText4.text = coinsText3.text = PlayerInfo.coins.ToString();

										PlayerPrefs.SetInt("coins", PlayerInfo.coins);
										GameObject.Find(pressed.name).GetComponentInChildren<TextMesh>().text = PlayerInfo.slowDowns.ToString();
										GameObject.Find(pressed.name).transform.GetChild(0).GetComponent<Animation>().Play();
										GameObject.Find("slowTekst").GetComponent<TextMesh>().text = PlayerInfo.slowDowns.ToString();
										GameObject.Find("slowNum").GetComponent<TextMesh>().text = PlayerInfo.slowDowns.ToString();
										PlayerPrefs.SetInt("slowDowns", PlayerInfo.slowDowns);
										PlayerPrefs.Save();
									}
									else if (!noSaloni)
									{
										StartCoroutine(saloniAnim());
									}

								}
								// A token costs 10 coins. Tokens are what "Aparat play" spends.
								if (pressed.name == "buy token")
								{
									if (PlayerInfo.coins >= 10)
									{
										PlayerInfo.coins -= 10;
										coinspartikli.Emit(5);
										if (MenuScript.soundOn)
										{
											GameObject.Find("coinsZvuk").GetComponent<AudioSource>().Play();
										}

										PlayerInfo.tokens += 1;
										coinsText.text = coinsText4.text = coinsText3.text = PlayerInfo.coins.ToString();
										coinsText.text = coinsText4.text = coinsText3.text = PlayerInfo.coins.ToString();
										GameObject.Find(pressed.name).GetComponentInChildren<TextMesh>().text = PlayerInfo.tokens.ToString();
										GameObject.Find(pressed.name).transform.GetChild(0).GetComponent<Animation>().Play();
										GameObject.Find("tokenNum").GetComponent<TextMesh>().text = PlayerInfo.tokens.ToString();

										PlayerPrefs.SetInt("coins", PlayerInfo.coins);
										PlayerPrefs.SetInt("tokens", PlayerInfo.tokens);
										PlayerPrefs.Save();
									}
									else if (!noSaloni)
									{
										StartCoroutine(saloniAnim());
									}

								}
								// "buy turbo" costs 40 coins and adds one to speedUps, shown in
								// "speedNum" and "2xTekst".
								if (pressed.name == "buy turbo")
								{
									if (PlayerInfo.coins >= 40)
									{
										PlayerInfo.coins -= 40;
										coinspartikli.Emit(10);
										PlayerInfo.speedUps += 1;
										if (MenuScript.soundOn)
										{
											GameObject.Find("coinsZvuk").GetComponent<AudioSource>().Play();
										}
										GameObject.Find("speedNum").GetComponent<TextMesh>().text = PlayerInfo.speedUps.ToString();
										GameObject.Find("2xTekst").GetComponent<TextMesh>().text = PlayerInfo.speedUps.ToString();
										coinsText.text = coinsText4.text = coinsText3.text = PlayerInfo.coins.ToString();
										coinsText.text = coinsText4.text = coinsText3.text = PlayerInfo.coins.ToString();
										PlayerPrefs.SetInt("coins", PlayerInfo.coins);
										GameObject.Find(pressed.name).GetComponentInChildren<TextMesh>().text = PlayerInfo.speedUps.ToString();
										GameObject.Find(pressed.name).transform.GetChild(0).GetComponent<Animation>().Play();
										PlayerPrefs.SetInt("speedUps", PlayerInfo.speedUps);
										PlayerPrefs.Save();
									}
									else if (!noSaloni)
									{
										StartCoroutine(saloniAnim());
									}

								}
								// Only offered below 25 energy. The cost is 2 coins per missing
								// point: energy 18 gives (25 − 18) × 2 = 14 coins. The clamp to
								// 0–50 keeps the charge between nothing and the cost of a full
								// bar. Energy is then set to exactly 25, and every energy view is
								// set to full.
								if (pressed.name == "buy energy" && PlayerInfo.energy < 25)
								{
									if (PlayerInfo.coins >= (25 - PlayerInfo.energy) * 2)
									{
										PlayerInfo.coins -= Mathf.Clamp((25 - PlayerInfo.energy) * 2, 0, 50);

										PlayerInfo.energy = 25;
										GameObject.Find("fillEnergyHolder").GetComponent<Animation>().Play();
										EnergyHolder.localScale = new Vector3(1, PlayerInfo.energy / 25f, 1);
										GameObject.Find("energyText").GetComponent<TextMesh>().text = PlayerInfo.energy + "/25";
										coinsText.text = coinsText4.text = coinsText3.text = PlayerInfo.coins.ToString();
										coinspartikli.Emit(7);
										if (MenuScript.soundOn)
										{
											GameObject.Find("coinsZvuk").GetComponent<AudioSource>().Play();
										}
										GameObject.Find("EnergyBar").transform.localScale = new Vector3(1, 1, 1);
										GameObject.Find("EnergyBar").transform.GetChild(0).GetComponent<Renderer>().material.mainTextureScale = new Vector2(1, 1);
										EnergyHolder.localScale = new Vector3(1, 1, 1);
										PlayerInfo.energy = 25;
										GameObject.Find("EnergyLeftText").GetComponent<TextMesh>().text = "25/25";
										PlayerPrefs.SetInt("coins", PlayerInfo.coins);
										PlayerPrefs.SetInt("energy", PlayerInfo.energy);
										PlayerPrefs.Save();
									}
									else if (!noSaloni)
									{
										StartCoroutine(saloniAnim());
									}
								}
								// A shortcut costs 50 coins here and is stored. "BrojPrecica"
								// shows the price "50@" when the count is 0 or below, and the
								// count otherwise.
								if (pressed.name == "buy shortcut")
								{
									if (PlayerInfo.coins >= 50)
									{
										PlayerInfo.coins -= 50;
										coinspartikli.Emit(15);
										if (MenuScript.soundOn)
										{
											GameObject.Find("coinsZvuk").GetComponent<AudioSource>().Play();
										}
										coinsText.text = coinsText4.text = coinsText3.text = PlayerInfo.coins.ToString();
										PlayerInfo.shortcuts += 1;
										coinsText.text = coinsText4.text = coinsText3.text = PlayerInfo.coins.ToString();
										GameObject.Find("shortcutNum").GetComponent<TextMesh>().text = PlayerInfo.shortcuts.ToString();
										GameObject.Find("BrojPrecica").GetComponent<TextMesh>().text = PlayerInfo.shortcuts <= 0 ? "50@" : PlayerInfo.shortcuts.ToString();

										PlayerPrefs.SetInt("coins", PlayerInfo.coins);
										PlayerPrefs.SetInt("shortcuts", PlayerInfo.shortcuts);
										PlayerPrefs.Save();
									}
									else if (!noSaloni)
									{
										StartCoroutine(saloniAnim());
									}

								}
								// The three free-coin buttons hand off to other code: "buy coins1"
								// calls an Android-side method by name, "buy coins2" opens the
								// plugin's offer screen, and "buy coins3" starts the CMS "Reward"
								// action.
								if (pressed.name == "buy coins1")
								{
									AndroidExtension.CallMethod("GetJar");
								}
								if (pressed.name == "buy coins2")
								{
									TapjoyPlugin.ShowOffers();
								}
								if (pressed.name == "buy coins3")
								{
									ZenvirixCMS.Instance.StartCMSAction("Reward");
								}
							}
						}
					}
					else if (profilOut)
					{
						if (Input.GetMouseButtonDown(0))
						{
							if (!kraj)
							{

								clickedOn = RaycastFunct(Input.mousePosition);
								if (clickedOn != null)
								{

									AnimateButton(clickedOn, 1);

									// Each help button sets stopEverything and fills helpHolder
									// with NapraviTekstPitanja(tekstovi[n], size): Casino → 12,
									// Kompas → 13, Pitanje → 11, Turbo → 10, Stop → 9, Slow → 8.
									// The holder is moved to the button and its clip plays forward
									// from 0. Because stopEverything is now true, later frames
									// skip the whole mode ladder, and the release branch at the
									// end of this method hides the holder.
									if (clickedOn.name == "DugmeHelpCasino")
									{
										stopEverything = true;
										// The second argument to NapraviTekstPitanja is 8 for the
										// language codes "_jp", "_zh" and "_ko", and 13 for every
										// other code in izabraniJezik.
										helpHolder.GetComponentInChildren<TextMesh>().text = NapraviTekstPitanja(tekstovi[12], JeziciAnimacije.izabraniJezik != "_jp" && JeziciAnimacije.izabraniJezik != "_zh" && JeziciAnimacije.izabraniJezik != "_ko" ? 13 : 8);
										helpHolder.transform.position = clickedOn.transform.position;
										helpHolder.GetComponent<Animation>()["HelpHolder"].speed = 1;
										helpHolder.GetComponent<Animation>()["HelpHolder"].normalizedTime = 0;
										helpHolder.GetComponent<Animation>().Play("HelpHolder");
									}
									if (clickedOn.name == "DugmeHelpKompas")
									{
										stopEverything = true;
										helpHolder.GetComponentInChildren<TextMesh>().text = NapraviTekstPitanja(tekstovi[13], JeziciAnimacije.izabraniJezik != "_jp" && JeziciAnimacije.izabraniJezik != "_zh" && JeziciAnimacije.izabraniJezik != "_ko" ? 13 : 8);
										helpHolder.transform.position = clickedOn.transform.position;
										helpHolder.GetComponent<Animation>()["HelpHolder"].speed = 1;
										helpHolder.GetComponent<Animation>()["HelpHolder"].normalizedTime = 0;
										helpHolder.GetComponent<Animation>().Play("HelpHolder");
									}
									if (clickedOn.name == "DugmeHelpPitanje")
									{
										stopEverything = true;
										helpHolder.GetComponentInChildren<TextMesh>().text = NapraviTekstPitanja(tekstovi[11], JeziciAnimacije.izabraniJezik != "_jp" && JeziciAnimacije.izabraniJezik != "_zh" && JeziciAnimacije.izabraniJezik != "_ko" ? 13 : 8);
										helpHolder.transform.position = clickedOn.transform.position;
										helpHolder.GetComponent<Animation>()["HelpHolder"].speed = 1;
										helpHolder.GetComponent<Animation>()["HelpHolder"].normalizedTime = 0;
										helpHolder.GetComponent<Animation>().Play("HelpHolder");
									}
									if (clickedOn.name == "DugmeHelpTurbo")
									{
										stopEverything = true;
										helpHolder.GetComponentInChildren<TextMesh>().text = NapraviTekstPitanja(tekstovi[10], JeziciAnimacije.izabraniJezik != "_jp" && JeziciAnimacije.izabraniJezik != "_zh" && JeziciAnimacije.izabraniJezik != "_ko" ? 13 : 8);
										helpHolder.transform.position = clickedOn.transform.position;
										helpHolder.GetComponent<Animation>()["HelpHolder"].speed = 1;
										helpHolder.GetComponent<Animation>()["HelpHolder"].normalizedTime = 0;
										helpHolder.GetComponent<Animation>().Play("HelpHolder");
									}
									if (clickedOn.name == "DugmeHelpStop")
									{
										stopEverything = true;
										helpHolder.GetComponentInChildren<TextMesh>().text = NapraviTekstPitanja(tekstovi[9], JeziciAnimacije.izabraniJezik != "_jp" && JeziciAnimacije.izabraniJezik != "_zh" && JeziciAnimacije.izabraniJezik != "_ko" ? 13 : 8);
										helpHolder.transform.position = clickedOn.transform.position;
										helpHolder.GetComponent<Animation>()["HelpHolder"].speed = 1;
										helpHolder.GetComponent<Animation>()["HelpHolder"].normalizedTime = 0;
										helpHolder.GetComponent<Animation>().Play("HelpHolder");
									}
									if (clickedOn.name == "DugmeHelpSlow")
									{
										stopEverything = true;
										helpHolder.GetComponentInChildren<TextMesh>().text = NapraviTekstPitanja(tekstovi[8], JeziciAnimacije.izabraniJezik != "_jp" && JeziciAnimacije.izabraniJezik != "_zh" && JeziciAnimacije.izabraniJezik != "_ko" ? 13 : 8);
										helpHolder.transform.position = clickedOn.transform.position;
										helpHolder.GetComponent<Animation>()["HelpHolder"].speed = 1;
										helpHolder.GetComponent<Animation>()["HelpHolder"].normalizedTime = 0;
										helpHolder.GetComponent<Animation>().Play("HelpHolder");
									}
								}
							}
						}

						if (Input.GetKeyUp(KeyCode.Escape))
						{
							if (!profilOut)
							{
								if (waitForContinue)
								{
									GameObject.Find("shortcutNum").GetComponent<TextMesh>().text = PlayerInfo.shortcuts.ToString();
									GameObject.Find("removeNum").GetComponent<TextMesh>().text = PlayerInfo.removeQuestion.ToString();
									GameObject.Find("slowNum").GetComponent<TextMesh>().text = PlayerInfo.slowDowns.ToString();
									GameObject.Find("speedNum").GetComponent<TextMesh>().text = PlayerInfo.speedUps.ToString();
									GameObject.Find("stopNum").GetComponent<TextMesh>().text = PlayerInfo.stops.ToString();
									GameObject.Find("Plane20Net").GetComponent<MeshRenderer>().enabled = JeziciAnimacije.cantFindConnection;

									MenuScript.namesList = GetComponent<XMLParser>().retunrNamesTexts();

									GameObject.Find("Meni profil").GetComponent<Animation>()["leaderBoard"].layer = 7;
									GameObject.Find("Meni profil").GetComponent<Animation>()["leaderBoard"].speed = 0;
									GameObject.Find("Meni profil").GetComponent<Animation>()["leaderBoard"].normalizedTime = 0;
									GameObject.Find("Meni profil").GetComponent<Animation>().Play("leaderBoard");
									MenuScript.levelList[0] = (PlayerInfo.level + 2) + "";
									MenuScript.levelList[1] = (PlayerInfo.level + 1) + "";
									MenuScript.levelList[2] = (PlayerInfo.level + 1) + "";
									MenuScript.levelList[3] = PlayerInfo.level + "";
									MenuScript.levelList[4] = Mathf.Clamp(PlayerInfo.level - 1, 0, 50000) + "";
									ContinueButton.GetComponent<Animation>()["VelikoPlayDugme"].normalizedTime = 1;
									ContinueButton.GetComponent<Animation>()["VelikoPlayDugme"].speed = -3;
									ContinueButton.GetComponent<Animation>().Play("VelikoPlayDugme");
									GameObject.Find("P1").transform.FindChild("level").GetComponent<TextMesh>().text = "[" + PlayerInfo.level + "]";
									GameObject.Find("P1").transform.FindChild("name").GetComponent<TextMesh>().text = MenuScript.namesList[0];
									GameObject.Find("P1").transform.FindChild("Poz").GetComponent<TextMesh>().text = (MenuScript.pozicija - 3) + ".";
									GameObject.Find("P2").transform.FindChild("level").GetComponent<TextMesh>().text = "[" + PlayerInfo.level + "]";
									GameObject.Find("P2").transform.FindChild("name").GetComponent<TextMesh>().text = MenuScript.namesList[1];
									GameObject.Find("P2").transform.FindChild("Poz").GetComponent<TextMesh>().text = (MenuScript.pozicija - 2) + ".";
									GameObject.Find("P3").transform.FindChild("level").GetComponent<TextMesh>().text = "[" + PlayerInfo.level + "]";
									GameObject.Find("P3").transform.FindChild("name").GetComponent<TextMesh>().text = MenuScript.namesList[2];
									GameObject.Find("P3").transform.FindChild("Poz").GetComponent<TextMesh>().text = (MenuScript.pozicija - 1) + ".";
									GameObject.Find("P4").transform.FindChild("level").GetComponent<TextMesh>().text = "[" + PlayerInfo.level + "]";
									GameObject.Find("P4").transform.FindChild("name").GetComponent<TextMesh>().text = PlayerInfo.name;
									GameObject.Find("P4").transform.FindChild("Poz").GetComponent<TextMesh>().text = (MenuScript.pozicija) + ".";
									GameObject.Find("P5").transform.FindChild("level").GetComponent<TextMesh>().text = "[" + PlayerInfo.level + "]";
									GameObject.Find("P5").transform.FindChild("name").GetComponent<TextMesh>().text = MenuScript.namesList[3];
									GameObject.Find("P5").transform.FindChild("Poz").GetComponent<TextMesh>().text = (MenuScript.pozicija + 1) + ".";
									GameObject.Find("P6").transform.FindChild("level").GetComponent<TextMesh>().text = "[" + PlayerInfo.level + "]";
									GameObject.Find("P6").transform.FindChild("name").GetComponent<TextMesh>().text = MenuScript.namesList[4];
									GameObject.Find("P6").transform.FindChild("Poz").GetComponent<TextMesh>().text = (MenuScript.pozicija + 2) + ".";

									GameObject.Find("MimiLevel").GetComponent<TextMesh>().text = "[" + (int.Parse(MenuScript.firstList[0]) + Mathf.Clamp(PlayerInfo.level - int.Parse(MenuScript.firstList[0]), 0, 100) + 2) + "]";
									GameObject.Find("Mimi").GetComponent<TextMesh>().text = MenuScript.firstNames[0];
									GameObject.Find("SaleLevel").GetComponent<TextMesh>().text = "[" + (int.Parse(MenuScript.firstList[1]) + Mathf.Clamp(PlayerInfo.level - int.Parse(MenuScript.firstList[1]), 0, 100) + 2) + "]";
									GameObject.Find("Sale").GetComponent<TextMesh>().text = MenuScript.firstNames[1];
									GameObject.Find("IlijaLevel").GetComponent<TextMesh>().text = "[" + (int.Parse(MenuScript.firstList[2]) + Mathf.Clamp(PlayerInfo.level - int.Parse(MenuScript.firstList[2]), 0, 100) + 2) + "]";
									GameObject.Find("Ilija").GetComponent<TextMesh>().text = MenuScript.firstNames[2];

									GameObject.Find("Meni profil").GetComponent<Animation>().enabled = true;
									GameObject.Find("Meni profil").GetComponent<Animation>().Play("Meni profil se otvara");
									profilOut = true;
								}
								else if (shareQuestion)
								{
									shareQuestion = false;
									GameObject.Find("shareQuestion").GetComponent<Animation>()["rateApp"].normalizedTime = 1;
									GameObject.Find("shareQuestion").GetComponent<Animation>()["rateApp"].speed = -1;
									GameObject.Find("shareQuestion").GetComponent<Animation>().Play("rateApp");
								}
							}
							else
							{
								// Escape closes the profile menu: it plays the close clip from the
								// start, clears profilOut and outLeaderboard, and replays the
								// continue button unless the game is paused.
								GameObject.Find("Meni profil").GetComponent<Animation>().enabled = true;
								GameObject.Find("Meni profil").GetComponent<Animation>()["Meni profil se zatvara"].speed = 1;
								GameObject.Find("Meni profil").GetComponent<Animation>()["Meni profil se zatvara"].normalizedTime = 0;
								GameObject.Find("Meni profil").GetComponent<Animation>().Play("Meni profil se zatvara");
								profilOut = false;
								outLeaderboard = false;
								if (!pauzirano)
								{
									ContinueButton.GetComponent<Animation>()["VelikoPlayDugme"].normalizedTime = 0;
									ContinueButton.GetComponent<Animation>()["VelikoPlayDugme"].speed = 1;
									ContinueButton.GetComponent<Animation>().Play("VelikoPlayDugme");
								}
							}
						}
						if (Input.GetMouseButtonUp(0))
						{
							if (!kraj)
							{
								// If a help bubble is still showing, the release hides it by
								// reversing "HelpHolder" from its end before the pressed button is
								// handled.
								if (stopEverything)
								{
									stopEverything = false;
									helpHolder.GetComponent<Animation>()["HelpHolder"].speed = -1;
									helpHolder.GetComponent<Animation>()["HelpHolder"].normalizedTime = 1;
									helpHolder.GetComponent<Animation>().Play("HelpHolder");
								}

								GameObject pressed = RaycastFunct(Input.mousePosition);
								if (clickedOn != null)
								{


									AnimateButton(clickedOn, 2);
								}
								if (pressed != null)
								{

									// "Dugme quit" saves energy and the current date fields
									// (minute, hour, year, day, month) twice, each time followed
									// by Save. It then serializes the achievements, schedules
									// Android notifications, and starts the CMS "Exit" action.
									if (pressed.name == "Dugme quit")
									{
										PlayerPrefs.SetInt("energy", PlayerInfo.energy);
										PlayerPrefs.SetInt("energy", PlayerInfo.energy);
										PlayerPrefs.SetInt("minutes", JeziciAnimacije.currentDate.Minute);
										PlayerPrefs.SetInt("hours", JeziciAnimacije.currentDate.Hour);
										PlayerPrefs.SetInt("year", JeziciAnimacije.currentDate.Year);
										PlayerPrefs.SetInt("day", JeziciAnimacije.currentDate.Day);
										PlayerPrefs.SetInt("month", JeziciAnimacije.currentDate.Month);


										PlayerPrefs.Save();
										Debug.Log("cuvam energiju");

										PlayerPrefs.SetInt("energy", PlayerInfo.energy);

										PlayerPrefs.SetInt("minutes", JeziciAnimacije.currentDate.Minute);
										PlayerPrefs.SetInt("hours", JeziciAnimacije.currentDate.Hour);
										PlayerPrefs.SetInt("year", JeziciAnimacije.currentDate.Year);
										PlayerPrefs.SetInt("day", JeziciAnimacije.currentDate.Day);
										PlayerPrefs.SetInt("month", JeziciAnimacije.currentDate.Month);


										Debug.Log(JeziciAnimacije.currentDate.ToString());
										PlayerPrefs.Save();
										string s = string.Empty;

										int i;
										for (i = 0; i < MenuScript.achievments.Length - 1;i++)
										{
											s += MenuScript.achievments[i].ToString() + "|";
										}
										s += MenuScript.achievments[i].ToString();
										PlayerPrefs.SetString("achievements", s);
										PlayerPrefs.Save();
										


										// A reminder is scheduled only below 24 energy. The call
										// goes through the current activity of the Android
										// UnityPlayer class, and the delay argument is 120 × (25 −
										// energy). Energy 10 gives 1800. Both using statements
										// dispose the Java references when the block ends.
										if (PlayerInfo.energy < 24)
										{
											using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
											using (AndroidJavaObject AJO = jc.GetStatic<AndroidJavaObject>("currentActivity"))
											{ AJO.Call("sendNotification", "Your energy is full. You can Play Now!", (120 * (25 - PlayerInfo.energy)), 2); }
										}

										// The extra-coins notifications need four things: a
										// "GetPast" key, no "WaitForIt" key, "GetPast" equal to
										// "0", and a stored day, month or year that differs from
										// currentDate. Two notifications are then sent, with delay
										// arguments 5 and 60 × 60 × 3 = 10800.
										int checkExtraCoinsDan = 0, checkExtraCoinsMesec = 0, checkExtraCoinsGodina = 0;
										if (PlayerPrefs.HasKey("GetPast") && !PlayerPrefs.HasKey("WaitForIt"))
										{
											Debug.Log("Woot1");
											if (PlayerPrefs.GetString("GetPast") == "0")
											{
												Debug.Log("Woot2");
												checkExtraCoinsDan = PlayerPrefs.GetInt("checkExtraCoinsDan");
												checkExtraCoinsMesec = PlayerPrefs.GetInt("checkExtraCoinsMesec");
												checkExtraCoinsGodina = PlayerPrefs.GetInt("checkExtraCoinsGodina");

												if (checkExtraCoinsGodina != JeziciAnimacije.currentDate.Year || checkExtraCoinsMesec != JeziciAnimacije.currentDate.Month || checkExtraCoinsDan != JeziciAnimacije.currentDate.Day)
												{

													
													using (AndroidJavaClass jc2 = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
													using (AndroidJavaObject AJO = jc2.GetStatic<AndroidJavaObject>("currentActivity"))
													{ AJO.Call("sendNotification", "You will get 50 extra coins in 3 hours!", 5, 0); }

													Debug.Log("Woot3");

													using (AndroidJavaClass jc3 = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
													using (AndroidJavaObject AJO = jc3.GetStatic<AndroidJavaObject>("currentActivity"))
													{ AJO.Call("sendNotification", "Your 50 extra coins are ready!", (60 * 60 * 3), 1); }

													// "GetPast" is replaced with the tick count of
													// currentDate plus 3 hours. Later quits therefore
													// fail the == "0" test and do not schedule the
													// notifications again.
													PlayerPrefs.SetString("GetPast", JeziciAnimacije.currentDate.AddHours(3).Ticks.ToString());

													Debug.Log("Woot");
													PlayerPrefs.Save();
												}

											}
										}
										ZenvirixCMS.Instance.StartCMSAction("Exit");
									}
									// "Dugme main" saves the XML lists and energy, closes the
									// profile, sends the player buttons and the bag off screen,
									// and plays LogOff forward. It sets disconectBool, so the
									// disconnect prompt branch handles the following frames.
									// Level, experience and date fields are also saved, and
									// KarakterAnimator is stopped. The character shows "Karakter
									// tuzan".
									if (pressed.name == "Dugme main")
									{
										GetComponent<XMLParser>().saveLists();
										PlayerPrefs.SetInt("energy", PlayerInfo.energy);
										GameObject.Find("Meni profil").GetComponent<Animation>().enabled = true;
										GameObject.Find("Meni profil").GetComponent<Animation>()["Meni profil se zatvara"].speed = 1;
										GameObject.Find("Meni profil").GetComponent<Animation>()["Meni profil se zatvara"].normalizedTime = 0;
										GameObject.Find("Meni profil").GetComponent<Animation>().Play("Meni profil se zatvara");
										profilOut = false;
										outLeaderboard = false;

										GameObject.Find("Dugmici pozicija igraca").GetComponent<Animation>().enabled = true;
										GameObject.Find("Dugmici pozicija igraca").GetComponent<Animation>().Play("igracianimOdlaze");
										GamePlayTorba.GetComponent<Animation>().enabled = true;
										GamePlayTorba.GetComponent<Animation>().Play("torbaanimacijaOdlazi");
										GameObject.Find("Disconect ikone").GetComponent<Animation>()["LogOff"].speed = 1;
										GameObject.Find("Disconect ikone").GetComponent<Animation>()["LogOff"].normalizedTime = 0;
										GameObject.Find("Disconect ikone").GetComponent<Animation>().Play("LogOff");
										disconectBool = true;


										GameObject.Find("Karakter telo").GetComponent<Animation>().Play("Karakter tuzan");
										PlayerPrefs.SetInt("minutes", JeziciAnimacije.currentDate.Minute);
										PlayerPrefs.SetInt("level", PlayerInfo.level);
										PlayerPrefs.SetInt("expiriance", PlayerInfo.expiriance);
										PlayerPrefs.SetInt("totalExpiriance", PlayerInfo.totalExpiriance);
										PlayerPrefs.Save();

										PlayerPrefs.SetInt("minutes", JeziciAnimacije.currentDate.Minute);
										PlayerPrefs.SetInt("hours", JeziciAnimacije.currentDate.Hour);
										PlayerPrefs.SetInt("year", JeziciAnimacije.currentDate.Year);
										PlayerPrefs.SetInt("day", JeziciAnimacije.currentDate.Day);
										PlayerPrefs.SetInt("month", JeziciAnimacije.currentDate.Month);

										PlayerPrefs.Save();
										StopCoroutine("KarakterAnimator");
									}
									// "Dugme back profil" replays the continue button only when
									// the game is not paused and the "Loading" animation is not
									// playing, so it does not appear over a load.
									if (pressed.name == "Dugme back profil")
									{

										GameObject.Find("Meni profil").GetComponent<Animation>().enabled = true;
										GameObject.Find("Meni profil").GetComponent<Animation>()["Meni profil se zatvara"].speed = 1;
										GameObject.Find("Meni profil").GetComponent<Animation>()["Meni profil se zatvara"].normalizedTime = 0;
										GameObject.Find("Meni profil").GetComponent<Animation>().Play("Meni profil se zatvara");
										profilOut = false;
										outLeaderboard = false;
										if (!pauzirano && !GameObject.Find("Loading").GetComponent<Animation>().isPlaying)
										{
											ContinueButton.GetComponent<Animation>()["VelikoPlayDugme"].normalizedTime = 0;
											ContinueButton.GetComponent<Animation>()["VelikoPlayDugme"].speed = 1;
											ContinueButton.GetComponent<Animation>().Play("VelikoPlayDugme");
										}
									}
									// The leaderboard sheet toggles. When it is closed, the clip
									// plays forward from 0. When it is open, it plays backward
									// from 1. outLeaderboard is read for direction and sound
									// before it is flipped, so the flip must stay last.
									if (pressed.name == "Dugme leaderboard")
									{
										GameObject.Find("Meni profil").GetComponent<Animation>()["leaderBoard"].speed = (outLeaderboard ? -1 : 1);
										GameObject.Find("Meni profil").GetComponent<Animation>()["leaderBoard"].normalizedTime = (outLeaderboard ? 1 : 0);
										GameObject.Find("Meni profil").GetComponent<Animation>().Play("leaderBoard");
										if (MenuScript.soundOn)
										{
											if (!outLeaderboard)
											{
												GameObject.Find("openBook").GetComponent<AudioSource>().Play();
											}
											else
											{
												GameObject.Find("closeProfile").GetComponent<AudioSource>().Play();
											}
										}
										outLeaderboard = !outLeaderboard;
									}
									// Clicking the leaderboard background always closes the sheet:
									// reverse playback from 1 and outLeaderboard false.
									if (pressed.name == "Leaderbord pozadina")
									{
										outLeaderboard = false;
										GameObject.Find("Meni profil").GetComponent<Animation>()["leaderBoard"].speed = -1;
										GameObject.Find("Meni profil").GetComponent<Animation>()["leaderBoard"].normalizedTime = 1;
										GameObject.Find("Meni profil").GetComponent<Animation>().Play("leaderBoard");
										if (MenuScript.soundOn)
										{
											GameObject.Find("closeProfile").GetComponent<AudioSource>().Play();
										}


									}
									// "Inapp dugme" switches from the profile to the shop. Stop
									// clears the profile clips first, so the close clip starts
									// clean from 0. "punjenjeAnim" is posed at frame 0 with speed
									// 0, which holds it still, when energy is limited. InAppOut is
									// set last, so the next frame routes input to the shop branch.
									if (pressed.name == "Inapp dugme")
									{
										ZenvirixCMS.Instance.IsActionLoaded("Reward");
										GameObject.Find("Meni profil").GetComponent<Animation>().Stop();
										GameObject.Find("Meni profil").GetComponent<Animation>().enabled = true;
										GameObject.Find("Meni profil").GetComponent<Animation>()["Meni profil se zatvara"].normalizedTime = 0;
										GameObject.Find("Meni profil").GetComponent<Animation>()["Meni profil se zatvara"].speed = 1;
										GameObject.Find("Meni profil").GetComponent<Animation>().Play("Meni profil se zatvara");
										profilOut = false;
										outLeaderboard = false;
										GameObject.Find("Prodavac telo").GetComponent<Animation>().Play("Prodavac idle");
										profilOut = false;
										GameObject.Find("Inapp kolca").GetComponent<Animation>()["Inapp Dolazi"].normalizedTime = 0;
										GameObject.Find("Inapp kolca").GetComponent<Animation>()["Inapp Dolazi"].speed = 1;
										GameObject.Find("Inapp kolca").GetComponent<Animation>().Play("Inapp Dolazi");
										if (!PlayerInfo.unlimitedEnergy)
										{
											GameObject.Find("fillEnergyHolder").GetComponent<Animation>()["punjenjeAnim"].speed = 0;
											GameObject.Find("fillEnergyHolder").GetComponent<Animation>()["punjenjeAnim"].normalizedTime = 0;
											GameObject.Find("fillEnergyHolder").GetComponent<Animation>().Play("punjenjeAnim");
										}
										InAppOut = true;
									}
								}
							}
						}
					}
					else if (kraj && kraj2)
					{
						if (!flipKartice)
						{
							if (Input.GetMouseButtonDown(0))
							{
								if (!GameObject.Find("KRAJ kartica").GetComponent<Animation>().IsPlaying("KRAJ"))
								{
									GameObject.Find("KRAJ kartica").GetComponent<Animation>().Play("KRAJ flip kartice");
									flipKartice = true;
									if (MenuScript.soundOn)
									{
										GameObject.Find("winCardFlip").GetComponent<AudioSource>().Play();
									}
								}
							}
						}
						else
						{
							// After the flip, presses are ignored while loading. Only "Dugme face"
							// gets the button press animation. Gift objects are handled on
							// release.
							if (Input.GetMouseButtonDown(0))
							{
								if (!loading)
								{
									clickedOn = RaycastFunct(Input.mousePosition);
									if (clickedOn != null)
									{
										if (clickedOn.name == "Dugme face")
										{
											AnimateButton(clickedOn, 1);
										}

									}
								}
							}
							if (Input.GetMouseButtonUp(0))
							{
								GameObject pressed = RaycastFunct(Input.mousePosition);
								if (clickedOn != null)
								{
									if (clickedOn.name == "Dugme face")
									{
										AnimateButton(clickedOn, 2);
									}
								}
								if (pressed != null)
								{
									// Release acts only on the same object that was pressed.
									if (pressed == clickedOn)
									{
										if (pressed.name == "Dugme face")
										{
											GameObject.Find("FacebookManager").GetComponent<FacebookManager>().ShareScore();
										}
										// Any of the three gift objects gives one random item. The
										// picked gift then plays "Poklon izabran" and sets
										// endOnNextClick, so the next click leaves the level.
										if (pressed.name == "poklon1" || pressed.name == "poklon2" || pressed.name == "poklon3")
										{
											if (MenuScript.soundOn)
											{
												GameObject.Find("slotsWin").GetComponent<AudioSource>().Play();
											}
											// Random.Range with int arguments excludes the
											// maximum, so poklonich is 0 to 9. The pairs 0–1, 2–3,
											// 4–5, 6–7 and 8–9 give remove, shortcut, slow, speed
											// and stop, each with a 20% chance. The gift's "Dugme
											// pomoc 2x" child takes the mesh of the matching scene
											// button, so the reward is shown.
											int poklonich = UnityEngine.Random.Range(0, 10);
											if (poklonich < 2)
											{
												pressed.transform.FindChild("Dugme pomoc 2x").GetComponent<MeshFilter>().mesh = GameObject.Find("Dugme remove").transform.GetComponent<MeshFilter>().mesh;
												PlayerInfo.removeQuestion += 1;
												PlayerPrefs.SetInt("removeQuestion", PlayerInfo.removeQuestion);
											}
											else if (poklonich < 4)
											{
												pressed.transform.FindChild("Dugme pomoc 2x").GetComponent<MeshFilter>().mesh = GameObject.Find("Dugme shortcuts").transform.GetComponent<MeshFilter>().mesh;
												PlayerInfo.shortcuts += 1;
												PlayerPrefs.SetInt("shortcuts", PlayerInfo.shortcuts);
											}
											else if (poklonich < 6)
											{
												pressed.transform.FindChild("Dugme pomoc 2x").GetComponent<MeshFilter>().mesh = GameObject.Find("Dugme slow").transform.GetComponent<MeshFilter>().mesh;
												PlayerInfo.slowDowns += 1;
												PlayerPrefs.SetInt("slowDowns", PlayerInfo.slowDowns);
											}
											else if (poklonich < 8)
											{
												pressed.transform.FindChild("Dugme pomoc 2x").GetComponent<MeshFilter>().mesh = GameObject.Find("Dugme speed").transform.GetComponent<MeshFilter>().mesh;
												PlayerInfo.speedUps += 1;
												PlayerPrefs.SetInt("speedUps", PlayerInfo.speedUps);
											}
											else if (poklonich < 10)
											{
												pressed.transform.FindChild("Dugme pomoc 2x").GetComponent<MeshFilter>().mesh = GameObject.Find("Dugme stop").transform.GetComponent<MeshFilter>().mesh;
												PlayerInfo.stops += 1;
												PlayerPrefs.SetInt("stops", PlayerInfo.stops);
											}
											pressed.GetComponent<Animation>().Play("Poklon izabran");
											endOnNextClick = true;
										}
									}
								}
							}
						}
					}
					else if (clickAble)
					{
						if (Input.GetMouseButtonDown(0))
						{
							clickedOn = RaycastFunct(Input.mousePosition);
							if (!kraj)
							{
								if (clickedOn != null)
								{

									AnimateButton(clickedOn, 1);
								}
							}

						}

						if (Input.GetMouseButtonUp(0))
						{
							if (!kraj)
							{
								GameObject pressed = RaycastFunct(Input.mousePosition);
								if (clickedOn != null)
								{

									AnimateButton(clickedOn, 2);
								}
								if (pressed != null)
								{
									if (pressed == clickedOn)
									{
										// "Dugme pomoc 2x" is turbo. It can be used once per
										// question, guarded by speeed. It uses a stored speedUp
										// first and falls back to 40 coins. When neither is
										// available, nothing happens here. Setting speeed doubles
										// the score multiplier when the question is answered
										// correctly.
										if (pressed.name == "Dugme pomoc 2x")
										{
											// If the tutorial was waiting for a power-up click,
											// the tutorial text is reversed and clickOnPower is
											// cleared, so answers can be clicked again.
											if (clickOnPower)
											{
												clickOnPower = false;
												GameObject.Find("Tutorial text").GetComponent<Animation>().Stop();
												GameObject.Find("Tutorial text").GetComponent<Animation>()["Tutorial pojavljuje"].speed = -1;
												GameObject.Find("Tutorial text").GetComponent<Animation>()["Tutorial pojavljuje"].normalizedTime = 1;
												GameObject.Find("Tutorial text").GetComponent<Animation>().Play("Tutorial pojavljuje");
												removerTutorijal = false;
											}
											if (!speeed)
											{
												if (PlayerInfo.speedUps > 0)
												{
													speeed = true;
													GameObject.Find("turbo").GetComponent<AudioSource>().Play();
													PlayerInfo.speedUps -= 1;
													noHelp = false;
													if (!playingAdds)
														GameObject.Find("Karakter telo").GetComponent<Animation>().Play("Karakter tapse");
													GameObject.Find("Karakter telo").GetComponent<Animation>()["Bacio turbo"].speed = 1;
													GameObject.Find("Karakter telo").GetComponent<Animation>()["Bacio turbo"].normalizedTime = 0;
													if (!playingAdds)
														GameObject.Find("Karakter telo").GetComponent<Animation>().Play("Bacio turbo");
													PlayerPrefs.SetInt("speedUps", PlayerInfo.speedUps);
													GamePlayTorba.transform.FindChild("Dugme pomoc 2x").GetComponent<Renderer>().material = powerOff;
													GamePlayTorba.transform.FindChild("Dugme pomoc 2x").GetChild(1).GetComponent<ParticleSystem>().Stop();
													GamePlayTorbaPomoc2x.text = PlayerInfo.speedUps <= 0 ? "40@" : PlayerInfo.speedUps.ToString();

													// Achievement slot 6 counts turbo uses and is
													// serialized only when it reaches 5.
													if (MenuScript.achievments[6] < 5)
													{
														MenuScript.achievments[6] = Mathf.Clamp(MenuScript.achievments[6] + 1, 0, 5);
														if (MenuScript.achievments[6] == 5)
														{

															string s = string.Empty;

															int i;
															for (i = 0; i < MenuScript.achievments.Length - 1;i++)
															{
																s += MenuScript.achievments[i].ToString() + "|";
															}
															s += MenuScript.achievments[i].ToString();
															PlayerPrefs.SetString("achievements", s);
															PlayerPrefs.Save();
														}
													}

												}

												else if (PlayerInfo.coins >= 40)
												{
													GameObject.Find("turbo").GetComponent<AudioSource>().Play();
													speeed = true;
													coinspartikli4.Emit(7);
													PlayerInfo.coins -= 40;
													noHelp = false;
													coinsText.text = coinsText4.text = coinsText3.text = PlayerInfo.coins.ToString();
													if (!playingAdds)
														GameObject.Find("Karakter telo").GetComponent<Animation>().Play("Karakter tapse");
													GameObject.Find("Karakter telo").GetComponent<Animation>()["Bacio turbo"].speed = 1;
													GameObject.Find("Karakter telo").GetComponent<Animation>()["Bacio turbo"].normalizedTime = 0;
													if (!playingAdds)
														GameObject.Find("Karakter telo").GetComponent<Animation>().Play("Bacio turbo");
													PlayerPrefs.SetInt("coins", PlayerInfo.coins);
													GamePlayTorba.transform.FindChild("Dugme pomoc 2x").GetComponent<Renderer>().material = powerOff;
													GamePlayTorba.transform.FindChild("Dugme pomoc 2x").GetChild(1).GetComponent<ParticleSystem>().Stop();
													GamePlayTorbaPomoc2x.text = PlayerInfo.speedUps <= 0 ? "40@" : PlayerInfo.speedUps.ToString();

													if (MenuScript.achievments[6] < 5)
													{
														MenuScript.achievments[6] = Mathf.Clamp(MenuScript.achievments[6] + 1, 0, 5);
														if (MenuScript.achievments[6] == 5)
														{

															string s = string.Empty;

															int i;
															for (i = 0; i < MenuScript.achievments.Length - 1;i++)
															{
																s += MenuScript.achievments[i].ToString() + "|";
															}
															s += MenuScript.achievments[i].ToString();
															PlayerPrefs.SetString("achievements", s);
															PlayerPrefs.Save();
														}
													}
												}
											}
										}
										// "Dugme pomoc pitanje" removes a choice. The total of
										// wrong tries (pokusaj) and removals (Removee) is kept
										// below 3. For example, pokusaj 1 and Removee 1 still
										// allow one more removal, and then the button is turned
										// off because the sum has reached 3.
										if (pressed.name == "Dugme pomoc pitanje")
										{
											if (clickOnPower)
											{
												clickOnPower = false;
												GameObject.Find("Tutorial text").GetComponent<Animation>().Stop();
												GameObject.Find("Tutorial text").GetComponent<Animation>()["Tutorial pojavljuje"].speed = -1;
												GameObject.Find("Tutorial text").GetComponent<Animation>()["Tutorial pojavljuje"].normalizedTime = 1;
												GameObject.Find("Tutorial text").GetComponent<Animation>().Play("Tutorial pojavljuje");
												removerTutorijal = false;
											}
											// Either a stored removeQuestion or 10 coins pays for
											// a removal. Removee is raised before RemoveQuestion
											// is called, and the button is greyed out and its glow
											// stopped when the sum reaches 3.
											if (pokusaj + Removee < 3)
											{
												if (PlayerInfo.removeQuestion > 0)
												{
													Removee++;
													noHelp = false;
													if (!GameObject.Find("Karakter telo").GetComponent<Animation>().IsPlaying("Bacio turbo") && !playingAdds)
														GameObject.Find("Karakter telo").GetComponent<Animation>().Play("Karakter tapse");
													if (MenuScript.soundOn)
													{
														GameObject.Find("KarakterTapse").GetComponent<AudioSource>().Play();
													}
													PlayerInfo.removeQuestion -= 1;
													PlayerPrefs.SetInt("removeQuestion", PlayerInfo.removeQuestion);

													GamePlayTorbaPomocPitanje.text = PlayerInfo.removeQuestion <= 0 ? "10@" : PlayerInfo.removeQuestion.ToString();
													if (pokusaj + Removee >= 3)
													{
														GamePlayTorba.transform.FindChild("Dugme pomoc pitanje").FindChild("Bljesak kruzni").GetComponent<ParticleSystem>().Stop();
														GamePlayTorba.transform.FindChild("Dugme pomoc pitanje").GetComponent<Renderer>().material = powerOff;
													}
													RemoveQuestion();
												}

												else if (PlayerInfo.coins >= 10)
												{
													coinspartikli4.Emit(7);
													if (MenuScript.soundOn)
													{
														GameObject.Find("coinsZvuk").GetComponent<AudioSource>().Play();
													}
													Removee++;
													noHelp = false;
													if (!GameObject.Find("Karakter telo").GetComponent<Animation>().IsPlaying("Bacio turbo") && !playingAdds)
														GameObject.Find("Karakter telo").GetComponent<Animation>().Play("Karakter tapse");
													if (MenuScript.soundOn)
													{
														GameObject.Find("KarakterTapse").GetComponent<AudioSource>().Play();
													}
													PlayerInfo.coins -= 10;
													PlayerPrefs.SetInt("coins", PlayerInfo.coins);

													coinsText.text = coinsText4.text = coinsText3.text = PlayerInfo.coins.ToString();
													if (pokusaj + Removee >= 3)
													{
														GamePlayTorba.transform.FindChild("Dugme pomoc pitanje").FindChild("Bljesak kruzni").GetComponent<ParticleSystem>().Stop();
														GamePlayTorba.transform.FindChild("Dugme pomoc pitanje").GetComponent<Renderer>().material = powerOff;
													}
													GamePlayTorbaPomocPitanje.text = PlayerInfo.removeQuestion <= 0 ? "10@" : PlayerInfo.removeQuestion.ToString();
													RemoveQuestion();
												}
											}
										}
										// Answer clicks count only when no tutorial power prompt
										// is waiting and Time.timeScale is exactly 1, so nothing
										// is answered while paused.
										if (pressed.name.Contains("odgovor") && !clickOnPower && Time.timeScale == 1)
										{

											// A choice is correct when its parent's name contains
											// tacanOdgovor + 1. tacanOdgovor is 0-based, so index
											// 2 matches a parent whose name contains "3".
											if (pressed.transform.parent.name.Contains((tacanOdgovor + 1).ToString()))
											{
												if (MenuScript.soundOn)
												{
													GameObject.Find("correctAnswer").GetComponent<AudioSource>().Play();
												}
												PlayerInfo.answeredQuestions += 1;
												PlayerPrefs.SetInt("answeredQuestions", PlayerInfo.answeredQuestions);
												GameObject.Find("questionsText").GetComponent<TextMesh>().text = tekstovi[7] + ": " + PlayerInfo.answeredQuestions;
												PlayerPrefs.Save();
												// The countdown coroutine and its sound are stopped
												// first, so the timer cannot run out after a correct
												// answer.
												StopCoroutine("CountDown");
												GameObject.Find("counddownQuestion").GetComponent<AudioSource>().Stop();
												// pokusaj is raised before the tables below are
												// read, so an answer on the first try reads pokusaj
												// == 1.
												pokusaj++;
												playTacno = true;
												// odgovori keeps a record of every clicked choice as
												// a string of digits.
												odgovori += (tacanOdgovor + 1);
												transform.FindChild("Odgovor").GetChild(tacanOdgovor).GetComponent<Animation>().Play("Odgovor Tacan");
												// The coin reward depends on the try: 24, 16, 8 or 1
												// for tries 1 to 4.
												int coinNumber = 24;
												if (pokusaj == 2) coinNumber = 16;
												else if (pokusaj == 3) coinNumber = 8;
												else if (pokusaj == 4) coinNumber = 1;
												// shootCoins is invoked coinNumber / 8 times: 3, 2,
												// 1 or 0 times for tries 1 to 4. The calls are
												// spaced 0.2 s apart, starting at 0.8 s. "Score2"
												// shows the same count.
												for (int i = 0;i < coinNumber / 8;i++)
												{
													Invoke("shootCoins", 0.6f + 0.2f * (i + 1));
												}
												GameObject.Find("Score2").GetComponent<TextMesh>().text = (coinNumber / 8).ToString();
												PlayerPrefs.SetInt("coins", PlayerInfo.coins);
												PlayerPrefs.Save();
												coinsText.text = coinsText4.text = coinsText3.text = PlayerInfo.coins.ToString();
												transform.FindChild("Odgovor").GetChild(tacanOdgovor).GetChild(0).FindChild("Particle System").GetComponent<ParticleSystem>().Emit(coinNumber);
												int multiplier = 1;
												if (speeed)
												{
													multiplier = 2;
												}
												// Score = multiplier × clamp(((int)((400 − penalty)
												// × (0.7 + 0.015 × timerTextInt))) / 4, 0, 100). The
												// penalty is 40 × pokusaj from the second try on.
												// For example, a first try with timerTextInt 10
												// gives about 400 × 0.85 = 340, then 340 / 4 ≈ 85,
												// doubled to about 170 with turbo. The clamp runs
												// before the multiplier, so turbo can take one
												// answer up to 200. The same expression is added to
												// scoreOnLevel on the next line, so both must change
												// together.
												ScoreText.text = (multiplier * Mathf.Clamp(((int)((400 - (pokusaj > 1 ? 40 * pokusaj : 0)) * (0.7f + (timerTextInt * 0.015f))) / 4), 0, 100)).ToString();
												scoreOnLevel += multiplier * Mathf.Clamp(((int)((400 - (pokusaj > 1 ? 40 * pokusaj : 0)) * (0.7f + (timerTextInt * 0.015f))) / 4), 0, 100);
												// Experience is 10, 5, 2 or 1 for tries 1 to 4. It
												// is added to both totalExpiriance and the progress
												// toward the current level.
												int expOdgovoreno = 10;
												if (pokusaj == 2) expOdgovoreno = 5;
												else if (pokusaj == 3) expOdgovoreno = 2;
												else if (pokusaj == 4) expOdgovoreno = 1;
												expiriance.text = "+" + expOdgovoreno + "exp";
												expiriance.transform.GetComponent<Animation>().Play();
												PlayerInfo.totalExpiriance += expOdgovoreno;
												PlayerInfo.expiriance += expOdgovoreno;

												// The threshold is 50 at level 1. Otherwise it is
												// prevLevelExp + (level − 1) × 50 + 200. At level 3
												// with prevLevelExp 100, that is 100 + 100 + 200 =
												// 400. Going strictly above it starts NewLevel and
												// subtracts the threshold, so the extra points carry
												// over. The same formula appears in the text and bar
												// lines below.
												if (PlayerInfo.expiriance > (PlayerInfo.level == 1 ? 50 : PlayerInfo.prevLevelExp + (PlayerInfo.level - 1) * 50 + 200))
												{
													GameObject.Find("levelText2").GetComponent<TextMesh>().text = string.Empty + (PlayerInfo.level + 1);
													GameObject.Find("level up holder").GetComponent<Animation>().Play();
													StartCoroutine("NewLevel");
													PlayerInfo.expiriance -= (PlayerInfo.level == 1 ? 50 : PlayerInfo.prevLevelExp + (PlayerInfo.level - 1) * 50 + 200);
												}

												PlayerPrefs.SetInt("level", PlayerInfo.level);
												PlayerPrefs.SetInt("expiriance", PlayerInfo.expiriance);
												PlayerPrefs.SetInt("totalExpiriance", PlayerInfo.totalExpiriance);
												PlayerPrefs.Save();
												GameObject.Find("LevelText").GetComponent<TextMesh>().text = tekstovi[5] + ": " + PlayerInfo.level;
												GameObject.Find("expText").GetComponent<TextMesh>().text = "Exp:" + PlayerInfo.expiriance + "/" + (PlayerInfo.level == 1 ? 50 : PlayerInfo.prevLevelExp + (PlayerInfo.level - 1) * 50 + 200);
												// The bar width is experience divided by the
												// threshold as a float. For example, 200 of 400
												// gives 0.5. The texture is tiled by the same
												// factor.
												GameObject.Find("ExpBar").transform.localScale = new Vector3(PlayerInfo.expiriance / (PlayerInfo.level == 1 ? 50f : PlayerInfo.prevLevelExp + (PlayerInfo.level - 1) * 50f + 200f), 1, 1);
												GameObject.Find("barr").transform.GetComponent<Renderer>().material.mainTextureScale = new Vector3(PlayerInfo.expiriance / (PlayerInfo.level == 1 ? 50f : PlayerInfo.prevLevelExp + (PlayerInfo.level - 1) * 50f + 200f), 1);
												// MovePitanje moves on to the next question, and
												// questionsInAGame counts correct answers this game.
												StartCoroutine("MovePitanje");
												questionsInAGame++;
												// Only first-try answers extend answersInARow. When
												// the streak reaches exactly 5, achievement slot 9
												// is set to 5 and saved.
												if (pokusaj == 1)
												{
													answersInARow++;
													if (answersInARow == 5 && MenuScript.achievments[9] < 5)
													{
														MenuScript.achievments[9] = answersInARow;
														if (MenuScript.achievments[9] == 5)
														{
															string s = string.Empty;

															int i;
															for (i = 0; i < MenuScript.achievments.Length - 1;i++)
															{
																s += MenuScript.achievments[i].ToString() + "|";
															}
															s += MenuScript.achievments[i].ToString();
															PlayerPrefs.SetString("achievements", s);
															PlayerPrefs.Save();
														}
													}
												}
											}
											else
											{
												// A wrong choice resets the streak. playNetacno is
												// raised only if the character is not already in its
												// confused loop, so that loop is not restarted.
												if (MenuScript.soundOn)
												{
													GameObject.Find("wrongAnswer").GetComponent<AudioSource>().Play();
												}
												answersInARow = 0;
												if (!GameObject.Find("Karakter telo").GetComponent<Animation>().IsPlaying("Karakter zbunjen loop"))
												{
													playNetacno = true;
												}
												int pozicija = 0;
												if (!clickOnPower)
												{
													pokusaj += 1;
												}
												// The choice index comes from the first digit among
												// 1 to 4, tested in that order, that appears in the
												// parent's name. That child of "Odgovor" plays
												// "Odgovori odlaze".
												if (pressed.transform.parent.name.Contains("1"))
												{
													pozicija = 0;
													odgovori += "1";
												}
												else if (pressed.transform.parent.name.Contains("2"))
												{
													pozicija = 1;
													odgovori += "2";
												}
												else if (pressed.transform.parent.name.Contains("3"))
												{
													pozicija = 2;
													odgovori += "3";
												}
												else if (pressed.transform.parent.name.Contains("4"))
												{
													pozicija = 3;
													odgovori += "4";
												}
												transform.FindChild("Odgovor").GetChild(pozicija).GetComponent<Animation>().Play("Odgovori odlaze");

											}
										}
									}
								}
							}
						}
					}
					else if (AparatOut)
					{
						if (Input.GetMouseButtonDown(0))
						{
							clickedOn3 = RaycastFunct(Input.mousePosition);
							if (clickedOn3 != null)
							{

								AnimateButton(clickedOn3, 1);
								if (clickedOn3.name == "Aparat play")
								{
									startAparatX = Input.mousePosition.x;
									timeAparatX = Time.time;
								}
							}
						}
						// Escape leaves the machine unless it is spinning or its entry clip
						// "AparatUlazi" is still playing. Leaving resumes "Animacija Putanje" with
						// totalFrames 2748 and plays "AparatIzlazi".
						if (Input.GetKeyUp(KeyCode.Escape) && !spinning && !GameObject.Find("Kazino aparat nov").GetComponent<Animation>().IsPlaying("AparatUlazi"))
						{
							AparatOut = false;
							totalFrames = 2748;
							StartCoroutine("resumePitanje", "Animacija Putanje");
							GameObject.Find("Kazino aparat nov").GetComponent<Animation>().enabled = true;
							GameObject.Find("Kazino aparat nov").GetComponent<Animation>().Play("AparatIzlazi");
						}

						if (Input.GetMouseButtonUp(0))
						{
							GameObject pressed = RaycastFunct(Input.mousePosition);
							if (clickedOn3 != null)
							{

								AnimateButton(clickedOn3, 2);
								if (pressed != null)
								{
									// "Aparat back" needs the released object to have the same
									// name as the pressed one, a stopped machine, and a finished
									// entry clip. It then leaves the machine the same way as
									// Escape.
									if (pressed.name == clickedOn3.name && !spinning)
									{
										if (pressed.name == "Aparat back" && !GameObject.Find("Kazino aparat nov").GetComponent<Animation>().IsPlaying("AparatUlazi"))
										{
											AparatOut = false;
											totalFrames = 2748;
											StartCoroutine("resumePitanje", "Animacija Putanje");

											GameObject.Find("Kazino aparat nov").GetComponent<Animation>().enabled = true;
											GameObject.Find("Kazino aparat nov").GetComponent<Animation>().Play("AparatIzlazi");
										}
									}
									// "Aparat play" spins only when the machine is idle and at
									// least one token is left. kazinoNumber is raised before
									// PlayAparat is started by name.
									if (pressed.name == "Aparat play")
									{
										if (!spinning && PlayerInfo.tokens > 0)
										{
											kazinoNumber++;
											StartCoroutine("PlayAparat");

										}
									}
								}
							}


						}
					}
					else if (PitanjeZaPrecicu)
					{
						clickAble = false;

						if (Input.GetMouseButtonDown(0))
						{
							clickedOn2 = RaycastFunct(Input.mousePosition);
							if (clickedOn2 != null)
							{

								AnimateButton(clickedOn2, 1);
							}
						}

						if (Input.GetMouseButtonUp(0))
						{
							GameObject pressed = RaycastFunct(Input.mousePosition);
							if (clickedOn2 != null)
							{

								AnimateButton(clickedOn2, 2);
							}
							if (pressed != null)
							{
								if (clickedOn2 != null && pressed.name == clickedOn2.name)
								{
									// "Odbaci" declines the offer, unless a tutorial prompt is
									// waiting. It resumes the main path with 2748 frames and
									// lowers the crossing.
									if (pressed.name == "Odbaci" && !clickOnPower)
									{
										totalFrames = 2748;
										StartCoroutine("resumePitanje", "Animacija Putanje");
										GameObject.Find("Raskrsnica").GetComponent<Animation>().Play("Raskrsnica se spusta");

									}
									else if (pressed.name == "Prihvati")
									{
										if (clickOnPower)
										{
											clickOnPower = false;
											GameObject.Find("Tutorial text").GetComponent<Animation>().Stop();
											GameObject.Find("Tutorial text").GetComponent<Animation>()["Tutorial pojavljuje"].speed = -1;
											GameObject.Find("Tutorial text").GetComponent<Animation>()["Tutorial pojavljuje"].normalizedTime = 1;
											GameObject.Find("Tutorial text").GetComponent<Animation>().Play("Tutorial pojavljuje");
										}
										if (PlayerInfo.shortcuts > 0)
										{
											GameObject.Find("Raskrsnica").GetComponent<Animation>().Play("Raskrsnica se spusta");

											PlayerInfo.shortcuts -= 1;
											noHelp = false;
											PlayerPrefs.SetInt("shortcuts", PlayerInfo.shortcuts);

											if (MenuScript.achievments[7] < 5)
											{
												MenuScript.achievments[7] = Mathf.Clamp(MenuScript.achievments[7] + 1, 0, 5);
												if (MenuScript.achievments[7] == 5)
												{

													string s = string.Empty;

													int i;
													for (i = 0; i < MenuScript.achievments.Length - 1;i++)
													{
														s += MenuScript.achievments[i].ToString() + "|";
													}
													s += MenuScript.achievments[i].ToString();
													PlayerPrefs.SetString("achievements", s);
													PlayerPrefs.Save();
												}
											}

											PlayerPrefs.SetInt("shortcuts", PlayerInfo.shortcuts);
											whatAnimation = kojaPrecica;
											// These frame counts are used when the offer is
											// accepted at the crossing. The "buy shortcut2" panel
											// uses its own separate table, so each must be edited
											// where it is used.
											switch (kojaPrecica)
											{
												case ("Precica1"):
													totalFrames = 20;
													break;
												case ("Precica2"):
													totalFrames = 105;
													break;
												case ("Precica3"):
													totalFrames = 75;
													break;
												case ("Precica4"):
													totalFrames = 60;
													break;
											}

											StartCoroutine("resumePitanje", whatAnimation);
										}
										else if (PlayerInfo.coins >= 50)
										{
											coinspartikli4.Emit(7);
											GameObject.Find("Raskrsnica").GetComponent<Animation>().Play("Raskrsnica se spusta");
											PlayerInfo.coins -= 50;
											noHelp = false;
											if (MenuScript.soundOn)
											{
												GameObject.Find("coinsZvuk").GetComponent<AudioSource>().Play();
											}
											coinsText.text = coinsText4.text = coinsText3.text = PlayerInfo.coins.ToString();
											PlayerPrefs.SetInt("coins", PlayerInfo.coins);
											if (MenuScript.achievments[7] < 5)
											{
												MenuScript.achievments[7] = Mathf.Clamp(MenuScript.achievments[7] + 1, 0, 5);
												if (MenuScript.achievments[7] == 5)
												{

													string s = string.Empty;

													int i;
													for (i = 0; i < MenuScript.achievments.Length - 1;i++)
													{
														s += MenuScript.achievments[i].ToString() + "|";
													}
													s += MenuScript.achievments[i].ToString();
													PlayerPrefs.SetString("achievements", s);
													PlayerPrefs.Save();
												}
											}
											PlayerPrefs.SetInt("shortcuts", PlayerInfo.shortcuts);
											whatAnimation = kojaPrecica;
											switch (kojaPrecica)
											{
												case ("Precica1"):
													totalFrames = 20;
													break;
												case ("Precica2"):
													totalFrames = 105;
													break;
												case ("Precica3"):
													totalFrames = 75;
													break;
												case ("Precica4"):
													totalFrames = 60;
													break;
											}

											StartCoroutine("resumePitanje", whatAnimation);
										}
										else
										{
											if (profilOut)
											{
												outLeaderboard = false;
												GameObject.Find("Meni profil").GetComponent<Animation>().enabled = true;
												GameObject.Find("Meni profil").GetComponent<Animation>().Play("Meni profil se zatvara");
												profilOut = false;
											}
											StartCoroutine(saloniAnim2());
										}
									}
								}
							}
						}
					}
					else
					{


						if (Input.GetMouseButtonDown(0))
						{
							if (!kraj)
							{

								clickedOn = RaycastFunct(Input.mousePosition);
								if (clickedOn != null)
								{

									AnimateButton(clickedOn, 1);
								}
							}
						}
						// Escape here only closes the profile menu if it is open. The continue
						// button comes back unless the game is paused.
						if (Input.GetKeyUp(KeyCode.Escape))
						{
							if (profilOut)
							{
								GameObject.Find("Meni profil").GetComponent<Animation>().enabled = true;
								GameObject.Find("Meni profil").GetComponent<Animation>().Play("Meni profil se zatvara");
								profilOut = false;
								outLeaderboard = false;
								if (!pauzirano)
								{
									ContinueButton.GetComponent<Animation>()["VelikoPlayDugme"].normalizedTime = 0;
									ContinueButton.GetComponent<Animation>()["VelikoPlayDugme"].speed = 1;
									ContinueButton.GetComponent<Animation>().Play("VelikoPlayDugme");
								}
							}
						}

						if (Input.GetMouseButtonUp(0))
						{
							if (!kraj)
							{

								GameObject pressed = RaycastFunct(Input.mousePosition);
								if (clickedOn != null)
								{

									AnimateButton(clickedOn, 2);
								}
								if (pressed != null)
								{
									if (pressed == clickedOn)
									{
										// When timeScale is 1, this starts pausing: it sets
										// pauzirano, hides the continue button, stops
										// KarakterAnimator, and plays the pause panel in and the
										// pause button out. The character clip is played through
										// PlayTimescale. Any other timeScale means the game is
										// already paused, so the same button sets timeScale back
										// to 1 and undoes all of that.
										if (pressed.name == "Dugme pauza")
										{
											if (Time.timeScale == 1)
											{
												pauzirano = true;
												ContinueButton.GetComponent<Renderer>().enabled = false;
												ContinueButton.GetComponent<Collider>().enabled = false;
												if (MenuScript.soundOn)
												{
													GameObject.Find("KarakterPauza").GetComponent<AudioSource>().Play();
												}
												StartCoroutine(GameObject.Find("Karakter telo").GetComponent<Animation>().PlayTimescale("Karakter pauza", false, (what) => { }));
												StopCoroutine("KarakterAnimator");
												GameObject.Find("Pauza pozadina").GetComponent<Animation>().enabled = true;
												GameObject.Find("Pauza pozadina").GetComponent<Animation>().Play("Pauza Ulazi");
												dugmePauza.transform.parent.GetComponent<Animation>().enabled = true;
												dugmePauza.transform.parent.GetComponent<Animation>()["dugmePauzaOdlazi"].speed = 1;
												dugmePauza.transform.parent.GetComponent<Animation>()["dugmePauzaOdlazi"].normalizedTime = 0;
												dugmePauza.transform.parent.GetComponent<Animation>().Play("dugmePauzaOdlazi");
											}
											else
											{
												Time.timeScale = 1;
												ContinueButton.GetComponent<Collider>().enabled = true;
												ContinueButton.GetComponent<Renderer>().enabled = true;
												StartCoroutine("KarakterAnimator");
												pauzirano = false;
												GameObject.Find("Pauza pozadina").GetComponent<Animation>().enabled = true;
												GameObject.Find("Pauza pozadina").GetComponent<Animation>().Play("Pauza Izlazi");
											}
										}
										if (pressed.name == "Dugme back profil")
										{

											GameObject.Find("Meni profil").GetComponent<Animation>().enabled = true;
											GameObject.Find("Meni profil").GetComponent<Animation>().Play("Meni profil se zatvara");
											profilOut = false;
											outLeaderboard = false;
											if (!pauzirano)
											{
												ContinueButton.GetComponent<Animation>()["VelikoPlayDugme"].normalizedTime = 0;
												ContinueButton.GetComponent<Animation>()["VelikoPlayDugme"].speed = 1;
												ContinueButton.GetComponent<Animation>().Play("VelikoPlayDugme");
											}
										}
										// "Dugme shop" opens the shop from the HUD. It holds the
										// "zavesa spusta" clip of both curtain objects at its
										// halfway point with speed 0. It is blocked while a
										// tutorial power prompt is waiting.
										if (pressed.name == "Dugme shop" && !clickOnPower)
										{
											GameObject.Find("saloni kolica2").GetComponent<Animation>()["zavesa spusta"].normalizedTime = .5f;
											GameObject.Find("saloni kolica2").GetComponent<Animation>()["zavesa spusta"].speed = 0;
											GameObject.Find("saloni kolica2").GetComponent<Animation>().Play("zavesa spusta");
											GameObject.Find("saloni kolica3").GetComponent<Animation>()["zavesa spusta"].normalizedTime = .5f;
											GameObject.Find("saloni kolica3").GetComponent<Animation>()["zavesa spusta"].speed = 0;
											GameObject.Find("saloni kolica3").GetComponent<Animation>().Play("zavesa spusta");
											profilOut = false;
											outLeaderboard = false;
											GameObject.Find("Prodavac telo").GetComponent<Animation>().Play("Prodavac idle");
											profilOut = false;
											GameObject.Find("Inapp kolca").GetComponent<Animation>()["Inapp Dolazi"].normalizedTime = 0;
											GameObject.Find("Inapp kolca").GetComponent<Animation>()["Inapp Dolazi"].speed = 1;
											GameObject.Find("Inapp kolca").GetComponent<Animation>().Play("Inapp Dolazi");
											coinsText.text = coinsText4.text = coinsText3.text = PlayerInfo.coins.ToString();
											InAppOut = true;
										}
										// "Dugme profil" refreshes the item counts, the offline
										// marker and the names list, and parks the "leaderBoard"
										// clip at frame 0 on layer 7 with speed 0, so the sheet
										// starts closed. It then fills the rows and opens the
										// profile menu.
										if (pressed.name == "Dugme profil")
										{
											GameObject.Find("Meni profil").GetComponent<Animation>()["leaderBoard"].layer = 7;
											GameObject.Find("Meni profil").GetComponent<Animation>()["leaderBoard"].speed = 0;
											GameObject.Find("Meni profil").GetComponent<Animation>()["leaderBoard"].normalizedTime = 0;
											GameObject.Find("Meni profil").GetComponent<Animation>().Play("leaderBoard");
											GameObject.Find("shortcutNum").GetComponent<TextMesh>().text = PlayerInfo.shortcuts.ToString();
											GameObject.Find("removeNum").GetComponent<TextMesh>().text = PlayerInfo.removeQuestion.ToString();
											GameObject.Find("slowNum").GetComponent<TextMesh>().text = PlayerInfo.slowDowns.ToString();
											GameObject.Find("speedNum").GetComponent<TextMesh>().text = PlayerInfo.speedUps.ToString();
											GameObject.Find("stopNum").GetComponent<TextMesh>().text = PlayerInfo.stops.ToString();
											GameObject.Find("Plane20Net").GetComponent<MeshRenderer>().enabled = JeziciAnimacije.cantFindConnection;

											MenuScript.namesList = GetComponent<XMLParser>().retunrNamesTexts();

											// levelList holds level + 2, +1, +1, the level itself,
											// and level − 1 clamped at 0. Level 10 gives "12",
											// "11", "11", "10", "9".
											MenuScript.levelList[0] = (PlayerInfo.level + 2) + "";
											MenuScript.levelList[1] = (PlayerInfo.level + 1) + "";
											MenuScript.levelList[2] = (PlayerInfo.level + 1) + "";
											MenuScript.levelList[3] = PlayerInfo.level + "";
											MenuScript.levelList[4] = Mathf.Clamp(PlayerInfo.level - 1, 0, 50000) + "";
											// Rows P1 to P6 show positions pozicija − 3 to
											// pozicija + 2, with the player's own name in P4. For
											// example, pozicija 7 numbers the rows 4 to 9. Every
											// row's level text uses the player's own level.
											GameObject.Find("P1").transform.FindChild("level").GetComponent<TextMesh>().text = "[" + PlayerInfo.level + "]";
											GameObject.Find("P1").transform.FindChild("name").GetComponent<TextMesh>().text = MenuScript.namesList[0];
											GameObject.Find("P1").transform.FindChild("Poz").GetComponent<TextMesh>().text = (MenuScript.pozicija - 3) + ".";
											GameObject.Find("P2").transform.FindChild("level").GetComponent<TextMesh>().text = "[" + PlayerInfo.level + "]";
											GameObject.Find("P2").transform.FindChild("name").GetComponent<TextMesh>().text = MenuScript.namesList[1];
											GameObject.Find("P2").transform.FindChild("Poz").GetComponent<TextMesh>().text = (MenuScript.pozicija - 2) + ".";
											GameObject.Find("P3").transform.FindChild("level").GetComponent<TextMesh>().text = "[" + PlayerInfo.level + "]";
											GameObject.Find("P3").transform.FindChild("name").GetComponent<TextMesh>().text = MenuScript.namesList[2];
											GameObject.Find("P3").transform.FindChild("Poz").GetComponent<TextMesh>().text = (MenuScript.pozicija - 1) + ".";
											GameObject.Find("P4").transform.FindChild("level").GetComponent<TextMesh>().text = "[" + PlayerInfo.level + "]";
											GameObject.Find("P4").transform.FindChild("name").GetComponent<TextMesh>().text = PlayerInfo.name;
											GameObject.Find("P4").transform.FindChild("Poz").GetComponent<TextMesh>().text = (MenuScript.pozicija) + ".";
											GameObject.Find("P5").transform.FindChild("level").GetComponent<TextMesh>().text = "[" + PlayerInfo.level + "]";
											GameObject.Find("P5").transform.FindChild("name").GetComponent<TextMesh>().text = MenuScript.namesList[3];
											GameObject.Find("P5").transform.FindChild("Poz").GetComponent<TextMesh>().text = (MenuScript.pozicija + 1) + ".";
											GameObject.Find("P6").transform.FindChild("level").GetComponent<TextMesh>().text = "[" + PlayerInfo.level + "]";
											GameObject.Find("P6").transform.FindChild("name").GetComponent<TextMesh>().text = MenuScript.namesList[4];
											GameObject.Find("P6").transform.FindChild("Poz").GetComponent<TextMesh>().text = (MenuScript.pozicija + 2) + ".";

											// Each of the three top labels shows first +
											// clamp(level − first, 0, 100) + 2, where first is the
											// parsed firstList value. With first 10, level 15
											// gives 17 and level 5 gives 12. The label therefore
											// never drops below first + 2 and tracks the player's
											// level plus 2, up to 100 levels above first.
											// int.Parse throws if a firstList entry is not a
											// number.
											GameObject.Find("MimiLevel").GetComponent<TextMesh>().text = "[" + (int.Parse(MenuScript.firstList[0]) + Mathf.Clamp(PlayerInfo.level - int.Parse(MenuScript.firstList[0]), 0, 100) + 2) + "]";
											GameObject.Find("Mimi").GetComponent<TextMesh>().text = MenuScript.firstNames[0];
											GameObject.Find("SaleLevel").GetComponent<TextMesh>().text = "[" + (int.Parse(MenuScript.firstList[1]) + Mathf.Clamp(PlayerInfo.level - int.Parse(MenuScript.firstList[1]), 0, 100) + 2) + "]";
											GameObject.Find("Sale").GetComponent<TextMesh>().text = MenuScript.firstNames[1];
											GameObject.Find("IlijaLevel").GetComponent<TextMesh>().text = "[" + (int.Parse(MenuScript.firstList[2]) + Mathf.Clamp(PlayerInfo.level - int.Parse(MenuScript.firstList[2]), 0, 100) + 2) + "]";
											GameObject.Find("Ilija").GetComponent<TextMesh>().text = MenuScript.firstNames[2];

											GameObject.Find("Meni profil").GetComponent<Animation>().enabled = true;
											GameObject.Find("Meni profil").GetComponent<Animation>().Play("Meni profil se otvara");
											profilOut = true;
										}
										// "Dugme profil2" does the same as "Dugme profil", adds
										// the open sound, and sends the continue button away with
										// its clip reversed at speed -3. It is blocked while a
										// tutorial power prompt or the slow tutorial is waiting.
										if (pressed.name == "Dugme profil2" && !clickOnPower && !stopTutorialSlow)
										{
											if (MenuScript.soundOn)
											{
												GameObject.Find("openBook").GetComponent<AudioSource>().Play();
											}
											GameObject.Find("shortcutNum").GetComponent<TextMesh>().text = PlayerInfo.shortcuts.ToString();
											GameObject.Find("removeNum").GetComponent<TextMesh>().text = PlayerInfo.removeQuestion.ToString();
											GameObject.Find("slowNum").GetComponent<TextMesh>().text = PlayerInfo.slowDowns.ToString();
											GameObject.Find("speedNum").GetComponent<TextMesh>().text = PlayerInfo.speedUps.ToString();
											GameObject.Find("stopNum").GetComponent<TextMesh>().text = PlayerInfo.stops.ToString();
											GameObject.Find("Plane20Net").GetComponent<MeshRenderer>().enabled = JeziciAnimacije.cantFindConnection;

											MenuScript.namesList = GetComponent<XMLParser>().retunrNamesTexts();

											GameObject.Find("Meni profil").GetComponent<Animation>()["leaderBoard"].layer = 7;
											GameObject.Find("Meni profil").GetComponent<Animation>()["leaderBoard"].speed = 0;
											GameObject.Find("Meni profil").GetComponent<Animation>()["leaderBoard"].normalizedTime = 0;
											GameObject.Find("Meni profil").GetComponent<Animation>().Play("leaderBoard");
											MenuScript.levelList[0] = (PlayerInfo.level + 2) + "";
											MenuScript.levelList[1] = (PlayerInfo.level + 1) + "";
											MenuScript.levelList[2] = (PlayerInfo.level + 1) + "";
											MenuScript.levelList[3] = PlayerInfo.level + "";
											MenuScript.levelList[4] = Mathf.Clamp(PlayerInfo.level - 1, 0, 50000) + "";
											ContinueButton.GetComponent<Animation>()["VelikoPlayDugme"].normalizedTime = 1;
											ContinueButton.GetComponent<Animation>()["VelikoPlayDugme"].speed = -3;
											ContinueButton.GetComponent<Animation>().Play("VelikoPlayDugme");
											GameObject.Find("P1").transform.FindChild("level").GetComponent<TextMesh>().text = "[" + PlayerInfo.level + "]";
											GameObject.Find("P1").transform.FindChild("name").GetComponent<TextMesh>().text = MenuScript.namesList[0];
											GameObject.Find("P1").transform.FindChild("Poz").GetComponent<TextMesh>().text = (MenuScript.pozicija - 3) + ".";
											GameObject.Find("P2").transform.FindChild("level").GetComponent<TextMesh>().text = "[" + PlayerInfo.level + "]";
											GameObject.Find("P2").transform.FindChild("name").GetComponent<TextMesh>().text = MenuScript.namesList[1];
											GameObject.Find("P2").transform.FindChild("Poz").GetComponent<TextMesh>().text = (MenuScript.pozicija - 2) + ".";
											GameObject.Find("P3").transform.FindChild("level").GetComponent<TextMesh>().text = "[" + PlayerInfo.level + "]";
											GameObject.Find("P3").transform.FindChild("name").GetComponent<TextMesh>().text = MenuScript.namesList[2];
											GameObject.Find("P3").transform.FindChild("Poz").GetComponent<TextMesh>().text = (MenuScript.pozicija - 1) + ".";
											GameObject.Find("P4").transform.FindChild("level").GetComponent<TextMesh>().text = "[" + PlayerInfo.level + "]";
											GameObject.Find("P4").transform.FindChild("name").GetComponent<TextMesh>().text = PlayerInfo.name;
											GameObject.Find("P4").transform.FindChild("Poz").GetComponent<TextMesh>().text = (MenuScript.pozicija) + ".";
											GameObject.Find("P5").transform.FindChild("level").GetComponent<TextMesh>().text = "[" + PlayerInfo.level + "]";
											GameObject.Find("P5").transform.FindChild("name").GetComponent<TextMesh>().text = MenuScript.namesList[3];
											GameObject.Find("P5").transform.FindChild("Poz").GetComponent<TextMesh>().text = (MenuScript.pozicija + 1) + ".";
											GameObject.Find("P6").transform.FindChild("level").GetComponent<TextMesh>().text = "[" + PlayerInfo.level + "]";
											GameObject.Find("P6").transform.FindChild("name").GetComponent<TextMesh>().text = MenuScript.namesList[4];
											GameObject.Find("P6").transform.FindChild("Poz").GetComponent<TextMesh>().text = (MenuScript.pozicija + 2) + ".";

											GameObject.Find("MimiLevel").GetComponent<TextMesh>().text = "[" + (int.Parse(MenuScript.firstList[0]) + Mathf.Clamp(PlayerInfo.level - int.Parse(MenuScript.firstList[0]), 0, 100) + 2) + "]";
											GameObject.Find("Mimi").GetComponent<TextMesh>().text = MenuScript.firstNames[0];
											GameObject.Find("SaleLevel").GetComponent<TextMesh>().text = "[" + (int.Parse(MenuScript.firstList[1]) + Mathf.Clamp(PlayerInfo.level - int.Parse(MenuScript.firstList[1]), 0, 100) + 2) + "]";
											GameObject.Find("Sale").GetComponent<TextMesh>().text = MenuScript.firstNames[1];
											GameObject.Find("IlijaLevel").GetComponent<TextMesh>().text = "[" + (int.Parse(MenuScript.firstList[2]) + Mathf.Clamp(PlayerInfo.level - int.Parse(MenuScript.firstList[2]), 0, 100) + 2) + "]";
											GameObject.Find("Ilija").GetComponent<TextMesh>().text = MenuScript.firstNames[2];

											GameObject.Find("Meni profil").GetComponent<Animation>().enabled = true;
											GameObject.Find("Meni profil").GetComponent<Animation>().Play("Meni profil se otvara");
											profilOut = true;
										}
										// "Dugme resume" saves energy, restarts KarakterAnimator,
										// shows the continue button, sets timeScale to 1, and
										// plays the pause panel out and the pause button back in
										// from frame 0.
										if (pressed.name == "Dugme resume")
										{
											PlayerPrefs.SetInt("energy", PlayerInfo.energy);
											StartCoroutine("KarakterAnimator");
											ContinueButton.GetComponent<Renderer>().enabled = true;
											ContinueButton.GetComponent<Collider>().enabled = true;
											Time.timeScale = 1;
											pauzirano = false;
											GameObject.Find("Pauza pozadina").GetComponent<Animation>().enabled = true;
											GameObject.Find("Pauza pozadina").GetComponent<Animation>().Play("Pauza Izlazi");
											PlayerPrefs.Save();
											dugmePauza.transform.parent.GetComponent<Animation>().enabled = true;
											dugmePauza.transform.parent.GetComponent<Animation>()["dugmePauza"].speed = 1;
											dugmePauza.transform.parent.GetComponent<Animation>()["dugmePauza"].normalizedTime = 0;
											dugmePauza.transform.parent.GetComponent<Animation>().Play("dugmePauza");
										}
										// This quit handler is a copy of the one in the profile
										// branch. Both save energy, date and achievements,
										// schedule the same notifications and start the CMS "Exit"
										// action, so a change to one must also be made in the
										// other.
										if (pressed.name == "Dugme quit")
										{
											PlayerPrefs.SetInt("energy", PlayerInfo.energy);
											PlayerPrefs.SetInt("energy", PlayerInfo.energy);
											PlayerPrefs.SetInt("minutes", JeziciAnimacije.currentDate.Minute);
											PlayerPrefs.SetInt("hours", JeziciAnimacije.currentDate.Hour);
											PlayerPrefs.SetInt("year", JeziciAnimacije.currentDate.Year);
											PlayerPrefs.SetInt("day", JeziciAnimacije.currentDate.Day);
											PlayerPrefs.SetInt("month", JeziciAnimacije.currentDate.Month);


											PlayerPrefs.Save();
											Debug.Log("cuvam energiju");

											PlayerPrefs.SetInt("energy", PlayerInfo.energy);

											PlayerPrefs.SetInt("minutes", JeziciAnimacije.currentDate.Minute);
											PlayerPrefs.SetInt("hours", JeziciAnimacije.currentDate.Hour);
											PlayerPrefs.SetInt("year", JeziciAnimacije.currentDate.Year);
											PlayerPrefs.SetInt("day", JeziciAnimacije.currentDate.Day);
											PlayerPrefs.SetInt("month", JeziciAnimacije.currentDate.Month);


											Debug.Log(JeziciAnimacije.currentDate.ToString());
											PlayerPrefs.Save();
											string s = string.Empty;

											int i;
											for (i = 0; i < MenuScript.achievments.Length - 1;i++)
											{
												s += MenuScript.achievments[i].ToString() + "|";
											}
											s += MenuScript.achievments[i].ToString();
											PlayerPrefs.SetString("achievements", s);
											PlayerPrefs.Save();

											if (PlayerInfo.energy < 24)
											{
												using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
												using (AndroidJavaObject AJO = jc.GetStatic<AndroidJavaObject>("currentActivity"))
												{ AJO.Call("sendNotification", "Your energy is full. You can Play Now!", (120 * (25 - PlayerInfo.energy)), 2); }
											}

											int checkExtraCoinsDan = 0, checkExtraCoinsMesec = 0, checkExtraCoinsGodina = 0;
											if (PlayerPrefs.HasKey("GetPast") && !PlayerPrefs.HasKey("WaitForIt"))
											{
												Debug.Log("Woot1");
												if (PlayerPrefs.GetString("GetPast") == "0")
												{
													Debug.Log("Woot2");
													checkExtraCoinsDan = PlayerPrefs.GetInt("checkExtraCoinsDan");
													checkExtraCoinsMesec = PlayerPrefs.GetInt("checkExtraCoinsMesec");
													checkExtraCoinsGodina = PlayerPrefs.GetInt("checkExtraCoinsGodina");
													if (checkExtraCoinsGodina != JeziciAnimacije.currentDate.Year || checkExtraCoinsMesec != JeziciAnimacije.currentDate.Month || checkExtraCoinsDan != JeziciAnimacije.currentDate.Day)
													{
														using (AndroidJavaClass jc2 = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
														using (AndroidJavaObject AJO = jc2.GetStatic<AndroidJavaObject>("currentActivity"))
														{ AJO.Call("sendNotification", "You will get 50 extra coins in 3 hours!", 5, 0); }

														Debug.Log("Woot3");

														using (AndroidJavaClass jc3 = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
														using (AndroidJavaObject AJO = jc3.GetStatic<AndroidJavaObject>("currentActivity"))
														{ AJO.Call("sendNotification", "Your 50 extra coins are ready!", (60 * 60 * 3), 1); }

														PlayerPrefs.SetString("GetPast", JeziciAnimacije.currentDate.AddHours(3).Ticks.ToString());

														Debug.Log("Woot");
														PlayerPrefs.Save();
													}

												}
											}
											ZenvirixCMS.Instance.StartCMSAction("Exit");
										}
										// This "Dugme main" handler is a copy of the one in the
										// profile branch. It ends by setting disconectBool, so the
										// disconnect prompt takes over the input.
										if (pressed.name == "Dugme main")
										{
											GetComponent<XMLParser>().saveLists();
											PlayerPrefs.SetInt("energy", PlayerInfo.energy);
											GameObject.Find("Meni profil").GetComponent<Animation>().enabled = true;
											GameObject.Find("Meni profil").GetComponent<Animation>()["Meni profil se zatvara"].speed = 1;
											GameObject.Find("Meni profil").GetComponent<Animation>()["Meni profil se zatvara"].normalizedTime = 0;
											GameObject.Find("Meni profil").GetComponent<Animation>().Play("Meni profil se zatvara");
											profilOut = false;
											outLeaderboard = false;

											GameObject.Find("Dugmici pozicija igraca").GetComponent<Animation>().enabled = true;
											GameObject.Find("Dugmici pozicija igraca").GetComponent<Animation>().Play("igracianimOdlaze");
											GamePlayTorba.GetComponent<Animation>().enabled = true;
											GamePlayTorba.GetComponent<Animation>().Play("torbaanimacijaOdlazi");
											GameObject.Find("Disconect ikone").GetComponent<Animation>()["LogOff"].speed = 1;
											GameObject.Find("Disconect ikone").GetComponent<Animation>()["LogOff"].normalizedTime = 0;
											GameObject.Find("Disconect ikone").GetComponent<Animation>().Play("LogOff");
											disconectBool = true;


											GameObject.Find("Karakter telo").GetComponent<Animation>().Play("Karakter tuzan");
											PlayerPrefs.SetInt("minutes", JeziciAnimacije.currentDate.Minute);
											PlayerPrefs.SetInt("level", PlayerInfo.level);
											PlayerPrefs.SetInt("expiriance", PlayerInfo.expiriance);
											PlayerPrefs.SetInt("totalExpiriance", PlayerInfo.totalExpiriance);
											PlayerPrefs.Save();

											PlayerPrefs.SetInt("minutes", JeziciAnimacije.currentDate.Minute);
											PlayerPrefs.SetInt("hours", JeziciAnimacije.currentDate.Hour);
											PlayerPrefs.SetInt("year", JeziciAnimacije.currentDate.Year);
											PlayerPrefs.SetInt("day", JeziciAnimacije.currentDate.Day);
											PlayerPrefs.SetInt("month", JeziciAnimacije.currentDate.Month);

											PlayerPrefs.Save();
											StopCoroutine("KarakterAnimator");
										}
										// The music toggle flips musicOn and saves "music" as 0 or
										// 1. When music is off, the gramophone keeps its sound
										// clip if sound is on, and otherwise stops with its
										// particles. The track named by AuticScript.whatmusic is
										// stopped or played. The button mesh is copied from a
										// hidden variant object.
										if (pressed.name == "Dugme muzika")
										{
											MenuScript.musicOn = !MenuScript.musicOn;
											if (!MenuScript.musicOn)
											{

												if (MenuScript.soundOn)
												{
													StartCoroutine(GameObject.Find("Meni gramfon").GetComponent<Animation>().PlayTimescale("Gramofon zvuk", false, (a) => { }));
												}
												else
												{
													GameObject.Find("Meni gramfon").GetComponent<Animation>().Stop();
													GramofonSystem.Stop();
												}
												GameObject.Find("Dugme muzika").GetComponent<MeshFilter>().mesh = GameObject.Find("Dugme muzika ne").GetComponent<MeshFilter>().mesh;
												PlayerPrefs.SetInt("music", 0);
												GameObject.Find(AuticScript.whatmusic).GetComponent<AudioSource>().Stop();
											}
											else
											{
												GameObject.Find(AuticScript.whatmusic).GetComponent<AudioSource>().Play();
												if (!MenuScript.soundOn)
												{
													GramofonSystem.Play();
												}
												StartCoroutine(GameObject.Find("Meni gramfon").GetComponent<Animation>().PlayTimescale("Gramofon muzika", false, (a) => { }));
												GameObject.Find("Dugme muzika").GetComponent<MeshFilter>().mesh = GameObject.Find("Dugme muzika2").GetComponent<MeshFilter>().mesh;
												PlayerPrefs.SetInt("music", 1);
											}
										}
										// The sound toggle flips soundOn and saves "sound". The
										// gramophone reacts only while music is off: it stops when
										// sound goes off and plays its sound clip with particles
										// when sound comes back.
										if (pressed.name == "Dugme sound")
										{
											MenuScript.soundOn = !MenuScript.soundOn;
											if (!MenuScript.soundOn)
											{

												if (!MenuScript.musicOn)
												{
													GameObject.Find("Meni gramfon").GetComponent<Animation>().Stop();
													GramofonSystem.Stop();
												}
												GameObject.Find("Dugme sound").GetComponent<MeshFilter>().mesh = GameObject.Find("Dugme sound ne").GetComponent<MeshFilter>().mesh;
												PlayerPrefs.SetInt("sound", 0);
											}
											else
											{
												if (!MenuScript.musicOn)
												{
													StartCoroutine(GameObject.Find("Meni gramfon").GetComponent<Animation>().PlayTimescale("Gramofon zvuk", false, (a) => { }));
													GramofonSystem.Play();
												}
												GameObject.Find("Dugme sound").GetComponent<MeshFilter>().mesh = GameObject.Find("Dugme sound2").GetComponent<MeshFilter>().mesh;
												PlayerPrefs.SetInt("sound", 1);
											}
										}
										// These four buttons point the camera at player 1 to 4.
										// They react only while waitForContinue is set, which is
										// cleared when the big play button starts the next
										// question.
										if (pressed.name == "Plane11" && waitForContinue)
										{

											cameraScriptRef.FollowSomePlayer(player1.transform.GetChild(0));
										}
										if (pressed.name == "Plane64" && waitForContinue)
										{

											cameraScriptRef.FollowSomePlayer(player2.transform.GetChild(0));
										}
										if (pressed.name == "Plane65" && waitForContinue)
										{

											cameraScriptRef.FollowSomePlayer(player3.transform.GetChild(0));
										}
										if (pressed.name == "Plane66" && waitForContinue)
										{

											cameraScriptRef.FollowSomePlayer(player4.transform.GetChild(0));
										}
										// "dontShare" closes the share prompt by reversing its
										// "rateApp" clip. "faceShare" calls FeedShare on the
										// FacebookManager component.
										if(pressed.name == "dontShare")
										{
											shareQuestion = false;
											GameObject.Find("shareQuestion").GetComponent<Animation>()["rateApp"].normalizedTime = 1;
											GameObject.Find("shareQuestion").GetComponent<Animation>()["rateApp"].speed = -1;
											GameObject.Find("shareQuestion").GetComponent<Animation>().Play("rateApp");
										}
										if (pressed.name == "faceShare")
										{
											GameObject.Find("FacebookManager").GetComponent<FacebookManager>().FeedShare();
										}
										// "Dugme veliko play" starts the next question. It is
										// refused while a tutorial power prompt is waiting, except
										// on the first question of the game. It also does nothing
										// while its own entrance clip is playing. Its collider is
										// disabled at once, so a second click cannot start another
										// question.
										if (pressed.name == "Dugme veliko play")
										{
											Debug.Log(!clickOnPower + "||" + clickOnPower + "&&" + questionsInAGame);
											if (!clickOnPower || (clickOnPower && questionsInAGame == 1))
											{
												if (stopTutorialSlow)
												{
													stopTutorialSlow = false;
													GameObject.Find("Tutorial text").GetComponent<Animation>().Stop();
													GameObject.Find("Tutorial text").GetComponent<Animation>()["Tutorial pojavljuje"].speed = -1;
													GameObject.Find("Tutorial text").GetComponent<Animation>()["Tutorial pojavljuje"].normalizedTime = 1;
													GameObject.Find("Tutorial text").GetComponent<Animation>().Play("Tutorial pojavljuje");
												}
												if (!ContinueButton.GetComponent<Animation>().IsPlaying("VelikoPlayDugme"))
												{
													ContinueButton.GetComponent<Collider>().enabled = false;
													// During the tutorial, the tutorial text is reversed
													// away before the first two correct answers. Any
													// open share prompt is closed.
													if (playTutorial && questionsInAGame < 2)
													{
														GameObject.Find("Tutorial text").GetComponent<Animation>()["Tutorial pojavljuje"].speed = -1;
														GameObject.Find("Tutorial text").GetComponent<Animation>()["Tutorial pojavljuje"].normalizedTime = 1;
														GameObject.Find("Tutorial text").GetComponent<Animation>().Play("Tutorial pojavljuje");
													}
													if(shareQuestion)
													{
														shareQuestion = false;
														GameObject.Find("shareQuestion").GetComponent<Animation>()["rateApp"].normalizedTime = 1;
														GameObject.Find("shareQuestion").GetComponent<Animation>()["rateApp"].speed = -1;
														GameObject.Find("shareQuestion").GetComponent<Animation>().Play("rateApp");
													}
													player4.transform.GetChild(0).GetChild(0).GetChild(0).FindChild("Pozicija").GetComponent<ParticleSystem>().Stop();
													player3.transform.GetChild(0).GetChild(0).GetChild(0).FindChild("Pozicija").GetComponent<ParticleSystem>().Stop();
													player2.transform.GetChild(0).GetChild(0).GetChild(0).FindChild("Pozicija").GetComponent<ParticleSystem>().Stop();
													dugmePauza.transform.GetComponent<BoxCollider>().enabled = false;
													// With energy left, the slow and stop bag buttons
													// and their first two children are hidden for the
													// run.
													if (PlayerInfo.energy > 0)
													{
														GamePlayTorba.transform.FindChild("Dugme Slow").GetComponent<Renderer>().enabled = false;
														GamePlayTorba.transform.FindChild("Dugme Slow").GetChild(0).GetComponent<Renderer>().enabled = false;
														GamePlayTorba.transform.FindChild("Dugme Slow").GetChild(1).GetComponent<Renderer>().enabled = false;
														GamePlayTorba.transform.FindChild("Dugme stop").GetComponent<Renderer>().enabled = false;
														GamePlayTorba.transform.FindChild("Dugme stop").GetChild(0).GetComponent<Renderer>().enabled = false;
														GamePlayTorba.transform.FindChild("Dugme stop").GetChild(1).GetComponent<Renderer>().enabled = false;
													}
													cameraScriptRef.FollowPlayerYes();
													// setPitanje is stopped before it is started, so
													// only one copy ever runs. waitForContinue is
													// cleared, which also switches off the camera follow
													// buttons.
													StopCoroutine("setPitanje");
													StartCoroutine("setPitanje");
													playAll = true;

													waitForContinue = false;
												}
											}
										}
										// "Dugme Slow" works while no slow is active, or when
										// sloweeBot is set. It uses a stored slowDown first and
										// then 30 coins. With neither, it opens the coin shop
										// through saloniAnim2. It marks all three other players
										// and clears their reverseSlow flags, like the "buy slow2"
										// panel.
										if (pressed.name == "Dugme Slow")
										{

											if (clickOnPower)
											{
												clickOnPower = false;
												GameObject.Find("Tutorial text").GetComponent<Animation>().Stop();
												GameObject.Find("Tutorial text").GetComponent<Animation>()["Tutorial pojavljuje"].speed = -1;
												GameObject.Find("Tutorial text").GetComponent<Animation>()["Tutorial pojavljuje"].normalizedTime = 1;
												GameObject.Find("Tutorial text").GetComponent<Animation>().Play("Tutorial pojavljuje");
											}
											if (!slowee || sloweeBot)
											{
												if (PlayerInfo.slowDowns > 0)
												{
													slowee = true;
													reverseSlow4 = reverseSlow2 = reverseSlow3 = false;
													// Achievement slot 5 counts slow uses and is
													// serialized only when it reaches 5.
													if (MenuScript.achievments[5] < 5)
													{
														MenuScript.achievments[5] = Mathf.Clamp(MenuScript.achievments[5] + 1, 0, 5);
														if (MenuScript.achievments[5] == 5)
														{

															string s = string.Empty;

															int i;
															for (i = 0;i < MenuScript.achievments.Length - 1;i++)
															{
																s += MenuScript.achievments[i].ToString() + "|";
															}
															s += MenuScript.achievments[i].ToString();
															PlayerPrefs.SetString("achievements", s);
															PlayerPrefs.Save();
														}
													}

													player2Icon.GetComponent<Renderer>().material = IkonaSlow;
													player2Icon.GetComponent<Renderer>().enabled = true;
													player2Icon.Play();
													player2Maker.transform.FindChild("slow").GetComponent<Renderer>().enabled = true;
													player3Maker.transform.FindChild("slow").GetComponent<Renderer>().enabled = true;
													player4Maker.transform.FindChild("slow").GetComponent<Renderer>().enabled = true;
													player4Icon.GetComponent<Renderer>().material = IkonaSlow;
													player4Icon.GetComponent<Renderer>().enabled = true;
													player4Icon.Play();
													player3Icon.GetComponent<Renderer>().material = IkonaSlow;
													player3Icon.GetComponent<Renderer>().enabled = true;
													player3Icon.Play();
													GamePlayTorba.GetComponent<Animation>()["Zamka slow bacena"].layer = 3;
													GamePlayTorba.GetComponent<Animation>().Play("Zamka slow bacena");
													if (!playingAdds)
														GameObject.Find("Karakter telo").GetComponent<Animation>().Play("Karakter tapse");
													if (MenuScript.soundOn)
													{
														GameObject.Find("KarakterTapse").GetComponent<AudioSource>().Play();
													}
													GamePlayTorba.transform.FindChild("Dugme Slow").GetComponent<Renderer>().material = powerOff;
													GamePlayTorba.transform.FindChild("Dugme Slow").FindChild("Bljesak kruzni").GetComponent<ParticleSystem>().Stop();
													PlayerInfo.slowDowns -= 1;
													PlayerPrefs.SetInt("slowDowns", PlayerInfo.slowDowns);
													noHelp = false;
													GamePlayTorbaSlow.text = PlayerInfo.slowDowns <= 0 ? "30@" : PlayerInfo.slowDowns.ToString();

												}
												else if (PlayerInfo.coins >= 30)
												{
													coinspartikli4.Emit(7);
													slowee = true;
													reverseSlow4 = reverseSlow2 = reverseSlow3 = false;
													if (MenuScript.achievments[5] < 5)
													{
														MenuScript.achievments[5] = Mathf.Clamp(MenuScript.achievments[5] + 1, 0, 5);
														if (MenuScript.achievments[5] == 5)
														{

															string s = string.Empty;

															int i;
															for (i = 0;i < MenuScript.achievments.Length - 1;i++)
															{
																s += MenuScript.achievments[i].ToString() + "|";
															}
															s += MenuScript.achievments[i].ToString();
															PlayerPrefs.SetString("achievements", s);
															PlayerPrefs.Save();
														}
													}

													player2Icon.GetComponent<Renderer>().material = IkonaSlow;
													player2Icon.GetComponent<Renderer>().enabled = true;
													player2Icon.Play();
													player2Maker.transform.FindChild("slow").GetComponent<Renderer>().enabled = true;
													player3Maker.transform.FindChild("slow").GetComponent<Renderer>().enabled = true;
													player4Maker.transform.FindChild("slow").GetComponent<Renderer>().enabled = true;
													player4Icon.GetComponent<Renderer>().material = IkonaSlow;
													player4Icon.GetComponent<Renderer>().enabled = true;
													player4Icon.Play();
													player3Icon.GetComponent<Renderer>().material = IkonaSlow;
													player3Icon.GetComponent<Renderer>().enabled = true;
													player3Icon.Play();
													GamePlayTorba.GetComponent<Animation>()["Zamka slow bacena"].layer = 3;
													GamePlayTorba.GetComponent<Animation>().Play("Zamka slow bacena");
													if (!playingAdds)
														GameObject.Find("Karakter telo").GetComponent<Animation>().Play("Karakter tapse");
													if (MenuScript.soundOn)
													{
														GameObject.Find("KarakterTapse").GetComponent<AudioSource>().Play();
													}
													GamePlayTorba.transform.FindChild("Dugme Slow").GetComponent<Renderer>().material = powerOff;
													GamePlayTorba.transform.FindChild("Dugme Slow").FindChild("Bljesak kruzni").GetComponent<ParticleSystem>().Stop();
													// Paying with coins leaves slowDowns unchanged. Only
													// the coins are taken and saved.
													PlayerInfo.coins -= 30;
													PlayerPrefs.SetInt("coins", PlayerInfo.coins);

													noHelp = false;
													if (MenuScript.soundOn)
													{
														GameObject.Find("coinsZvuk").GetComponent<AudioSource>().Play();
													}
													coinsText.text = coinsText4.text = coinsText3.text = PlayerInfo.coins.ToString();
													GamePlayTorbaSlow.text = PlayerInfo.slowDowns <= 0 ? "30@" : PlayerInfo.slowDowns.ToString();
												}
												else
												{
													StartCoroutine(saloniAnim2());
												}
											}
										}
										// "Dugme stop" works once per stopee. It uses a stored
										// stop first and then 50 coins, and otherwise opens the
										// coin shop. The target is chosen from order exactly as in
										// the "buy stop2" panel, so both tests must change
										// together.
										if (pressed.name == "Dugme stop")
										{
											if (clickOnPower)
											{
												clickOnPower = false;
												GameObject.Find("Tutorial text").GetComponent<Animation>().Stop();
												GameObject.Find("Tutorial text").GetComponent<Animation>()["Tutorial pojavljuje"].speed = -1;
												GameObject.Find("Tutorial text").GetComponent<Animation>()["Tutorial pojavljuje"].normalizedTime = 1;
												GameObject.Find("Tutorial text").GetComponent<Animation>().Play("Tutorial pojavljuje");
											}
											if (!stopee)
											{
												if (PlayerInfo.stops > 0)
												{
													stopee = true;
													if ((order[0] == 1 && stopee) || (order[0] == 0 && order[1] == 1 && stopee))
													{
														player2Icon.GetComponent<Renderer>().material = IkonaStop;
														player2Icon.GetComponent<Renderer>().enabled = true;
														player2Icon.Play();
														player2Maker.transform.FindChild("stop").GetComponent<Renderer>().enabled = true;
													}
													if ((order[0] == 3 && stopee) || (order[0] == 0 && order[1] == 3 && stopee))
													{
														player4Icon.GetComponent<Renderer>().material = IkonaStop;
														player4Icon.GetComponent<Renderer>().enabled = true;
														player4Icon.Play();
														player4Maker.transform.FindChild("stop").GetComponent<Renderer>().enabled = true;
													}
													if ((order[0] == 2 && stopee) || (order[0] == 0 && order[1] == 2 && stopee))
													{
														player3Icon.GetComponent<Renderer>().material = IkonaStop;
														player3Icon.GetComponent<Renderer>().enabled = true;
														player3Icon.Play();
														player3Maker.transform.FindChild("stop").GetComponent<Renderer>().enabled = true;
													}
													GamePlayTorba.GetComponent<Animation>()["zamka stop bacena"].layer = 4;
													GamePlayTorba.GetComponent<Animation>().Play("zamka stop bacena");
													if (!playingAdds)
														GameObject.Find("Karakter telo").GetComponent<Animation>().Play("Karakter tapse");
													if (MenuScript.soundOn)
													{
														GameObject.Find("KarakterTapse").GetComponent<AudioSource>().Play();
													}
													PlayerInfo.stops -= 1;
													PlayerPrefs.SetInt("stops", PlayerInfo.stops);
													noHelp = false;

													GamePlayTorba.transform.FindChild("Dugme stop").GetComponent<Renderer>().material = powerOff;
													GamePlayTorba.transform.FindChild("Dugme stop").FindChild("Bljesak kruzni").GetComponent<ParticleSystem>().Stop();
													GamePlayTorbaStop.text = PlayerInfo.stops <= 0 ? "50@" : PlayerInfo.stops.ToString();

												}
												else if (PlayerInfo.coins >= 50)
												{
													coinspartikli4.Emit(7);
													stopee = true;

													if ((order[0] == 1 && stopee) || (order[0] == 0 && order[1] == 1 && stopee))
													{
														player2Icon.GetComponent<Renderer>().material = IkonaStop;
														player2Icon.GetComponent<Renderer>().enabled = true;
														player2Icon.Play();
														player2Maker.transform.FindChild("stop").GetComponent<Renderer>().enabled = true;
													}
													if ((order[0] == 3 && stopee) || (order[0] == 0 && order[1] == 3 && stopee))
													{
														player4Icon.GetComponent<Renderer>().material = IkonaStop;
														player4Icon.GetComponent<Renderer>().enabled = true;
														player4Icon.Play();
														player4Maker.transform.FindChild("stop").GetComponent<Renderer>().enabled = true;
													}
													if ((order[0] == 2 && stopee) || (order[0] == 0 && order[1] == 2 && stopee))
													{
														player3Icon.GetComponent<Renderer>().material = IkonaStop;
														player3Icon.GetComponent<Renderer>().enabled = true;
														player3Icon.Play();
														player3Maker.transform.FindChild("stop").GetComponent<Renderer>().enabled = true;
													}
													GamePlayTorba.GetComponent<Animation>()["zamka stop bacena"].layer = 4;
													GamePlayTorba.GetComponent<Animation>().Play("zamka stop bacena");
													if (!playingAdds)
														GameObject.Find("Karakter telo").GetComponent<Animation>().Play("Karakter tapse");
													if (MenuScript.soundOn)
													{
														GameObject.Find("KarakterTapse").GetComponent<AudioSource>().Play();
													}
													if (MenuScript.soundOn)
													{
														GameObject.Find("coinsZvuk").GetComponent<AudioSource>().Play();
													}
													PlayerInfo.coins -= 50;
													PlayerPrefs.SetInt("coins", PlayerInfo.coins);
													noHelp = false;

													coinsText.text = coinsText4.text = coinsText3.text = PlayerInfo.coins.ToString();
													GamePlayTorba.transform.FindChild("Dugme stop").GetComponent<Renderer>().material = powerOff;
													GamePlayTorba.transform.FindChild("Dugme stop").FindChild("Bljesak kruzni").GetComponent<ParticleSystem>().Stop();
													GamePlayTorbaStop.text = PlayerInfo.stops <= 0 ? "50@" : PlayerInfo.stops.ToString();
												}
												else
												{
													StartCoroutine(saloniAnim2());
												}
											}
										}
									}
								}
							}
						}
					}

				}
				else if (Input.GetMouseButtonUp(0))
				{
					stopEverything = false;
					helpHolder.GetComponent<Animation>()["HelpHolder"].speed = -1;
					helpHolder.GetComponent<Animation>()["HelpHolder"].normalizedTime = 1;
					helpHolder.GetComponent<Animation>().Play("HelpHolder");
				}
			}
		}
	}
}
