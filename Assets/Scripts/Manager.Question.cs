/*
 * Runs one round of the quiz loop on Manager and the timers around it. setPitanje spends one
 * energy, lights the power-up bag, fetches an entry from parserRef and lays out its four answer
 * texts. It then starts CountDown, which after its ticks increments questionsInAGame and hands
 * over to MovePitanje. EnergyTimer runs apart from rounds, saving energy and
 * JeziciAnimacije.currentDate every second and adding one energy after its countdown.
 * KarakterAnimator polls the flags playTacno, playNetacno, playPitanja and playContinue, which
 * other code sets, and turns them into character animations. NapraviTekstPitanja wraps every text
 * placed on screen.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Facebook.Unity;

public partial class Manager : MonoBehaviour
{
    /// <summary>
    /// Sets up one round as a coroutine; it branches on PlayerInfo.energy, so with zero energy it
    /// opens the energy purchase panel instead of showing anything new.
    /// </summary>
    IEnumerator setPitanje()
    {
        GameObject.Find("Dugmici pozicija igraca").GetComponent<Animation>().enabled = true;
        // The player-position buttons leave the screen before any branch runs, including the
        // no-energy one.
        player1Maker.transform.parent.GetComponent<Animation>().Play("igracianimOdlaze");
        if (PlayerInfo.energy > 0)
        {
            // Energy is spent and the pause/energy animations run only when none of ply2stop,
            // ply3stop or ply4stop is set; those flags are cleared further down, so the next call
            // spends energy again.
            if (!ply2stop && !ply3stop && !ply4stop)
            {
                if (!PlayerInfo.unlimitedEnergy)
                {
                    // Clamped to 0..25 and mirrored to every energy display; e.g. 5 becomes 4, the
                    // labels read "4/25" and the bars scale to 4/25 = 0.16.
                    PlayerInfo.energy = Mathf.Clamp(PlayerInfo.energy - 1, 0, 25);
                    EnergyLeftText.text = PlayerInfo.energy + "/25";
                    EnergyHolder.localScale = new Vector3(1, PlayerInfo.energy / 25f, 1);
                    GameObject.Find("energyText").GetComponent<TextMesh>().text = PlayerInfo.energy + "/25";
                    GameObject.Find("EnergyBar").transform.localScale = new Vector3(PlayerInfo.energy / 25f, 1, 1);
                    GameObject.Find("EnergyBar").transform.GetChild(0).GetComponent<Renderer>().material.mainTextureScale = new Vector2(PlayerInfo.energy / 25f, 1);

                    // Stores the date parts under the same keys EnergyTimer writes each second, so
                    // the saved energy and its timestamp stay in step.
                    PlayerPrefs.SetInt("minutes", JeziciAnimacije.currentDate.Minute);
                    PlayerPrefs.SetInt("hours", JeziciAnimacije.currentDate.Hour);
                    PlayerPrefs.SetInt("year", JeziciAnimacije.currentDate.Year);
                    PlayerPrefs.SetInt("day", JeziciAnimacije.currentDate.Day);
                    PlayerPrefs.SetInt("month", JeziciAnimacije.currentDate.Month);
                    PlayerPrefs.Save();
                }
                // firstquestion is set to false further down, so only the first call skips the
                // pause-button exit, the energy animation and the 0.9 s wait.
                if (!firstquestion)
                {
                    dugmePauza.transform.parent.GetComponent<Animation>().enabled = true;
                    dugmePauza.transform.parent.GetComponent<Animation>()["dugmePauzaOdlazi"].speed = 1;
                    dugmePauza.transform.parent.GetComponent<Animation>()["dugmePauzaOdlazi"].normalizedTime = 0;
                    dugmePauza.transform.parent.GetComponent<Animation>().Play("dugmePauzaOdlazi");
                    if (!PlayerInfo.unlimitedEnergy)
                    {
                        // Layer 9 puts this clip above lower-layer clips on the same Animation, so
                        // it overrides the idle clips KarakterAnimator plays; KarakterAnimator
                        // also holds back while this clip is playing.
                        GameObject.Find("Karakter telo").GetComponent<Animation>()["Karakter uzima energiju"].layer = 9;
                        GameObject.Find("Karakter telo").GetComponent<Animation>().Play("Karakter uzima energiju");
                        // Sound play
                        if (MenuScript.soundOn) { GameObject.Find("batterySound").GetComponent<AudioSource>().Play(); }

                        // Energy is written to PlayerPrefs here and saved at once, alongside the
                        // per-second save in EnergyTimer.
                        PlayerPrefs.SetInt("energy", PlayerInfo.energy);
                        MunjiceMinus.Play();

                        PlayerPrefs.Save();
                    }
                    yield return new WaitForSeconds(0.9f);
                }
            }
            if (!firstquestion)
            {
                // Starting at normalizedTime 1 with speed -2 plays the clip backwards at double
                // speed, retracting the big play button.
                ContinueButton.GetComponent<Animation>()["VelikoPlayDugme"].normalizedTime = 1;
                ContinueButton.GetComponent<Animation>()["VelikoPlayDugme"].speed = -2;
                ContinueButton.GetComponent<Animation>().Play("VelikoPlayDugme");
            }
            firstquestion = false;

            // In tutorial mode the bag is highlighted only from the second round on
            // (questionsInAGame of 1 or more); with 0 nothing here changes.
            if (playTutorial)
            {
                // At questionsInAGame == 1 the tutorial arrows switch and tutorijali[1] appears.
                // removerTutorijal freezes the CountDown digits and clickOnPower makes CountDown
                // hide this text when it ends.
                if (questionsInAGame == 1)
                {
                    GameObject.Find("Tutorial strelica").GetComponent<Renderer>().enabled = false;

                    GameObject.Find("Tutorial strelica2").GetComponent<Renderer>().enabled = true;
                    GameObject.Find("Tutorial strelica3").GetComponent<Renderer>().enabled = true;
                    GameObject.Find("Tutorial strelica4").GetComponent<Renderer>().enabled = false;
                    GameObject.Find("Tutorial text").transform.parent.localPosition = new Vector3(0, 0, 6.92f);
                    GameObject.Find("tutorialplayTekst").GetComponent<TextMesh>().text = tutorijali[1];
                    removerTutorijal = true;
                    GameObject.Find("Tutorial text").GetComponent<Animation>()["Tutorial pojavljuje"].speed = 1;
                    GameObject.Find("Tutorial text").GetComponent<Animation>()["Tutorial pojavljuje"].normalizedTime = 0;
                    GameObject.Find("Tutorial text").GetComponent<Animation>().Play("Tutorial pojavljuje");
                    clickOnPower = true;

                    GamePlayTorba.GetComponent<Animation>().Play("gamePlayTorbaZeleno");
                    GamePlayTorba.transform.FindChild("Dugme pomoc 2x").GetComponent<Renderer>().material = powerOn;
                    GamePlayTorba.transform.FindChild("Dugme pomoc pitanje").GetComponent<Renderer>().material = powerOn;
                    GamePlayTorba.transform.FindChild("Dugme pomoc 2x").FindChild("Bljesak kruzni").GetComponent<ParticleSystem>().Play();
                    GamePlayTorba.transform.FindChild("Dugme pomoc pitanje").FindChild("Bljesak kruzni").GetComponent<ParticleSystem>().Play();
                    GamePlayTorba.GetComponent<Animation>().enabled = true;
                }
                else if (questionsInAGame > 1)
                {
                    GamePlayTorba.GetComponent<Animation>().Play("gamePlayTorbaZeleno");
                    GamePlayTorba.transform.FindChild("Dugme pomoc 2x").GetComponent<Renderer>().material = powerOn;
                    GamePlayTorba.transform.FindChild("Dugme pomoc pitanje").GetComponent<Renderer>().material = powerOn;
                    GamePlayTorba.transform.FindChild("Dugme pomoc 2x").FindChild("Bljesak kruzni").GetComponent<ParticleSystem>().Play();
                    GamePlayTorba.transform.FindChild("Dugme pomoc pitanje").FindChild("Bljesak kruzni").GetComponent<ParticleSystem>().Play();
                    GamePlayTorba.GetComponent<Animation>().enabled = true;
                }
            }
            else
            {
                // Outside the tutorial the bag is always lit: both help buttons get powerOn and
                // their particle flashes fire.
                GamePlayTorba.GetComponent<Animation>().Play("gamePlayTorbaZeleno");
                GamePlayTorba.transform.FindChild("Dugme pomoc 2x").GetComponent<Renderer>().material = powerOn;
                GamePlayTorba.transform.FindChild("Dugme pomoc pitanje").GetComponent<Renderer>().material = powerOn;
                GamePlayTorba.transform.FindChild("Dugme pomoc 2x").FindChild("Bljesak kruzni").GetComponent<ParticleSystem>().Play();
                GamePlayTorba.transform.FindChild("Dugme pomoc pitanje").FindChild("Bljesak kruzni").GetComponent<ParticleSystem>().Play();
                GamePlayTorba.GetComponent<Animation>().enabled = true;
            }
            // The returned array is read by index: [0] compared with "painting", [1] the text
            // shown in a holder, [2] to [5] the four answer texts, [6] the painting resource name.
            pitanje = parserRef.returnQuestion((int)tezina);


            if (pitanje[0] == "painting")
            {
                if (MenuScript.soundOn) { GameObject.Find("openPicture").GetComponent<AudioSource>().Play(); }
            }

            // The 1.13 s wait lets the intro animations finish before the wait coroutines and the
            // answers start.
            yield return new WaitForSeconds(1.13f);
            waitForOthers = 4;

            // Started by string name, so StopCoroutine with the same string can halt them;
            // waitForOthers is reset to 4 just before.
            StartCoroutine("WaitForPlayer2");
            StartCoroutine("WaitForPlayer3");
            StartCoroutine("WaitForPlayer4");



            playPitanja = true;
            // stopPlayer records whether any of the three stop flags was set, and each one is
            // cleared as it is read.
            bool stopPlayer = false;
            if (ply2stop)
            {
                ply2stop = false;
                stopPlayer = true;
            }
            if (ply3stop)
            {
                ply3stop = false;
                stopPlayer = true;
            }
            if (ply4stop)
            {
                ply4stop = false;
                stopPlayer = true;

            }

            if (!stopPlayer)
            {
                // Integer Random.Range excludes the upper bound, so the slot index is 0..3.
                tacanOdgovor = UnityEngine.Random.Range(0, 4);

                // pitanje[2] goes into slot tacanOdgovor and [3], [4], [5] into the following
                // slots modulo 4; e.g. tacanOdgovor 2 puts [3] in slot 3, [4] in slot 0 and [5] in
                // slot 1.
                transform.FindChild("Odgovor").GetChild(tacanOdgovor).GetChild(0).FindChild("pitanje").GetComponent<TextMesh>().text = NapraviTekstPitanja(pitanje[2], 26);
                transform.FindChild("Odgovor").GetChild((tacanOdgovor + 1) % 4).GetChild(0).FindChild("pitanje").GetComponent<TextMesh>().text = NapraviTekstPitanja(pitanje[3], 26);
                transform.FindChild("Odgovor").GetChild((tacanOdgovor + 2) % 4).GetChild(0).FindChild("pitanje").GetComponent<TextMesh>().text = NapraviTekstPitanja(pitanje[4], 26);
                transform.FindChild("Odgovor").GetChild((tacanOdgovor + 3) % 4).GetChild(0).FindChild("pitanje").GetComponent<TextMesh>().text = NapraviTekstPitanja(pitanje[5], 26);

                if (pitanje[0] == "painting")
                {

                    // Loads Paintings/<pitanje[6]> from Resources as the picture texture, then
                    // plays the picture panel's entry clip from the start.
                    transform.FindChild("Pitanja nosi").GetChild(0).FindChild("Pitanje slika pozadina").GetChild(0).transform.GetComponent<Renderer>().material.mainTexture = Resources.Load("Paintings/" + pitanje[6].ToString()) as Texture;
                    transform.FindChild("Pitanja nosi").GetChild(0).FindChild("Pitanje slika pozadina").GetComponent<Animation>()["Pitanje slika izlazi"].speed = 1;
                    transform.FindChild("Pitanja nosi").GetChild(0).FindChild("Pitanje slika pozadina").GetComponent<Animation>()["Pitanje slika izlazi"].normalizedTime = 0;
                    transform.FindChild("Pitanja nosi").GetChild(0).FindChild("Pitanje slika pozadina").GetComponent<Animation>().Play("Pitanje slika izlazi");
                }
                else
                {
                    // Wrap width for the shown text: 23 characters by default, 20 for "_ru" and 12
                    // for "_zh" or "_jp", which NapraviTekstPitanja wraps per character.
                    int vredJezik = 23;

                    if (JeziciAnimacije.izabraniJezik == "_ru")
                    {
                        vredJezik = 20;
                    }

                    if (JeziciAnimacije.izabraniJezik == "_zh" || JeziciAnimacije.izabraniJezik == "_jp")
                    {
                        vredJezik = 12;
                    }

                    // Range(0,100) gives 0..99; values 51..99 (49 of them) pick the second holder
                    // and 0..50 (51) pick the first, so the choice is close to even.
                    if (UnityEngine.Random.Range(0, 100) > 50)
                    {
                        kojiHolder = false;
                    }
                    else
                    {
                        kojiHolder = true;
                    }
                    if (kojiHolder)
                    {
                        transform.FindChild("Pitanja nosi").GetChild(0).FindChild("Pitanje jezik pozadina").GetComponentInChildren<TextMesh>().text = NapraviTekstPitanja(pitanje[1], vredJezik);

                        if (MenuScript.soundOn) { GameObject.Find("openBook").GetComponent<AudioSource>().Play(); }
                        transform.FindChild("Pitanja nosi").GetChild(0).FindChild("Pitanje jezik pozadina").GetComponent<Animation>()["Pitanje knjiga izlazi"].speed = 1;
                        transform.FindChild("Pitanja nosi").GetChild(0).FindChild("Pitanje jezik pozadina").GetComponent<Animation>()["Pitanje knjiga izlazi"].normalizedTime = 0;
                        transform.FindChild("Pitanja nosi").GetChild(0).FindChild("Pitanje jezik pozadina").GetComponent<Animation>().Play("Pitanje knjiga izlazi");
                    }
                    else
                    {

                        if (MenuScript.soundOn) { GameObject.Find("openBook").GetComponent<AudioSource>().Play(); }
                        transform.FindChild("Pitanja nosi").GetChild(0).FindChild("Pitanje teritorija pozadina").GetComponentInChildren<TextMesh>().text = NapraviTekstPitanja(pitanje[1], vredJezik);
                        transform.FindChild("Pitanja nosi").GetChild(0).FindChild("Pitanje teritorija pozadina").GetComponent<Animation>()["Pitanje teritorija izlazi"].speed = 1;
                        transform.FindChild("Pitanja nosi").GetChild(0).FindChild("Pitanje teritorija pozadina").GetComponent<Animation>()["Pitanje teritorija izlazi"].normalizedTime = 0;
                        transform.FindChild("Pitanja nosi").GetChild(0).FindChild("Pitanje teritorija pozadina").GetComponent<Animation>().Play("Pitanje teritorija izlazi");
                    }
                }
                // After 1.1 s the four answer slots enter 0.1 s apart in child order 0..3, which
                // is not the same as the text rotation order.
                yield return new WaitForSeconds(1f);

                yield return new WaitForSeconds(0.1f);
                transform.FindChild("Odgovor").GetChild(0).GetComponent<Animation>().Play("Odgovori dolaze");
                yield return new WaitForSeconds(0.1f);
                transform.FindChild("Odgovor").GetChild(1).GetComponent<Animation>().Play("Odgovori dolaze");
                yield return new WaitForSeconds(0.1f);
                transform.FindChild("Odgovor").GetChild(2).GetComponent<Animation>().Play("Odgovori dolaze");
                yield return new WaitForSeconds(0.1f);
                transform.FindChild("Odgovor").GetChild(3).GetComponent<Animation>().Play("Odgovori dolaze");

                // Answers become clickable only once CountDown has started, then the coroutine
                // waits 0.4 s more before ending.
                StartCoroutine("CountDown");
                clickAble = true;
                yield return new WaitForSeconds(0.4f);
            }
            else
            {
                // A stop turn: the player's stop icon and marker show and Loading restarts.
                // MovePitanje runs straight away, with no answers laid out and no CountDown.
                player1Icon.GetComponent<Renderer>().material = IkonaStop;
                GameObject.Find("Loading").GetComponent<Animation>().Stop();
                GameObject.Find("Loading").GetComponent<Animation>()["Loading start 1"].normalizedTime = 0;
                GameObject.Find("Loading").GetComponent<Animation>()["Loading start 1"].speed = 1;
                GameObject.Find("Loading").GetComponent<Animation>().Play("Loading start 1");
                player1Icon.GetComponent<Renderer>().enabled = true;
                player1Icon.Play();
                player1Maker.transform.FindChild("stop").GetComponent<Renderer>().enabled = true;
                reverseStop1 = true;
                dontHide = true;

                stopPlayer = false;
                StartCoroutine("MovePitanje");

            }
        }
        else
        {
            // No energy: the play button retracts and the small buy panel opens. Of the four items
            // only "buy energy2" is shown and clickable.
            ContinueButton.GetComponent<Animation>()["VelikoPlayDugme"].normalizedTime = 1;
            ContinueButton.GetComponent<Animation>()["VelikoPlayDugme"].speed = -2;
            ContinueButton.GetComponent<Animation>().Play("VelikoPlayDugme");
            buyEnergy = true;
            rejtuj = false;
            buySmall = true;
            GameObject.Find("buy energy2").GetComponent<Renderer>().enabled = true;
            GameObject.Find("buy energy2").GetComponent<Collider>().enabled = true;
            GameObject.Find("buy stop2").GetComponent<Renderer>().enabled = false;
            GameObject.Find("buy stop2").GetComponent<Collider>().enabled = false;
            GameObject.Find("buy shortcut2").GetComponent<Renderer>().enabled = false;
            GameObject.Find("buy shortcut2").GetComponent<Collider>().enabled = false;
            GameObject.Find("buy slow2").GetComponent<Renderer>().enabled = false;
            GameObject.Find("buy slow2").GetComponent<Collider>().enabled = false;
            GameObject.Find("Plane 1").GetComponent<Animation>()["SmallBuy 1"].speed = 1;
            GameObject.Find("Plane 1").GetComponent<Animation>()["SmallBuy 1"].normalizedTime = 0;
            GameObject.Find("Plane 1").GetComponent<Animation>().Play("SmallBuy 1");
            int staraEn = PlayerInfo.energy;
            Mathf.Clamp((PlayerInfo.coins / 2), 0, 25);
            PlayerInfo.coins -= (PlayerInfo.energy - staraEn) * 2;
            // The label shows coins halved, clamped to 0..25 and doubled; e.g. 31 coins gives 15
            // and "30", while 80 coins gives 40, clamped to 25, and "50".
            coinsText2.text = (Mathf.Clamp((PlayerInfo.coins / 2), 0, 25) * 2).ToString();
        }
    }

    /// <summary>
    /// Runs forever, one tick per second, from whenever it is started.
    /// </summary>
    IEnumerator EnergyTimer()
    {
        while (true)
        {
            yield return new WaitForSeconds(1);

            // Advances the shared date by one second per tick and saves it with the energy, so the
            // stored timestamp moves with play time.
            JeziciAnimacije.currentDate = JeziciAnimacije.currentDate.AddSeconds(1);
            PlayerPrefs.SetInt("energy", PlayerInfo.energy);

            PlayerPrefs.SetInt("energy", PlayerInfo.energy);
            PlayerPrefs.SetInt("minutes", JeziciAnimacije.currentDate.Minute);
            PlayerPrefs.SetInt("hours", JeziciAnimacije.currentDate.Hour);
            PlayerPrefs.SetInt("year", JeziciAnimacije.currentDate.Year);
            PlayerPrefs.SetInt("day", JeziciAnimacije.currentDate.Day);
            PlayerPrefs.SetInt("month", JeziciAnimacije.currentDate.Month);

            PlayerPrefs.Save();
            // At 25 energy the label reads "max" and energyTimer is not decremented, so the
            // countdown pauses where it was.
            if (PlayerInfo.energy < 25)
            {
                TimerText.GetComponent<Animation>().Play();
                // When the countdown reaches 0, energy rises by one, clamped to 25, unless energy
                // is unlimited; all displays refresh and the countdown restarts at 120 ticks.
                if (energyTimer <= 0)
                {
                    if (!PlayerInfo.unlimitedEnergy)
                    {
                        PlayerInfo.energy = Mathf.Clamp(PlayerInfo.energy + 1, 0, 25);
                        MunjicePlus.Play();
                    }
                    EnergyLeftText.text = PlayerInfo.energy + "/25";
                    GameObject.Find("energyText").GetComponent<TextMesh>().text = PlayerInfo.energy + "/25";
                    GameObject.Find("EnergyBar").transform.localScale = new Vector3(PlayerInfo.energy / 25f, 1, 1);
                    GameObject.Find("EnergyBar").transform.GetChild(0).GetComponent<Renderer>().material.mainTextureScale = new Vector2(PlayerInfo.energy / 25f, 1);


                    EnergyHolder.localScale = new Vector3(1, PlayerInfo.energy / 25f, 1);

                    energyTimer = 120;

                }
                // Minutes and zero-padded seconds of the value before this tick's decrement; e.g.
                // 75 shows "1:15" and 65 shows "1:05".
                TimerText.text = (int)energyTimer / 60 + ":" + ((energyTimer % 60) < 10 ? "0" + energyTimer % 60 : "" + energyTimer % 60);

                energyTimer--;
            }
            else { TimerText.text = "max"; }
        }
    }

    /// <summary>
    /// Counts from 21 down to 0 once per second, then ends the answer phase and starts MovePitanje.
    /// </summary>
    IEnumerator CountDown()
    {
        timerTextInt = 21;
        timer.text = "21";
        if (MenuScript.soundOn) { GameObject.Find("counddownQuestion").GetComponent<AudioSource>().Play(); }
        while (timerTextInt > 0)
        {
            // While removerTutorijal is true the digits stop changing and the loop keeps waiting,
            // so the round cannot end until other code clears the flag.
            if (removerTutorijal == false)
            {
                timer.text = (--timerTextInt).ToString();
                timer.transform.GetComponent<Animation>().Play();
            }
            yield return new WaitForSeconds(1.0f);
        }

        // pokusaj is set to 4 and questionsInAGame increments only when the full count runs out.
        pokusaj = 4;
        // Plays the tutorial text clip backwards from its end to hide it, and clears clickOnPower
        // so this happens only once.
        if (clickOnPower)
        {
            clickOnPower = false;
            GameObject.Find("Tutorial text").GetComponent<Animation>().Stop();
            GameObject.Find("Tutorial text").GetComponent<Animation>()["Tutorial pojavljuje"].speed = -1;
            GameObject.Find("Tutorial text").GetComponent<Animation>()["Tutorial pojavljuje"].normalizedTime = 1;
            GameObject.Find("Tutorial text").GetComponent<Animation>().Play("Tutorial pojavljuje");
        }
        if (MenuScript.soundOn) { GameObject.Find("counddownQuestion").GetComponent<AudioSource>().Stop(); }
        questionsInAGame++;
        StartCoroutine("MovePitanje");

    }

    /// <summary>
    /// Press/release feedback: Onoff 1 plays the click sound and shrinks the button to 92%, any
    /// other value restores the saved scale.
    /// </summary>
    private void AnimateButton(GameObject btn, int Onoff)
    {
        // A button with this name is never scaled or given the sound.
        if (btn.name != "Leaderbord pozadina")
        {
            if (Onoff == 1)
            {
                // Sound play
                if (MenuScript.soundOn) { GameObject.Find("clickSound").GetComponent<AudioSource>().Play(); }
                // scaleSave is a single field shared by every button, so a release restores
                // whatever the latest press stored; presses and releases must come in pairs.
                scaleSave = btn.transform.localScale;
                btn.transform.localScale = scaleSave * 0.92f;
            }
            else
            {
                btn.transform.localScale = scaleSave;
            }
        }
    }


    /// <summary>
    /// Methods for seting up text
    /// </summary>
    /// <param name="originalniTekst"></param>
    /// <param name="granica"></param>
    /// <returns></returns>
    private string NapraviTekstPitanja(string originalniTekst, int granica)
    {
        // Returns the text unchanged when it is shorter than granica. Otherwise it builds lines
        // that stay under granica characters and joins them with "\n"; each line keeps the
        // separator after its last token.
        string linija, ispis;
        linija = ispis = string.Empty;


        if (originalniTekst.Length < granica)
        {
            return originalniTekst;
        }

        bool prvaLinija = true;

        // Tokens are space-separated words, except for "_jp" and "_zh", where each character is
        // its own token.
        string[] kljucneReci = originalniTekst.Split(' ');
        
        if(JeziciAnimacije.izabraniJezik == "_jp" || JeziciAnimacije.izabraniJezik == "_zh")
        {
            kljucneReci = new string[originalniTekst.Length];
            for(int i =0;i<originalniTekst.Length;i++)
            {
                kljucneReci[i] = originalniTekst[i].ToString();
            }
        }


        // Example with granica 10 and "aaa bbb ccc dddd" (16 chars): "aaa " then "aaa bbb " (8);
        // adding "ccc" makes 11, so the line closes; then "ccc dddd ". The result is "aaa bbb
        // \nccc dddd ".
        int kr = 0;

        while (kr < kljucneReci.Length)
        {
            if (kljucneReci.Length > kr)
            {
                // A token of granica characters or more gets a line of its own, so no token is
                // ever split.
                if (kljucneReci[kr].Length >= granica)
                {
                    // The trailing space is added for every language except "_jp", "_zh" and
                    // "_ko"; "_ko" is still split on spaces, so its words are joined with no
                    // separator.
                    linija += kljucneReci[kr++] + (JeziciAnimacije.izabraniJezik != "_jp" && JeziciAnimacije.izabraniJezik != "_zh" && JeziciAnimacije.izabraniJezik != "_ko" ? " " : string.Empty);
                }
                else
                {

                    // Adds tokens while the line plus the next token stays under granica; the
                    // break stops it once the tokens run out.
                    while (linija.Length + kljucneReci[kr].Length < granica && kr < kljucneReci.Length)
                    {

                        linija += kljucneReci[kr++] + (JeziciAnimacije.izabraniJezik != "_jp" && JeziciAnimacije.izabraniJezik != "_zh" && JeziciAnimacije.izabraniJezik != "_ko" ? " " : string.Empty);
                        if (kr >= kljucneReci.Length)
                        {
                            break;
                        }

                    }

                }

                // The first line starts the output and each later line is prefixed with "\n", so
                // the result has no leading newline.
                if (prvaLinija)
                {
                    ispis = linija;
                    prvaLinija = false;
                }
                else
                {
                    ispis += "\n" + linija;
                }

                linija = string.Empty;
            }
        }
        return ispis;
    }

    /// <summary>
    /// Drives the character's body animation from flags as a coroutine; nothing happens on a pass
    /// while "Karakter uzima energiju" or "Bacio turbo" is playing.
    /// </summary>
    IEnumerator KarakterAnimator()
    {
        bool idleGotov = false;
        // The reaction flags start cleared so stale requests from before startup are dropped.
        playTacno = playNetacno = playPobeda = playPitanja = false;
        int varIdle = 0;
        while (true)
        {
            yield return new WaitForSeconds(0.001f);

            if (!GameObject.Find("Karakter telo").GetComponent<Animation>().IsPlaying("Karakter uzima energiju") && !GameObject.Find("Karakter telo").GetComponent<Animation>().IsPlaying("Bacio turbo"))
            {
                // playContinue wins over every other flag: it clears them all and plays the
                // play-button clip with its sound.
                if (playContinue)
                {
                    varIdle = 0;
                    playContinue = playTacno = playPitanja = playNetacno = false;
                    GameObject.Find("Karakter telo").GetComponent<Animation>().Stop();
                    GameObject.Find("Karakter telo").GetComponent<Animation>().Play("Karakter za play dugme");

                    // Sound play
                    if (MenuScript.soundOn) { GameObject.Find("KarakterPlayDugme").GetComponent<AudioSource>().Play(); }

                }
                else if (idle)
                {
                    // Flags are checked in order: thinking, then correct, then wrong. Each one
                    // consumed adds to varIdle, which marks that a reaction started on this pass.
                    if (playPitanja == true)
                    {
                        varIdle++;
                        GameObject.Find("Karakter telo").GetComponent<Animation>().Stop();
                        GameObject.Find("Karakter telo").GetComponent<Animation>().Play("Karakter razmislja");

                        // Sound play
                        if (MenuScript.soundOn) { GameObject.Find("KarakterRazmislja").GetComponent<AudioSource>().Play(); }
                        playPitanja = false;
                    }
                    // The happy sequence plays the short clip, then "Karakter Srecan" three times,
                    // waiting for each to finish before idling. The loop is held here the whole
                    // time, so other flags wait until it ends.
                    if (playTacno == true)
                    {
                        varIdle++;
                        GameObject.Find("Karakter telo").GetComponent<Animation>().Stop();
                        GameObject.Find("Karakter telo").GetComponent<Animation>().Play("Karakter srecan kratko");

                        // Sound play
                        if (MenuScript.soundOn) { GameObject.Find("KarakterSrecanKratko").GetComponent<AudioSource>().Play(); }
                        while (GameObject.Find("Karakter telo").GetComponent<Animation>().isPlaying)
                        {
                            yield return null;

                        }
                        yield return new WaitForSeconds(0.1f);
                        GameObject.Find("Karakter telo").GetComponent<Animation>().Play("Karakter Srecan");

                        // Sound play
                        if (MenuScript.soundOn) { GameObject.Find("KarakterSrecan").GetComponent<AudioSource>().Play(); }

                        while (GameObject.Find("Karakter telo").GetComponent<Animation>().isPlaying)
                        {
                            yield return null;
                        }

                        yield return new WaitForSeconds(0.01f);
                        GameObject.Find("Karakter telo").GetComponent<Animation>().Play("Karakter Srecan");

                        while (GameObject.Find("Karakter telo").GetComponent<Animation>().isPlaying)
                        {
                            yield return null;
                        }

                        yield return new WaitForSeconds(0.01f);
                        GameObject.Find("Karakter telo").GetComponent<Animation>().Play("Karakter Srecan");

                        while (GameObject.Find("Karakter telo").GetComponent<Animation>().isPlaying)
                        {
                            yield return null;
                        }
                        GameObject.Find("Karakter telo").GetComponent<Animation>().Play("Karakter idle 1");

                        playTacno = false;
                    }
                    if (playNetacno == true)
                    {
                        varIdle++;

                        GameObject.Find("Karakter telo").GetComponent<Animation>().Stop();
                        GameObject.Find("Karakter telo").GetComponent<Animation>().Play("Karakter zbunjen loop");

                        // Sound play
                        if (MenuScript.soundOn) { GameObject.Find("KarakterZbunjenLoop").GetComponent<AudioSource>().Play(); }
                        playNetacno = false;
                    }

                    // timeIdle holds the Time.time at which the character became idle, with 0
                    // meaning unset. It is set only while no reaction started and neither the
                    // confused nor the thinking clip plays.
                    if (varIdle == 0)
                    {
                        if ((!GameObject.Find("Karakter telo").GetComponent<Animation>().IsPlaying("Karakter zbunjen loop")) && (!GameObject.Find("Karakter telo").GetComponent<Animation>().IsPlaying("Karakter razmislja")))
                        {

                            if (timeIdle == 0)
                            {
                                timeIdle = Time.time;
                            }
                        }
                        else
                        {
                            timeIdle = 0;
                        }
                    }
                    else
                    {
                        timeIdle = 0;
                    }


                    // After more than 5 s idle, and not during "Karakter Pokupio nesto", one idle
                    // gesture fires. When waitForContinue is set it is the play-button clip with
                    // sound, or "Karakter idle trenutak" with sound off.
                    if (timeIdle != 0 && timeIdle + 5f < Time.time && !idleGotov && !GameObject.Find("Karakter telo").GetComponent<Animation>().IsPlaying("Karakter Pokupio nesto"))
                    {
                        timeIdle = 0;
                        // idleGotov blocks a second gesture until the body has stopped and idle 1
                        // has been restarted below.
                        idleGotov = true;

                        if (waitForContinue)
                        {
                            if (MenuScript.soundOn)
                            {
                                GameObject.Find("KarakterPlayDugme").GetComponent<AudioSource>().Play();
                                GameObject.Find("Karakter telo").GetComponent<Animation>().Play("Karakter za play dugme");
                            }
                            else
                            {
                                GameObject.Find("Karakter telo").GetComponent<Animation>().Play("Karakter idle trenutak");
                            }
                        }

                    }


                    varIdle = 0;

                    // When no clip is playing, "Karakter idle 1" restarts and idleGotov clears,
                    // allowing the 5 s idle gesture again.
                    if (!(GameObject.Find("Karakter telo").GetComponent<Animation>().IsPlaying("Karakter Pokupio nesto") || GameObject.Find("Karakter telo").GetComponent<Animation>().isPlaying))
                    {
                        idleGotov = false;

                        GameObject.Find("Karakter telo").GetComponent<Animation>().Play("Karakter idle 1");
                    }
                    yield return new WaitForSeconds(0.001f);
                }
            }
            // Short waits keep the infinite loop yielding every pass so it cannot freeze the
            // frame.
            yield return new WaitForSeconds(0.001f);
            yield return null;

        }
    }
   

}
