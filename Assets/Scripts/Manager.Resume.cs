/*
 * Resumes every racer's interrupted movement animation after a question and then runs the local
 * player's end-of-turn sequence. Each opponent coroutine (resumePitanje2 to resumePitanje4) holds
 * while playAll is set, replays its saved animation, shows idle and decrements the shared
 * waitForOthers counter. resumePitanje does the same for player 1, then waits for that counter to
 * reach zero, sorts the players, resets markers and sounds, and waits for the continue button or
 * for an opponent's stop flag. The shared flags (playAll, waitForOthers, waitForSort,
 * waitForContinue, ply2stop to ply4stop) are how these coroutines and those started elsewhere hand
 * control to each other. The small methods at the end record coin timing and drive the in-game ad
 * icon's flags and exit animation.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Security;
using System;
public partial class Manager : MonoBehaviour
{
    /// <summary>
    /// Player 2's resume: koe chooses the mode; any string containing "Prec" replays the remaining
    /// frames with Play, and any other string continues from the saved pozTime2 with PlayContinue.
    /// </summary>
    IEnumerator resumePitanje2(string koe)
    {
        // Holds while a replay of all players is flagged, so this racer does not move until
        // playAll is cleared.
        while (playAll)
            yield return null;
        if (koe.Contains("Prec"))
        {
            bool wait = true;
            // Stops the coroutine started by the name "WaitForPlayer2" so it does not run
            // alongside the resumed animation.
            StopCoroutine("WaitForPlayer2");
            // The callback clears the local wait flag, and the loop below polls it once per frame
            // until the animation coroutine calls back.
            StartCoroutine(player2.GetComponent<Animation>().Play(whatAnimation2, leftToPlay2, totalFrames2, true, false, (bool what) =>
            {
                wait = false;
            }, 2));
            while (wait)
                yield return null;
            // Idle is skipped while the "partikli kraj" particle system is playing; otherwise the
            // clip name is the car's current state plus " idle", so a state "X" plays "X idle".
            if (!GameObject.Find("partikli kraj").GetComponent<ParticleSystem>().isPlaying)
                player2.transform.GetChild(0).GetChild(0).GetChild(0).GetComponent<Animation>().Play(player2.transform.GetChild(0).GetComponent<AuticScript>().GetCurrentState() + " idle");
            // resumePitanje waits until this counter is zero or below, so each resume coroutine
            // has to decrement it exactly once per turn.
            waitForOthers--;
        }
        else
        {
            bool wait = true;
            StopCoroutine("WaitForPlayer2");
            StartCoroutine(player2.GetComponent<Animation>().PlayContinue(whatAnimation2, pozTime2, leftToPlay2, totalFrames2, true, false, (bool what) =>
            {
                wait = false;
            }, 2));
            while (wait)
                yield return null;
            if (!GameObject.Find("partikli kraj").GetComponent<ParticleSystem>().isPlaying)
                player2.transform.GetChild(0).GetChild(0).GetChild(0).GetComponent<Animation>().Play(player2.transform.GetChild(0).GetComponent<AuticScript>().GetCurrentState() + " idle");
            waitForOthers--;
        }
        // A speed boost lasts one resumed move: the flag is cleared and the boost icon and marker
        // are hidden only after the animation has finished.
        if (speed2)
        {
            speed2 = false;
            player2Icon.Stop();
            player2Icon.GetComponent<Renderer>().enabled = false;
            player2Maker.transform.FindChild("speed").GetComponent<Renderer>().enabled = false;
        }


    }
    /// <summary>
    /// Same sequence as resumePitanje2, using player 3's animation fields, waiting coroutine and
    /// icons.
    /// </summary>
    IEnumerator resumePitanje3(string koe)
    {
        while (playAll)
            yield return null;
        if (koe.Contains("Prec"))
        {
            bool wait = true;
            StopCoroutine("WaitForPlayer3");
            StartCoroutine(player3.GetComponent<Animation>().Play(whatAnimation3, leftToPlay3, totalFrames3, true, false, (bool what) =>
            {
                wait = false;
            }, 3));
            while (wait)
                yield return null;
            if (!GameObject.Find("partikli kraj").GetComponent<ParticleSystem>().isPlaying) player3.transform.GetChild(0).GetChild(0).GetChild(0).GetComponent<Animation>().Play(player3.transform.GetChild(0).GetComponent<AuticScript>().GetCurrentState()+" idle");
            waitForOthers--;
        }
        else
        {
            bool wait = true;
            StopCoroutine("WaitForPlayer3");
            StartCoroutine(player3.GetComponent<Animation>().PlayContinue(whatAnimation3, pozTime3, leftToPlay3, totalFrames3, true, false, (bool what) =>
            {
                wait = false;
            }, 3));
            while (wait)
                yield return null;
            if (!GameObject.Find("partikli kraj").GetComponent<ParticleSystem>().isPlaying) player3.transform.GetChild(0).GetChild(0).GetChild(0).GetComponent<Animation>().Play(player3.transform.GetChild(0).GetComponent<AuticScript>().GetCurrentState()+" idle");

            waitForOthers--;
        }
        if (speed3)
        {
            speed3 = false;
            player3Icon.Stop();
            player3Icon.GetComponent<Renderer>().enabled = false;
            player3Maker.transform.FindChild("speed").GetComponent<Renderer>().enabled = false;
        }

    }
    /// <summary>
    /// Same sequence as resumePitanje2, using player 4's animation fields, waiting coroutine and
    /// icons.
    /// </summary>
    IEnumerator resumePitanje4(string koe)
    {
        while (playAll)
            yield return null;
        if (koe.Contains("Prec"))
        {
            bool wait = true;
            StopCoroutine("WaitForPlayer4");
            StartCoroutine(player4.GetComponent<Animation>().Play(whatAnimation4, leftToPlay4, totalFrames4, true, false, (bool what) =>
            {
                wait = false;
            }, 4));
            while (wait)
                yield return null;
            if (!GameObject.Find("partikli kraj").GetComponent<ParticleSystem>().isPlaying) player4.transform.GetChild(0).GetChild(0).GetChild(0).GetComponent<Animation>().Play(player4.transform.GetChild(0).GetComponent<AuticScript>().GetCurrentState()+" idle");
            waitForOthers--;
        }
        else
        {
            bool wait = true;
            StopCoroutine("WaitForPlayer4");
            StartCoroutine(player4.GetComponent<Animation>().PlayContinue(whatAnimation4, pozTime4, leftToPlay4, totalFrames4, true, false, (bool what) =>
            {
                wait = false;
            }, 4));
            while (wait)
                yield return null;
            if (!GameObject.Find("partikli kraj").GetComponent<ParticleSystem>().isPlaying) player4.transform.GetChild(0).GetChild(0).GetChild(0).GetComponent<Animation>().Play(player4.transform.GetChild(0).GetComponent<AuticScript>().GetCurrentState()+" idle");

            waitForOthers--;
        }
        if (speed4)
        {
            speed4 = false;
            player4Icon.Stop();
            player4Icon.GetComponent<Renderer>().enabled = false;
            player4Maker.transform.FindChild("speed").GetComponent<Renderer>().enabled = false;
        }
    }
    /// <summary>
    /// Player 1's resume, which also runs the shared end of the turn. Unlike the opponent versions,
    /// it does not wait on playAll and passes speeed to the animation instead of false.
    /// </summary>
    IEnumerator resumePitanje(string koe)
    {
        bool wait = true;
        PitanjeZaPrecicu = false;
        if (koe.Contains("Prec"))
        {
            // The "Prec" path uses PlayP, while the other path continues from pozTime with
            // PlayContinue.
            StartCoroutine(player1.GetComponent<Animation>().PlayP(whatAnimation, leftToPlay, totalFrames, true, speeed, (bool what) =>
            {
                wait = false;
            }, 1));

        }
        else
        {
            StartCoroutine(player1.GetComponent<Animation>().PlayContinue(whatAnimation, pozTime, leftToPlay, totalFrames, true, speeed, (bool what) =>
            {
                wait = false;
            }, 1));
        }
        // pokusaj is reset while the animation is still running; the wait loop comes after it.
        pokusaj = 0;
        while (wait)
            yield return null;

        // Player 1 counts itself against waitForOthers too, before the wait on the others further
        // down.
        waitForOthers--;

        if (!GameObject.Find("partikli kraj").GetComponent<ParticleSystem>().isPlaying) player1.transform.GetChild(0).GetChild(0).GetChild(0).GetComponent<Animation>().Play(player1.transform.GetChild(0).GetComponent<AuticScript>().GetCurrentState()+" idle");

        // Counts resumes so asset unloading only happens periodically.
        counterUnload++;
        // Stops the character body's animation if "Bacio turbo" is still playing.
        if (GameObject.Find("Karakter telo").GetComponent<Animation>().IsPlaying("Bacio turbo"))
        {
            GameObject.Find("Karakter telo").GetComponent<Animation>().Stop();
            GameObject.Find("Karakter telo").GetComponent<Animation>().Stop();
        }

        // When the question count reaches appearAt, the in-app cart enters. Setting normalizedTime
        // to 0.5 with speed 0 freezes both curtains half-lowered, and the three coin labels are
        // refreshed from PlayerInfo.coins.
        if (questionsInAGame == appearAt)
        {
            GameObject.Find("Prodavac telo").GetComponent<Animation>().Play("Prodavac idle");
            GameObject.Find("Inapp kolca").GetComponent<Animation>()["Inapp Dolazi"].normalizedTime = 0f;
            GameObject.Find("saloni kolica2").GetComponent<Animation>()["zavesa spusta"].normalizedTime = 0.5f;
            GameObject.Find("saloni kolica2").GetComponent<Animation>()["zavesa spusta"].speed = 0f;
            GameObject.Find("saloni kolica2").GetComponent<Animation>().Play("zavesa spusta");
            GameObject.Find("saloni kolica3").GetComponent<Animation>()["zavesa spusta"].normalizedTime = 0.5f;
            GameObject.Find("saloni kolica3").GetComponent<Animation>()["zavesa spusta"].speed = 0f;
            GameObject.Find("saloni kolica3").GetComponent<Animation>().Play("zavesa spusta");
            GameObject.Find("Inapp kolca").GetComponent<Animation>()["Inapp Dolazi"].speed = 1f;
            GameObject.Find("Inapp kolca").GetComponent<Animation>().Play("Inapp Dolazi");
            coinsText3.text = coinsText.text = coinsText4.text = PlayerInfo.coins.ToString();
            InAppOut = true;
        }

        // counterUnload goes 1, 2, 3, 4 across four resumes; at 4 it exceeds 3, so unused assets
        // are unloaded and the count restarts from 0. That is once every fourth turn.
        if (counterUnload > 3)
        {
            Resources.UnloadUnusedAssets();
            counterUnload = 0;
        }

        // A one-second pause before the speed icon is cleared, so it stays visible briefly after
        // player 1 stops.
        yield return new WaitForSeconds(1);


        if (speeed)
        {
            player1Icon.Stop();
            player1Icon.GetComponent<Renderer>().enabled = false;
            player1Maker.transform.FindChild("speed").GetComponent<Renderer>().enabled = false;
        }
        // Cleared even when it was already false, so no speed state carries into the next turn.
        speeed = false;
        Removee = 0;


        // Holds until every opponent's resume coroutine has decremented the counter.
        while (waitForOthers > 0)
            yield return null;

        cameraScriptRef.FollowPlayerNo();
        // waitForSort is set before SortPlayers starts. If SortPlayers cleared it during its first
        // synchronous step, setting it afterward would leave the loop below waiting forever.
        waitForSort = true;
        StartCoroutine("SortPlayers");
        while (waitForSort)
            yield return null;

        // Hides the slow and stop markers on all four player markers after sorting.
        player4Maker.transform.FindChild("slow").GetComponent<Renderer>().enabled = false;
        player4Maker.transform.FindChild("stop").GetComponent<Renderer>().enabled = false;
        player3Maker.transform.FindChild("slow").GetComponent<Renderer>().enabled = false;
        player2Maker.transform.FindChild("stop").GetComponent<Renderer>().enabled = false;
        player1Maker.transform.FindChild("stop").GetComponent<Renderer>().enabled = false;
        player1Maker.transform.FindChild("slow").GetComponent<Renderer>().enabled = false;
        player2Maker.transform.FindChild("slow").GetComponent<Renderer>().enabled = false;
        player3Maker.transform.FindChild("stop").GetComponent<Renderer>().enabled = false;

        waitForContinue = true;
        // Plays SoundAnimOutV on the object named after the car's state plus dodatniTekst. The 0.3
        // s wait lets that clip run before all twelve vehicle audio sources are stopped.
        GameObject.Find(player1.transform.GetChild(0).GetComponent<AuticScript>().GetCurrentState() + dodatniTekst).GetComponent<Animation>().Play("SoundAnimOutV");
        yield return new WaitForSeconds(0.3f);
        VozRegular.GetComponent<AudioSource>().Stop();
        VozBrzi.GetComponent<AudioSource>().Stop();
        VozSpori.GetComponent<AudioSource>().Stop();
        AutoRegular.GetComponent<AudioSource>().Stop();
        AutoBrzi.GetComponent<AudioSource>().Stop();
        AutoSpori.GetComponent<AudioSource>().Stop();
        AvionRegular.GetComponent<AudioSource>().Stop();
        AvionBrzi.GetComponent<AudioSource>().Stop();
        AvionSpori.GetComponent<AudioSource>().Stop();
        BrodRegular.GetComponent<AudioSource>().Stop();
        BrodBrzi.GetComponent<AudioSource>().Stop();
        BrodSpori.GetComponent<AudioSource>().Stop();

        // Re-enables the pause button's animation and collider.
        dugmePauza.transform.parent.GetComponent<Animation>().enabled = true;
        dugmePauza.transform.parent.GetComponent<Animation>().Play("dugmePauza");
        dugmePauza.transform.GetComponent<Collider>().enabled = true;

        // The continue step is only offered when no opponent has raised a stop flag; otherwise
        // waitForContinue is cleared so the wait below is skipped.
        if (!ply2stop && !ply3stop && !ply4stop)
        {
            // Power buttons light up outside the tutorial, or in the tutorial from the second
            // question onward.
            if ((playTutorial && questionsInAGame > 1) || !playTutorial)
            {
                // On the tutorial's second question, the tutorial panel is moved, only arrows 2
                // and 3 are shown, tutorijali[2] is displayed, and clickOnPower is set.
                if (playTutorial && questionsInAGame == 2)
                {
                    GameObject.Find("Tutorial text").transform.parent.localPosition = new Vector3(0, 0, 6.92f);
                    GameObject.Find("Tutorial strelica").GetComponent<Renderer>().enabled = false;
                    GameObject.Find("Tutorial strelica2").GetComponent<Renderer>().enabled = true;
                    GameObject.Find("Tutorial strelica3").GetComponent<Renderer>().enabled = true;
                    GameObject.Find("Tutorial strelica4").GetComponent<Renderer>().enabled = false;

                    GameObject.Find("tutorialplayTekst").GetComponent<TextMesh>().text = tutorijali[2];
                    GameObject.Find("Tutorial text").GetComponent<Animation>()["Tutorial pojavljuje"].speed = 1;
                    GameObject.Find("Tutorial text").GetComponent<Animation>()["Tutorial pojavljuje"].normalizedTime = 0;
                    GameObject.Find("Tutorial text").GetComponent<Animation>().Play("Tutorial pojavljuje");
                    clickOnPower = true;
                }
                GamePlayTorba.transform.FindChild("Dugme stop").GetComponent<Renderer>().material = powerOn;
                GamePlayTorba.transform.FindChild("Dugme Slow").GetComponent<Renderer>().material = powerOn;

                GamePlayTorba.transform.FindChild("Dugme stop").FindChild("Bljesak kruzni").GetComponent<ParticleSystem>().Play();
                GamePlayTorba.transform.FindChild("Dugme Slow").FindChild("Bljesak kruzni").GetComponent<ParticleSystem>().Play();

                GamePlayTorba.GetComponent<Animation>().enabled = true;
                GamePlayTorba.GetComponent<Animation>().Play("gamePlayTorbaCrveno");
            }

            waitForContinue = true;
            // Rewinds the big play button clip to its start and plays it forward at normal speed.
            ContinueButton.GetComponent<Animation>()["VelikoPlayDugme"].normalizedTime = 0;
            ContinueButton.GetComponent<Animation>()["VelikoPlayDugme"].speed = 1;
            ContinueButton.GetComponent<Animation>().Play("VelikoPlayDugme");

            // Starts the position particles on the three opponents while the game waits for the
            // player.
            player4.transform.GetChild(0).GetChild(0).GetChild(0).FindChild("Pozicija").GetComponent<ParticleSystem>().Play();
            player3.transform.GetChild(0).GetChild(0).GetChild(0).FindChild("Pozicija").GetComponent<ParticleSystem>().Play();
            player2.transform.GetChild(0).GetChild(0).GetChild(0).FindChild("Pozicija").GetComponent<ParticleSystem>().Play();

            dugmePauza.transform.parent.GetComponent<Animation>().enabled = true;
            dugmePauza.transform.parent.GetComponent<Animation>().Play("dugmePauza");
            dugmePauza.transform.GetComponent<Collider>().enabled = true;

            if ((playTutorial && questionsInAGame > 1) || !playTutorial)
            {
                GamePlayTorba.transform.FindChild("Dugme stop").GetComponent<Renderer>().material = powerOn;
                GamePlayTorba.transform.FindChild("Dugme Slow").GetComponent<Renderer>().material = powerOn;

                GamePlayTorba.transform.FindChild("Dugme stop").FindChild("Bljesak kruzni").GetComponent<ParticleSystem>().Play();
                GamePlayTorba.transform.FindChild("Dugme Slow").FindChild("Bljesak kruzni").GetComponent<ParticleSystem>().Play();

                GamePlayTorba.GetComponent<Animation>().enabled = true;
                GamePlayTorba.GetComponent<Animation>().Play("gamePlayTorbaCrveno");
            }

            // playContinue is set only on this path, not when an opponent stop skips the continue
            // step.
            playContinue = true;
        }
        else waitForContinue = false;


        // Waits each frame until waitForContinue is cleared elsewhere or any opponent raises its
        // stop flag.
        while (waitForContinue && !ply2stop && !ply3stop && !ply4stop)
            yield return null;

        // An opponent stop takes over: the play button clip runs backward from its end at double
        // speed and its collider is turned off, so the player can no longer continue.
        if (ply2stop || ply3stop || ply4stop)
        {
            ContinueButton.GetComponent<Animation>()["VelikoPlayDugme"].normalizedTime = 1f;
            ContinueButton.GetComponent<Animation>()["VelikoPlayDugme"].speed = -2;
            waitForContinue = false;
            ContinueButton.GetComponent<Animation>().Play("VelikoPlayDugme");
            ContinueButton.GetComponent<Collider>().enabled = false;
            // If the share prompt is showing, its "rateApp" clip plays backward from the end to
            // retract it.
            if (shareQuestion)
            {
                shareQuestion = false;
                GameObject.Find("shareQuestion").GetComponent<Animation>()["rateApp"].normalizedTime = 1;
                GameObject.Find("shareQuestion").GetComponent<Animation>()["rateApp"].speed = -1;
                GameObject.Find("shareQuestion").GetComponent<Animation>().Play("rateApp");
            }

            player4.transform.GetChild(0).GetChild(0).GetChild(0).FindChild("Pozicija").GetComponent<ParticleSystem>().Stop();
            player3.transform.GetChild(0).GetChild(0).GetChild(0).FindChild("Pozicija").GetComponent<ParticleSystem>().Stop();
            player2.transform.GetChild(0).GetChild(0).GetChild(0).FindChild("Pozicija").GetComponent<ParticleSystem>().Stop();
            dugmePauza.transform.GetComponent<Collider>().enabled = false;
            // The stop and slow buttons and their first two children are hidden only when the
            // player has energy left.
            if (PlayerInfo.energy > 0)
            {
                GamePlayTorba.transform.FindChild("Dugme Slow").GetComponent<Renderer>().enabled = false;
                GamePlayTorba.transform.FindChild("Dugme Slow").GetChild(0).GetComponent<Renderer>().enabled = false;
                GamePlayTorba.transform.FindChild("Dugme Slow").GetChild(1).GetComponent<Renderer>().enabled = false;
                GamePlayTorba.transform.FindChild("Dugme stop").GetComponent<Renderer>().enabled = false;
                GamePlayTorba.transform.FindChild("Dugme stop").GetChild(0).GetComponent<Renderer>().enabled = false;
                GamePlayTorba.transform.FindChild("Dugme stop").GetChild(1).GetComponent<Renderer>().enabled = false;
            }


            // Stopping by name first keeps only one setPitanje coroutine running before it is
            // started again.
            StopCoroutine("setPitanje");
            StartCoroutine("setPitanje");
            // Setting playAll makes the next calls of resumePitanje2 to resumePitanje4 hold at
            // their first loop until it is cleared.
            playAll = true;
            waitForContinue = false;
        }
        // Each reverse stop or slow effect lasts one turn; any flag that is set is cleared and
        // that player's icon is stopped and hidden.
        if (reverseStop1)
        {
            reverseStop1 = false;
            player1Icon.Stop();
            player1Icon.GetComponent<Renderer>().enabled = false;
        }
        if (reverseSlow1)
        {
            reverseSlow1 = false;
            player1Icon.Stop();
            player1Icon.GetComponent<Renderer>().enabled = false;
        }
        if (reverseStop2)
        {
            reverseStop2 = false;
            player2Icon.Stop();
            player2Icon.GetComponent<Renderer>().enabled = false;

        }
        if (reverseSlow2)
        {
            reverseSlow2 = false;
            player2Icon.Stop();
            player2Icon.GetComponent<Renderer>().enabled = false;
        }
        if (reverseStop3)
        {
            reverseStop3 = false;
            player3Icon.Stop();
            player3Icon.GetComponent<Renderer>().enabled = false;
        }
        if (reverseSlow3)
        {
            reverseSlow3 = false;
            player3Icon.Stop();
            player3Icon.GetComponent<Renderer>().enabled = false;
        }
        if (reverseStop4)
        {
            reverseStop4 = false;
            player4Icon.Stop();
            player4Icon.GetComponent<Renderer>().enabled = false;
        }
        if (reverseSlow4)
        {
            reverseSlow4 = false;
            player4Icon.Stop();
            player4Icon.GetComponent<Renderer>().enabled = false;
        }


    }

    void Emit()
    {

        // Records when the last coin was emitted. realtimeSinceStartup is not affected by
        // Time.timeScale, so pausing the game does not change it.
        lastCoinTime = Time.realtimeSinceStartup;
    }




    /// <summary>
    /// Invoked by name from stopZezancija and resets all three ad icon flags together.
    /// </summary>
    void ClearAdIconState()
    {
        playingAdds = false;
        hiding = false;
        outAdd = false;
    }
    void d2()
    {
        outAdd = true;
    }
    /// <summary>
    /// Hides the ad icon: its exit clip plays backward from the end (speed -1, normalizedTime 1).
    /// hiding stays set until ClearAdIconState runs 0.6 s later; Invoke counts scaled game time, so
    /// a paused game delays the reset.
    /// </summary>
    void stopZezancija()
    {
       
        Invoke("ClearAdIconState", 0.6f);
        hiding = true;
        GameObject.Find("IKONA").GetComponent<Animation>().Stop();
        GameObject.Find("IKONA").GetComponent<Animation>()["ikona animacija izlazi u igri"].speed = -1;
        GameObject.Find("IKONA").GetComponent<Animation>()["ikona animacija izlazi u igri"].normalizedTime = 1f;
        GameObject.Find("IKONA").GetComponent<Animation>().Play("ikona animacija izlazi u igri");
        // playingAdds is cleared immediately here and again by ClearAdIconState.
        playingAdds = false;
    }
}
