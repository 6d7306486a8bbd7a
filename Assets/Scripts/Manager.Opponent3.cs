/*
 * Runs opponent 3's turn as a coroutine. It first resolves slow and stop effects aimed at this
 * opponent and may grant a speed boost. It then picks a move distance from the race difficulty
 * band, the points and randomness, and plays the path animation by that amount, waiting on its
 * callback. Next it joins a shared turn barrier, decrementing waitForOthers and waiting for it to
 * reach zero and for waitForContinue. Afterwards it may use a slow or stop power-up against a
 * player who is ahead, setting the shared flags that the next turn reads.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class Manager : MonoBehaviour
{
    /// <summary>
    /// Must run as a coroutine, since it yields across several frames and waits on flags that other
    /// code sets.
    /// </summary>
    IEnumerator WaitForPlayer3()
    {
        // speedLocal stays false throughout and is only handed on to the path animation call.
        bool speedLocal = false;
        bool slowDown = false;
        // slowee on its own slows this opponent for the coming move.
        if (slowee)
        {
            slowDown = true;
        }
        // When slowee2 and skipSlow3 are both set, the slow is one this opponent cast itself at
        // the end of its previous turn, where both are set together. So the slow is cancelled and
        // skipSlow3 is spent.
        if (slowee2 && skipSlow3)
        {
            slowDown = skipSlow3 = false;
        }
        bool stopped = false;
        // A stop hits this opponent when stopee is set and either order[0] is 2, or order[0] is 0
        // and order[1] is 2. stopped then makes it skip moving this turn.
        if (order[0] == 2 && stopee || order[0] == 0 && order[1] == 2 && stopee)
        {
            reverseStop3 = stopped = true;
        }
        // Holds the turn for as long as playAll is true.
        while (playAll)
        {
            yield return null;
        }
        // helpneki caps how many speed boosts this opponent may have had. Random.Range with ints
        // excludes the upper bound, so the draw is 0–1 normally, 0–2 at level 5 and 0–3 at level
        // 10, and every difficulty band uses that same range.
        int helpneki = 0;

        if ((raceDifficulty >= 20 && raceDifficulty < 30) || (raceDifficulty >= 40 && raceDifficulty < 50))
        {
            helpneki = Random.Range(0, 2 + ((PlayerInfo.level == 5) ? 1 : ((PlayerInfo.level == 10) ? 2 : 0)));
        }
        else if ((raceDifficulty >= 0 && raceDifficulty < 10) || (raceDifficulty >= 50 && raceDifficulty < 60))
        {
            helpneki = Random.Range(0, 2 + ((PlayerInfo.level == 5) ? 1 : ((PlayerInfo.level == 10) ? 2 : 0)));
        }
        else
        {
            helpneki = Random.Range(0, 2 + ((PlayerInfo.level == 5) ? 1 : ((PlayerInfo.level == 10) ? 2 : 0)));
        }
        if (!stopped)
        {
            // The chance is (1 + level bonus) in 10, so 10%, 20% at level 5 and 30% at level 10.
            // It applies only after more than three questions and only while speedNumber3 is below
            // this turn's helpneki; a helpneki of 0 blocks the boost.
            if (Random.Range(0, 10) < 1 + ((PlayerInfo.level == 5) ? 1 : ((PlayerInfo.level == 10) ? 2 : 0)) && speedNumber3 < helpneki && questionsInAGame > 3)
            {
                speedNumber3++;
                speed3 = true;
                player3Icon.GetComponent<Renderer>().material = IkonaSpeed;
                player3Icon.GetComponent<Renderer>().enabled = true;
                player3Icon.Play();
                player3Maker.transform.FindChild("speed").GetComponent<Renderer>().enabled = true;
                // Shows only the mock child named "speed" and hides the rest before playing the
                // mock animation; the slow and stop branches below use the same pattern.
                for (int kama = 0; kama < player3Mock.childCount; kama++)
                {
                    if (player3Mock.GetChild(kama).name == "speed")
                        player3Mock.GetChild(kama).GetComponent<Renderer>().enabled = true;
                    else
                        player3Mock.GetChild(kama).GetComponent<Renderer>().enabled = false;
                }
                player3Mock.GetComponent<Animation>().Play();
            }
        }
        // wait is cleared only by the animation callback, or at once when the opponent is stopped.
        bool wait = true;
        if (stopped)
        {
            // A stopped opponent skips the whole move and goes straight to the flag reset and the
            // barrier.
            reverseStop3 = true;
            wait = false;
        }
        else
        {
            // PlayMove3 is scheduled after a random 0–0.3 s delay, but only while the "partikli
            // kraj" particles are not playing.
            if (!GameObject.Find("partikli kraj").GetComponent<ParticleSystem>().isPlaying)
                Invoke("PlayMove3", Random.Range(0f, 0.3f));
            int vred;
            // 20% of turns take the maximum of 250 directly, skipping the difficulty rules and the
            // first-game reduction.
            if (Random.Range(0, 100) < 20)
            {
                vred = 250;
            }
            else
            {
                // Bands 20–29 and 40–49 ignore moveBy. 60% of the time the draw is 200–249,
                // otherwise 150–229. The result is halved when index 1 has more than 500 points
                // over index 0, e.g. 220 becomes 110.
                if ((raceDifficulty >= 20 && raceDifficulty < 30) || (raceDifficulty >= 40 && raceDifficulty < 50))
                {
                    if (Random.Range(0, 10) < 6)
                    {
                        vred = Random.Range(200, 250);
                    }
                    else
                    {
                        vred = Random.Range(150, 230);
                    }
                    if (GetCurrentPoints(0) + 500 < GetCurrentPoints(1))
                    {
                        vred /= 2;
                    }
                }
                else if ((raceDifficulty >= 0 && raceDifficulty < 10) || (raceDifficulty >= 50 && raceDifficulty < 60))
                {
                    // Bands 0–9 and 50–59 vary around moveBy and clamp to 170–250. When index 0
                    // has more points than index 2, the spread is -50..79 and pokusaj 4 adds 50
                    // with a floor of 180. For example, moveBy 200 plus 30 gives 230, which the
                    // bonus clamps to 250.
                    if (GetCurrentPoints(0) > GetCurrentPoints(2))
                    {
                        vred = Mathf.Clamp(moveBy + Random.Range(-50, 80), 170, 250);
                        if (pokusaj == 4)
                        {
                            vred = Mathf.Clamp(vred + 50, 180, 250);
                        }
                    }
                    else
                    {
                        vred = Mathf.Clamp(moveBy + Random.Range(-60, 60), 170, 250);
                    }
                }
                else
                {
                    // The remaining bands use wider spreads: -40..139 when index 0 leads index 2,
                    // otherwise -90..99, with the same clamp and pokusaj bonus. For example,
                    // moveBy 150 minus 90 gives 60, which clamps up to 170.
                    if (GetCurrentPoints(0) > GetCurrentPoints(2))
                    {
                        vred = Mathf.Clamp(moveBy + Random.Range(-40, 140), 170, 250);
                        if (pokusaj == 4)
                        {
                            vred = Mathf.Clamp(vred + 50, 180, 250);
                        }
                    }
                    else
                    {
                        vred = Mathf.Clamp(moveBy + Random.Range(-90, 100), 170, 250);
                    }
                }
                // Until PlayerPrefs has the "FirstGame" key, moves are cut to 85% and truncated,
                // e.g. 230 becomes 195.
                if (!PlayerPrefs.HasKey("FirstGame"))
                {
                    vred = (int)(vred * 0.85f);
                }
            }
            // The slow halves first and the speed boost then multiplies by 1.5 with truncation, so
            // 250 with both becomes 125 and then 187. reverseSlow3 records that the slow was
            // applied.
            if (slowDown)
            {
                vred /= 2;
                reverseSlow3 = true;
            }

            if (speed3)
            {
                vred = (int)(vred * 1.5f);
            }
            // ply3Add keeps the final distance of this move.
            ply3Add = vred;
            // normalizedTime × 2748 puts the current position on the same scale as vred, with 2748
            // being the clip's end. If adding vred passes the end, the camera turns to the finish
            // and the music name switches before the move. For example, 0.95 gives 2610, and
            // adding 200 gives 2810, which triggers it.
            if (whatAnimation3 == "Animacija Putanje" && (player3.GetComponent<Animation>()[whatAnimation3].normalizedTime * 2748f) + vred > 2748)
            {
                cameraScriptRef.LookAtEnd();
                AuticScript.whatmusic = "SAmerikaTheme2";
            }
            // The path animation coroutine moves player 3 by vred. Its callback is the only thing
            // that ends the wait loop below, so without that call this coroutine never reaches the
            // barrier.
            StartCoroutine(player3.GetComponent<Animation>().Play(whatAnimation3, vred, totalFrames3, true, speedLocal, delegate (bool what)
            {
                wait = false;
            },3));
            while (wait)
            {
                yield return null;
            }
        }
            // Clears the shared slow and stop flags after this opponent's move. Power-ups cast
            // later in this coroutine set them again for the following turn.
            sloweeBot = slowee = slowee2 = stopee = false;
        // Puts the car's nested model into the idle clip named after its AuticScript's current
        // state, unless the end particles are playing.
        if (!GameObject.Find("partikli kraj").GetComponent<ParticleSystem>().isPlaying)
            player3.transform.GetChild(0).GetChild(0).GetChild(0).GetComponent<Animation>().Play(player3.transform.GetChild(0).GetComponent<AuticScript>().GetCurrentState() + " idle");
        // waitForOthers is a shared countdown. This opponent decrements it, then waits for it to
        // reach 0, for waitForContinue to turn true, and for a further half second.
        waitForOthers--;
        
        while (waitForOthers > 0)
        {
            yield return null;
        }
        while (!waitForContinue)
        {
            yield return null;
        }
        yield return new WaitForSeconds(0.5f);
        // A speed boost lasts for one move, so its icon and marker are cleared here.
        if (speed3)
        {
            speed3 = false;
            player3Icon.Stop();
            player3Icon.GetComponent<Renderer>().enabled = false;
            player3Maker.transform.FindChild("speed").GetComponent<Renderer>().enabled = false;

        }
        // Slow power-up: it needs slowPl3, both player 1 and player 3 on the path clip, and player
        // 1 more than 600 ahead. Random.Range(0,10) > 5 gives a 40% chance, and using it clears
        // slowPl3.
        if (whatAnimation == "Animacija Putanje" && whatAnimation3 == "Animacija Putanje" && slowPl3)
        {
            if ((int)(player1.GetComponent<Animation>()["Animacija Putanje"].normalizedTime * 2748f) > (int)(player3.GetComponent<Animation>()["Animacija Putanje"].normalizedTime * 2748f) + 600)
            {
                if (Random.Range(0, 10) > 5)
                {
                    slowPl3 = false;
                    ply3Slow = true;
                    // skipSlow3, together with slowee2 set below, lets player 3's own next turn
                    // cancel this slow, while slowee and sloweeBot stay set.
                    slowee = skipSlow3 = sloweeBot = true;
                    for (int kama = 0; kama < player3Mock.childCount; kama++)
                    {
                        if (player3Mock.GetChild(kama).name == "slow")
                            player3Mock.GetChild(kama).GetComponent<Renderer>().enabled = true;
                        else
                            player3Mock.GetChild(kama).GetComponent<Renderer>().enabled = false;
                    }
                    player3Mock.GetComponent<Animation>().Play();
                    // The slow material replaces a player's icon only if that icon is not
                    // currently playing the stop material, so a visible stop is not overwritten.
                    // The slow markers are shown regardless.
                    if (!(player2Icon.GetComponent<Renderer>().material.name == "stop ikona (Instance)" && player2Icon.isPlaying))
                    {
                        player2Icon.GetComponent<Renderer>().material = IkonaSlow;
                        player2Icon.GetComponent<Renderer>().enabled = true;
                        player2Icon.Play();
                    }
                    player2Maker.transform.FindChild("slow").GetComponent<Renderer>().enabled = true;
                    player4Maker.transform.FindChild("slow").GetComponent<Renderer>().enabled = true;
                    player1Maker.transform.FindChild("slow").GetComponent<Renderer>().enabled = true;
                    if (!(player4Icon.GetComponent<Renderer>().material.name == "stop ikona (Instance)" && player4Icon.isPlaying))
                    {
                        player4Icon.GetComponent<Renderer>().material = IkonaSlow;
                        player4Icon.GetComponent<Renderer>().enabled = true;
                        player4Icon.Play();
                    }
                    Debug.Log(player1Icon.GetComponent<Renderer>().material.name + "%%%%" + player1Icon.isPlaying);
                    if (!(player1Icon.GetComponent<Renderer>().material.name == "stop ikona (Instance)" && player1Icon.isPlaying))
                    {
                        player1Icon.GetComponent<Renderer>().material = IkonaSlow;
                        player1Icon.GetComponent<Renderer>().enabled = true;
                        player1Icon.Play();
                    }
                    slowee2 = true;


                    // The first power-up of a game switches the tutorial: arrows are hidden, the
                    // text panel is moved, the text is set to tutorijali[4], and the appear
                    // animation restarts from its start at normal speed. FirstSlow is cleared, so
                    // this happens once.
                    if (FirstSlow)
                    {
                        FirstSlow = false;
                        stopTutorialSlow = true;
                        GameObject.Find("Tutorial strelica").GetComponent<Renderer>().enabled = false;
                        GameObject.Find("Tutorial text").transform.parent.localPosition = new Vector3(0, -1.7f, 6.92f);
                        GameObject.Find("Tutorial strelica2").GetComponent<Renderer>().enabled = false;
                        GameObject.Find("Tutorial strelica3").GetComponent<Renderer>().enabled = false;
                        GameObject.Find("Tutorial strelica4").GetComponent<Renderer>().enabled = false;
                        GameObject.Find("tutorialplayTekst").GetComponent<TextMesh>().text = tutorijali[4];
                        GameObject.Find("Tutorial text").GetComponent<Animation>().Stop();
                        GameObject.Find("Tutorial text").GetComponent<Animation>()["Tutorial pojavljuje"].speed = 1;
                        GameObject.Find("Tutorial text").GetComponent<Animation>()["Tutorial pojavljuje"].normalizedTime = 0f;
                        GameObject.Find("Tutorial text").GetComponent<Animation>().Play("Tutorial pojavljuje");
                    }
                }
            }
        }
        // Stop aimed at player 1: it needs order[0] to be 0 and player 1 to lead player 3 by more
        // than 300. Random.Range(0,10) > 3 gives a 60% chance. It sets ply3stop and restarts
        // "Loading start 1" from zero.
        if (whatAnimation == "Animacija Putanje" && whatAnimation3 == "Animacija Putanje" && stopPl3 && order[0] == 0)
        {
            if ((int)(player1.GetComponent<Animation>()["Animacija Putanje"].normalizedTime * 2748f) > (int)(player3.GetComponent<Animation>()["Animacija Putanje"].normalizedTime * 2748f) + 300)
            {
                if (Random.Range(0, 10) > 3)
                {
                    stopPl3 = false;
                    ply3stop = true;
                    for (int kama = 0; kama < player3Mock.childCount; kama++)
                    {
                        if (player3Mock.GetChild(kama).name == "stop")
                            player3Mock.GetChild(kama).GetComponent<Renderer>().enabled = true;
                        else
                            player3Mock.GetChild(kama).GetComponent<Renderer>().enabled = false;
                    }
                    player3Mock.GetComponent<Animation>().Play();
                    player1Icon.GetComponent<Renderer>().material = IkonaStop;
                    GameObject.Find("Loading").GetComponent<Animation>().Stop();
                    GameObject.Find("Loading").GetComponent<Animation>()["Loading start 1"].normalizedTime = 0;
                    GameObject.Find("Loading").GetComponent<Animation>()["Loading start 1"].speed = 1;
                    GameObject.Find("Loading").GetComponent<Animation>().Play("Loading start 1");
                    player1Icon.GetComponent<Renderer>().enabled = true;
                    player1Icon.Play();
                    if (FirstSlow)
                    {
                        FirstSlow = false;
                        stopTutorialSlow = true;
                        GameObject.Find("Tutorial strelica").GetComponent<Renderer>().enabled = false;
                        GameObject.Find("Tutorial text").transform.parent.localPosition = new Vector3(0, -1.7f, 6.92f);
                        GameObject.Find("Tutorial strelica2").GetComponent<Renderer>().enabled = false;
                        GameObject.Find("Tutorial strelica3").GetComponent<Renderer>().enabled = false;
                        GameObject.Find("Tutorial strelica4").GetComponent<Renderer>().enabled = false;
                        GameObject.Find("tutorialplayTekst").GetComponent<TextMesh>().text = tutorijali[4];
                        GameObject.Find("Tutorial text").GetComponent<Animation>().Stop();
                        GameObject.Find("Tutorial text").GetComponent<Animation>()["Tutorial pojavljuje"].speed = 1;
                        GameObject.Find("Tutorial text").GetComponent<Animation>()["Tutorial pojavljuje"].normalizedTime = 0f;
                        GameObject.Find("Tutorial text").GetComponent<Animation>().Play("Tutorial pojavljuje");
                    }
                }
            }
        }
        // A rare random stop: values 96–99 out of 0–99 give a 4% chance, after more than four
        // questions. It targets whoever is order[0]: index 0 gets the ply3stop and Loading
        // handling, while indices 1 and 3 get stopee with an icon and marker.
        if (Random.Range(0, 100) > 95 && questionsInAGame > 4 && order[0] != 2 && stopPl3)
        {
            for (int kama = 0; kama < player3Mock.childCount; kama++)
            {
                if (player3Mock.GetChild(kama).name == "stop")
                    player3Mock.GetChild(kama).GetComponent<Renderer>().enabled = true;
                else
                    player3Mock.GetChild(kama).GetComponent<Renderer>().enabled = false;
            }
            player3Mock.GetComponent<Animation>().Play();
            

            if (order[0] == 0)
            {
                stopPl3 = false;
                ply3stop = true;
                player1Icon.GetComponent<Renderer>().material = IkonaStop;
                GameObject.Find("Loading").GetComponent<Animation>().Stop();
                GameObject.Find("Loading").GetComponent<Animation>()["Loading start 1"].normalizedTime = 0;
                GameObject.Find("Loading").GetComponent<Animation>()["Loading start 1"].speed = 1;
                GameObject.Find("Loading").GetComponent<Animation>().Play("Loading start 1");
                player1Icon.GetComponent<Renderer>().enabled = true;
                player1Icon.Play();
                player1Maker.transform.FindChild("stop").GetComponent<Renderer>().enabled = true;
            }
            if (order[0] == 1)
            {
                player2Icon.GetComponent<Renderer>().material = IkonaStop;
                player2Icon.GetComponent<Renderer>().enabled = true;
                player2Icon.Play();
                stopee = true;
                player2Maker.transform.FindChild("stop").GetComponent<Renderer>().enabled = true;
            }
            if (order[0] == 2)
            {
                player3Icon.GetComponent<Renderer>().material = IkonaStop;
                player3Icon.GetComponent<Renderer>().enabled = true;
                player3Icon.Play();
                stopee = true;
                player3Maker.transform.FindChild("stop").GetComponent<Renderer>().enabled = true;
            }
            if (order[0] == 3)
            {
                player4Icon.GetComponent<Renderer>().material = IkonaStop;
                player4Icon.GetComponent<Renderer>().enabled = true;
                player4Icon.Play();
                stopee = true;
                player4Maker.transform.FindChild("stop").GetComponent<Renderer>().enabled = true;
            }
        }
        // Stop aimed at player 2: it needs order[0] to be 1 and player 2 to lead player 3 by more
        // than 800, with a 60% chance. It sets stopee and shows the stop icon and marker on player
        // 2.
        if (whatAnimation3 == "Animacija Putanje" && whatAnimation3 == "Animacija Putanje" && stopPl3 && order[0] == 1)
        {
            if ((int)(player2.GetComponent<Animation>()["Animacija Putanje"].normalizedTime * 2748f) > (int)(player3.GetComponent<Animation>()["Animacija Putanje"].normalizedTime * 2748f) + 800)
            {
                if (Random.Range(0, 10) > 3)
                {
                    stopee = true;
                    for (int kama = 0; kama < player3Mock.childCount; kama++)
                    {
                        if (player3Mock.GetChild(kama).name == "stop")
                            player3Mock.GetChild(kama).GetComponent<Renderer>().enabled = true;
                        else
                            player3Mock.GetChild(kama).GetComponent<Renderer>().enabled = false;
                    }
                    player3Mock.GetComponent<Animation>().Play();
                    player2Icon.GetComponent<Renderer>().material = IkonaStop;
                    player2Icon.GetComponent<Renderer>().enabled = true;
                    player2Icon.Play();
                    player2Maker.transform.FindChild("stop").GetComponent<Renderer>().enabled = true;
                }
            }
        }
        // Stop aimed at player 4: it needs order[0] to be 3 and both players on the path clip,
        // with player 4 more than 800 ahead and a 60% chance. It sets stopee and shows player 4's
        // stop icon and marker.
        if (whatAnimation4 == "Animacija Putanje" && whatAnimation3 == "Animacija Putanje" && stopPl3 && order[0] == 3)
        {
            if ((int)(player4.GetComponent<Animation>()["Animacija Putanje"].normalizedTime * 2748f) > (int)(player3.GetComponent<Animation>()["Animacija Putanje"].normalizedTime * 2748f) + 800)
            {
                if (Random.Range(0, 10) > 3)
                {
                    stopee = true;
                    for (int kama = 0; kama < player3Mock.childCount; kama++)
                    {
                        if (player3Mock.GetChild(kama).name == "stop")
                            player3Mock.GetChild(kama).GetComponent<Renderer>().enabled = true;
                        else
                            player3Mock.GetChild(kama).GetComponent<Renderer>().enabled = false;
                    }
                    player3Mock.GetComponent<Animation>().Play();
                    player4Icon.GetComponent<Renderer>().material = IkonaStop;
                    player4Icon.GetComponent<Renderer>().enabled = true;
                    player4Icon.Play();
                    player4Maker.transform.FindChild("stop").GetComponent<Renderer>().enabled = true;
                }
            }
        }
        
    }
}
