/*
 * Runs one answer round for the fourth racer as a coroutine and leaves end-of-round slow and stop
 * effects for the next round. It waits while playAll is set. It may grant a speed boost, then
 * computes a move distance vred from raceDifficulty, the current points, moveBy, pokusaj and the
 * slow and speed flags. It plays the path animation by that amount and yields until the animation
 * callback fires. Then it decrements the shared waitForOthers counter and waits for the counter to
 * reach zero and for waitForContinue. Finally it may set slowee, stopee or ply4stop and show the
 * matching icons, which the next call reads at its start.
 */
using UnityEngine;
using System;
using System.Collections;

public partial class Manager : MonoBehaviour
{
    /// <summary>
    /// Each step below depends on flags left by the previous round, so the order of checks matters.
    /// Flags are read at the top, cleared after the move, and only then set again for the next
    /// round.
    /// </summary>
    private IEnumerator WaitForPlayer4()
    {
        bool speedLocal = false;
        bool slowDown = false;
        // A slow set by the previous round halves this round's move, applied further down.
        if (this.slowee)
        {
            slowDown = true;
        }
        // When this racer cast the slow itself (skipSlow4 and slowee2 are both set at the end of a
        // round), the slow is cancelled for it. The caster is therefore not hit by its own effect.
        if (this.slowee2 && this.skipSlow4)
        {
            slowDown = false;
        }
        this.skipSlow4 = false;
        bool stopped = false;
        // The stop hits this racer when it is first in order, or when order[0] is 0 and it is
        // second. In both cases it does not move this round, and reverseStop4 is raised.
        if (this.order[0] == 3 && this.stopee || this.order[0] == 0 && this.order[1] == 3 && this.stopee)
        {
            stopped = true;
            this.reverseStop4 = true;
        }
        // Yields one frame at a time while playAll is set, so no move starts until it clears.
        while (this.playAll)
        {
            yield return null;
        }
        // helpneki caps how many speed boosts this racer may receive in a game. Random.Range with
        // ints excludes the upper bound. Level 5 gives a cap of 0–2, level 10 gives 0–3, and any
        // other level gives 0–1. Every raceDifficulty band below uses the same three choices.
        int helpneki = 0;
        if ((this.raceDifficulty >= 30 && this.raceDifficulty < 40) || (this.raceDifficulty >= 50 && this.raceDifficulty < 60))
        {
            if (PlayerInfo.level == 5)
            {
                helpneki = UnityEngine.Random.Range(0, 3);
            }
            else if (PlayerInfo.level == 10)
            {
                helpneki = UnityEngine.Random.Range(0, 4);
            }
            else
            {
                helpneki = UnityEngine.Random.Range(0, 2);
            }
        }
        else if ((this.raceDifficulty >= 10 && this.raceDifficulty < 20) || (this.raceDifficulty >= 40 && this.raceDifficulty < 50))
        {
            if (PlayerInfo.level == 5)
            {
                helpneki = UnityEngine.Random.Range(0, 3);
            }
            else if (PlayerInfo.level == 10)
            {
                helpneki = UnityEngine.Random.Range(0, 4);
            }
            else
            {
                helpneki = UnityEngine.Random.Range(0, 2);
            }
        }
        else
        {
            if (PlayerInfo.level == 5)
            {
                helpneki = UnityEngine.Random.Range(0, 3);
            }
            else if (PlayerInfo.level == 10)
            {
                helpneki = UnityEngine.Random.Range(0, 4);
            }
            else
            {
                helpneki = UnityEngine.Random.Range(0, 2);
            }
        }
        if (!stopped)
        {
            // The chance of a boost is 1 in 10, plus 1 at level 5 or 2 at level 10. For example,
            // at level 10 the draw Range(0,10) must be below 3, a 30% chance. A boost is also
            // granted only while speedNumber4 is below helpneki and after more than three
            // questions.
            if (UnityEngine.Random.Range(0, 10) < 1 + ((PlayerInfo.level == 5) ? 1 : ((PlayerInfo.level == 10) ? 2 : 0))
                    && this.speedNumber4 < helpneki && this.questionsInAGame > 3)
            {
                this.speedNumber4++;
                this.speed4 = true;
                this.player4Icon.GetComponent<Renderer>().material = this.IkonaSpeed;
                this.player4Icon.GetComponent<Renderer>().enabled = true;
                this.player4Icon.Play();
                this.player4Maker.transform.FindChild("speed").GetComponent<Renderer>().enabled = true;
                // Enables only the child named "speed" under player4Mock and hides all the others,
                // so the mock shows a single effect symbol when its animation plays.
                for (int i = 0; i < this.player4Mock.childCount; i++)
                {
                    if (this.player4Mock.GetChild(i).name == "speed")
                    {
                        this.player4Mock.GetChild(i).GetComponent<Renderer>().enabled = true;
                    }
                    else
                    {
                        this.player4Mock.GetChild(i).GetComponent<Renderer>().enabled = false;
                    }
                }
                this.player4Mock.GetComponent<Animation>().Play();
            }
        }
        // wait is captured by the animation callback below. It stays true until the move finishes,
        // or is cleared at once when the racer is stopped and does not move.
        bool wait = true;
        if (stopped)
        {
            this.reverseStop4 = true;
            wait = false;
        }
        else
        {
            // The move sound or effect is skipped once the "partikli kraj" particle system is
            // playing. A random delay of up to 0.3 s is added.
            if (!GameObject.Find("partikli kraj").GetComponent<ParticleSystem>().isPlaying)
            {
                Invoke("PlayMove4", UnityEngine.Random.Range(0f, 0.3f));
            }
            int vred;
            // There is a flat 20% chance of the full 250. That path skips the difficulty rules and
            // the first-game reduction below.
            if (UnityEngine.Random.Range(0, 100) < 20)
            {
                vred = 250;
            }
            else
            {
                // In this band the move is 200–249 with a 60% chance, otherwise 150–229. It is
                // halved when player 0 trails player 1 by more than 500 points. For example, 1000
                // against 1600 turns 240 into 120.
                if ((this.raceDifficulty >= 30 && this.raceDifficulty < 40) || (this.raceDifficulty >= 50 && this.raceDifficulty < 60))
                {
                    if (UnityEngine.Random.Range(0, 10) < 6)
                    {
                        vred = UnityEngine.Random.Range(200, 250);
                    }
                    else
                    {
                        vred = UnityEngine.Random.Range(150, 230);
                    }
                    if (this.GetCurrentPoints(0) + 500f < this.GetCurrentPoints(1))
                    {
                        vred /= 2;
                    }
                }
                else if ((this.raceDifficulty >= 10 && this.raceDifficulty < 20) || (this.raceDifficulty >= 40 && this.raceDifficulty < 50))
                {
                    // While player 0 leads player 2, the move is moveBy plus a bonus from −50 to
                    // 79, clamped to 170–250. With moveBy 200 and a draw of −50, the result is
                    // clamped from 150 up to 170. If pokusaj is 4, 50 is added and the value is
                    // clamped to 180–250, giving 220.
                    if (this.GetCurrentPoints(0) > this.GetCurrentPoints(2))
                    {
                        vred = Mathf.Clamp(this.moveBy + UnityEngine.Random.Range(-50, 80), 170, 250);
                        if (this.pokusaj == 4)
                        {
                            vred = Mathf.Clamp(vred + 50, 180, 250);
                        }
                    }
                    else
                    {
                        vred = Mathf.Clamp(this.moveBy + UnityEngine.Random.Range(-60, 60), 170, 250);
                    }
                }
                else if (this.GetCurrentPoints(0) > this.GetCurrentPoints(2))
                {
                    vred = Mathf.Clamp(this.moveBy + UnityEngine.Random.Range(-40, 140), 170, 250);
                    if (this.pokusaj == 4)
                    {
                        vred = Mathf.Clamp(vred + 50, 180, 250);
                    }
                }
                else
                {
                    vred = Mathf.Clamp(this.moveBy + UnityEngine.Random.Range(-90, 100), 170, 250);
                }
                // Until the "FirstGame" key exists in PlayerPrefs, the move is scaled by 0.85 and
                // truncated. For example, 200 becomes 170.
                if (!PlayerPrefs.HasKey("FirstGame"))
                {
                    vred = (int)(vred * 0.85f);
                }
            }
            // The slow and speed modifiers stack after the base value. For example, 170 halved is
            // 85, and times 1.5 it is truncated from 127.5 to 127. reverseSlow4 records that the
            // slow was applied.
            if (slowDown)
            {
                vred /= 2;
                this.reverseSlow4 = true;
            }
            if (speed4)
            {
                vred = (int)(vred * 1.5f);
            }
            // ply4Add keeps the final distance of this round's move for use outside this
            // coroutine.
            this.ply4Add = vred;
            // The animation position scaled by 2748 plus vred passing 2748 means this move would
            // carry past the end of the path. For example, normalizedTime 0.95 gives 2610.6, plus
            // 200 is over 2748. The camera then turns to the end and the end theme is chosen.
            if (this.whatAnimation4 == "Animacija Putanje" && (this.player4.GetComponent<Animation>()[this.whatAnimation4].normalizedTime * 2748f) + vred > 2748f)
            {
                this.cameraScriptRef.LookAtEnd();
                AuticScript.whatmusic = "SAmerikaTheme2";
            }
            // The animation advances by vred using totalFrames4. The delegate clears wait when the
            // move completes, which releases the loop below.
            StartCoroutine(this.player4.GetComponent<Animation>().Play(this.whatAnimation4, vred, this.totalFrames4, true, speedLocal, delegate(bool what)
            {
                wait = false;
            }, 4));
            while (wait)
            {
                yield return null;
            }
        }
        // Last round's slow and stop flags are cleared only after they were used for this move.
        // They must be cleared before the end-of-round checks below, or the new effects set there
        // would be wiped.
        this.slowee = this.stopee = false;
        this.sloweeBot = false;
        this.slowee2 = false;
        // Unless the end particles play, the car model returns to the idle clip for its current
        // state. The clip name is the state name from GetCurrentState followed by " idle".
        if (!GameObject.Find("partikli kraj").GetComponent<ParticleSystem>().isPlaying)
        {
            this.player4.transform.GetChild(0).GetChild(0).GetChild(0)
            .GetComponent<Animation>().Play(this.player4.transform.GetChild(0).GetComponent<AuticScript>().
                            GetCurrentState() + " idle");
        }
        // Each racer's round decrements the shared counter. The coroutine waits until the counter
        // reaches zero and then until waitForContinue is set, so every racer's move finishes
        // before the next step.
        this.waitForOthers--;
        while (this.waitForOthers > 0)
        {
            yield return null;
        }
        while (!this.waitForContinue)
        {
            yield return null;
        }
        // After the half-second pause the speed boost ends, and its icon and marker are hidden.
        yield return new WaitForSeconds(0.5f);
        if (speed4)
        {
            speed4 = false;
            player4Icon.Stop();
            player4Icon.GetComponent<Renderer>().enabled = false;
            player4Maker.transform.FindChild("speed").GetComponent<Renderer>().enabled = false;
        }
        // The slow is cast only while slowPl4 is still set, which is cleared once used. Both
        // racers must be on the path, with player1 more than 300 scaled units ahead of this racer.
        // The draw Range(0,10) > 5 must also pass, a 40% chance (6–9).
        if (this.whatAnimation == "Animacija Putanje" && this.whatAnimation4 == "Animacija Putanje"
                    && this.slowPl4 && (int)(this.player1.GetComponent<Animation>()["Animacija Putanje"].normalizedTime * 2748f) > (int)(this.player4.GetComponent<Animation>()["Animacija Putanje"].normalizedTime * 2748f) + 300 && UnityEngine.Random.Range(0, 10) > 5)
        {
            // slowee hits the next round's movers. skipSlow4 together with slowee2 lets this
            // racer's next call skip its own slow, as checked at the top.
            this.slowee = true;
            this.skipSlow4 = true;
            this.sloweeBot = true;
            this.slowPl4 = false;
            this.ply4Slow = true;
            for (int i = 0; i < this.player4Mock.childCount; i++)
            {
                if (this.player4Mock.GetChild(i).name == "slow")
                {
                    this.player4Mock.GetChild(i).GetComponent<Renderer>().enabled = true;
                }
                else
                {
                    this.player4Mock.GetChild(i).GetComponent<Renderer>().enabled = false;
                }
            }
            this.player4Mock.GetComponent<Animation>().Play();
            Debug.Log(this.player1Icon.GetComponent<Renderer>().material.name + "%%%%" + this.player1Icon.isPlaying);
            // The slow icon replaces another racer's icon only when that icon is not currently
            // playing the stop material. A running stop icon therefore stays visible. Unity names
            // the per-object material copy with the " (Instance)" suffix.
            if (this.player1Icon.GetComponent<Renderer>().material.name != "stop ikona (Instance)" || !this.player1Icon.isPlaying)
            {
                this.player1Icon.GetComponent<Renderer>().material = this.IkonaSlow;
                this.player1Icon.GetComponent<Renderer>().enabled = true;
                this.player1Icon.Play();
            }
            this.player2Maker.transform.FindChild("slow").GetComponent<Renderer>().enabled = true;
            this.player3Maker.transform.FindChild("slow").GetComponent<Renderer>().enabled = true;
            this.player1Maker.transform.FindChild("slow").GetComponent<Renderer>().enabled = true;
            if (this.player2Icon.GetComponent<Renderer>().material.name != "stop ikona (Instance)" || !this.player2Icon.isPlaying)
            {
                this.player2Icon.GetComponent<Renderer>().material = this.IkonaSlow;
                this.player2Icon.GetComponent<Renderer>().enabled = true;
                this.player2Icon.Play();
            }
            if (this.player3Icon.GetComponent<Renderer>().material.name != "stop ikona (Instance)" || !this.player3Icon.isPlaying)
            {
                this.player3Icon.GetComponent<Renderer>().material = this.IkonaSlow;
                this.player3Icon.GetComponent<Renderer>().enabled = true;
                this.player3Icon.Play();
            }
            this.slowee2 = true;
            // On the first slow of the game, the tutorial arrows are hidden and the tutorial panel
            // is moved. Text entry 4 is shown, and "Tutorial pojavljuje" is restarted from time 0
            // at speed 1, so it plays forward from the beginning.
            if (this.FirstSlow)
            {
                this.FirstSlow = false;
                this.stopTutorialSlow = true;
                GameObject.Find("Tutorial strelica").GetComponent<Renderer>().enabled = false;
                GameObject.Find("Tutorial text").transform.parent.localPosition = new Vector3(0f, -1.7f, 6.92f);
                GameObject.Find("Tutorial strelica2").GetComponent<Renderer>().enabled = false;
                GameObject.Find("Tutorial strelica3").GetComponent<Renderer>().enabled = false;
                GameObject.Find("Tutorial strelica4").GetComponent<Renderer>().enabled = false;
                GameObject.Find("tutorialplayTekst").GetComponent<TextMesh>().text = this.tutorijali[4];
                GameObject.Find("Tutorial text").GetComponent<Animation>().Stop();
                GameObject.Find("Tutorial text").GetComponent<Animation>()["Tutorial pojavljuje"].speed = 1f;
                GameObject.Find("Tutorial text").GetComponent<Animation>()["Tutorial pojavljuje"].normalizedTime = 0f;
                GameObject.Find("Tutorial text").GetComponent<Animation>().Play("Tutorial pojavljuje");
            }
        }
        // The stop on player1 needs order[0] to be 0, player1 more than 800 scaled units ahead,
        // and stopPl4 still set. The draw Range(0,10) > 3 gives a 60% chance. It clears stopPl4,
        // sets ply4stop and restarts the "Loading start 1" animation from the start.
        if (this.whatAnimation == "Animacija Putanje" && this.whatAnimation4 == "Animacija Putanje" && this.stopPl4 && order[0] == 0 && (int)(this.player1.GetComponent<Animation>()["Animacija Putanje"].normalizedTime * 2748f) > (int)(this.player4.GetComponent<Animation>()["Animacija Putanje"].normalizedTime * 2748f) + 800 && UnityEngine.Random.Range(0, 10) > 3)
        {
            this.stopPl4 = false;
            this.ply4stop = true;
            for (int i = 0; i < this.player4Mock.childCount; i++)
            {
                if (this.player4Mock.GetChild(i).name == "stop")
                {
                    this.player4Mock.GetChild(i).GetComponent<Renderer>().enabled = true;
                }
                else
                {
                    this.player4Mock.GetChild(i).GetComponent<Renderer>().enabled = false;
                }
            }
            this.player4Mock.GetComponent<Animation>().Play();
            this.player1Icon.GetComponent<Renderer>().material = this.IkonaStop;
            GameObject.Find("Loading").GetComponent<Animation>().Stop();
            GameObject.Find("Loading").GetComponent<Animation>()["Loading start 1"].normalizedTime = 0f;
            GameObject.Find("Loading").GetComponent<Animation>()["Loading start 1"].speed = 1f;
            GameObject.Find("Loading").GetComponent<Animation>().Play("Loading start 1");
            this.player1Icon.GetComponent<Renderer>().enabled = true;
            this.player1Icon.Play();
            // Same first-effect tutorial step as for the slow. FirstSlow is shared, so only the
            // first slow or stop in a game shows it.
            if (this.FirstSlow)
            {
                this.FirstSlow = false;
                this.stopTutorialSlow = true;
                GameObject.Find("Tutorial strelica").GetComponent<Renderer>().enabled = false;
                GameObject.Find("Tutorial text").transform.parent.localPosition = new Vector3(0f, -1.7f, 6.92f);
                GameObject.Find("Tutorial strelica2").GetComponent<Renderer>().enabled = false;
                GameObject.Find("Tutorial strelica3").GetComponent<Renderer>().enabled = false;
                GameObject.Find("Tutorial strelica4").GetComponent<Renderer>().enabled = false;
                GameObject.Find("tutorialplayTekst").GetComponent<TextMesh>().text = this.tutorijali[4];
                GameObject.Find("Tutorial text").GetComponent<Animation>().Stop();
                GameObject.Find("Tutorial text").GetComponent<Animation>()["Tutorial pojavljuje"].speed = 1f;
                GameObject.Find("Tutorial text").GetComponent<Animation>()["Tutorial pojavljuje"].normalizedTime = 0f;
                GameObject.Find("Tutorial text").GetComponent<Animation>().Play("Tutorial pojavljuje");
            }
        }
        // When player2 leads the order and is more than 800 scaled units ahead, it is stopped
        // through stopee, which the next call's start-of-round check reads. Unlike the player1
        // case, stopPl4 is left set here.
        if (this.whatAnimation2 == "Animacija Putanje" && this.whatAnimation4 == "Animacija Putanje"
                    && this.stopPl4 && order[0] == 1 && (int)(this.player2.GetComponent<Animation>()["Animacija Putanje"].normalizedTime * 2748f) > (int)(this.player4.GetComponent<Animation>()["Animacija Putanje"].normalizedTime * 2748f) + 800 && UnityEngine.Random.Range(0, 10) > 3)
        {
            this.stopee = true;
            for (int i = 0; i < this.player4Mock.childCount; i++)
            {
                if (this.player4Mock.GetChild(i).name == "stop")
                {
                    this.player4Mock.GetChild(i).GetComponent<Renderer>().enabled = true;
                }
                else
                {
                    this.player4Mock.GetChild(i).GetComponent<Renderer>().enabled = false;
                }
            }
            this.player4Mock.GetComponent<Animation>().Play();
            this.player2Icon.GetComponent<Renderer>().material = this.IkonaStop;
            this.player2Icon.GetComponent<Renderer>().enabled = true;
            this.player2Icon.Play();
            this.player2Maker.transform.FindChild("stop").GetComponent<Renderer>().enabled = true;
        }
        // There is a random stop with a 4% chance (draws 96–99 of 0–99) after more than four
        // questions. It needs stopPl2 to be set and order[0] to be other than 3. The racer
        // currently first in order receives the stop icon and marker.
        if (UnityEngine.Random.Range(0, 100) > 95 && this.questionsInAGame > 4 && order[0] != 3 && this.stopPl2)
        {
            for (int i = 0; i < this.player4Mock.childCount; i++)
            {
                if (this.player4Mock.GetChild(i).name == "stop")
                {
                    this.player4Mock.GetChild(i).GetComponent<Renderer>().enabled = true;
                }
                else
                {
                    this.player4Mock.GetChild(i).GetComponent<Renderer>().enabled = false;
                }
            }
            this.player4Mock.GetComponent<Animation>().Play();
            // For player1 the effect goes through stopPl4 and ply4stop, with the Loading animation
            // restarted. The other racers get stopee instead.
            if (order[0] == 0)
            {
                this.stopPl4 = false;
                this.ply4stop = true;
                this.player1Icon.GetComponent<Renderer>().material = this.IkonaStop;
                GameObject.Find("Loading").GetComponent<Animation>().Stop();
                GameObject.Find("Loading").GetComponent<Animation>()["Loading start 1"].normalizedTime = 0f;
                GameObject.Find("Loading").GetComponent<Animation>()["Loading start 1"].speed = 1f;
                GameObject.Find("Loading").GetComponent<Animation>().Play("Loading start 1");
                this.player1Icon.GetComponent<Renderer>().enabled = true;
                this.player1Icon.Play();
                this.player1Maker.transform.FindChild("stop").GetComponent<Renderer>().enabled = true;
            }
            if (order[0] == 1)
            {
                this.player2Icon.GetComponent<Renderer>().material = this.IkonaStop;
                this.player2Icon.GetComponent<Renderer>().enabled = true;
                this.player2Icon.Play();
                this.stopee = true;
                this.player2Maker.transform.FindChild("stop").GetComponent<Renderer>().enabled = true;
            }
            if (order[0] == 2)
            {
                this.player3Icon.GetComponent<Renderer>().material = this.IkonaStop;
                this.player3Icon.GetComponent<Renderer>().enabled = true;
                this.player3Icon.Play();
                this.stopee = true;
                this.player3Maker.transform.FindChild("stop").GetComponent<Renderer>().enabled = true;
            }
            if (order[0] == 3)
            {
                this.player4Icon.GetComponent<Renderer>().material = this.IkonaStop;
                this.player4Icon.GetComponent<Renderer>().enabled = true;
                this.player4Icon.Play();
                this.stopee = true;
                this.player4Maker.transform.FindChild("stop").GetComponent<Renderer>().enabled = true;
            }
        }
        // Matches the player2 case for player3: it needs order[0] to be 2 and a lead of more than
        // 800 scaled units, with a 60% draw. It sets stopee and shows the stop icon and marker on
        // player3.
        if (this.whatAnimation4 == "Animacija Putanje" && this.whatAnimation3 == "Animacija Putanje" && this.stopPl4 && order[0] == 2 && (int)(this.player3.GetComponent<Animation>()["Animacija Putanje"].normalizedTime * 2748f) > (int)(this.player4.GetComponent<Animation>()["Animacija Putanje"].normalizedTime * 2748f) + 800 && UnityEngine.Random.Range(0, 10) > 3)
        {
            this.stopee = true;
            for (int i = 0; i < this.player4Mock.childCount; i++)
            {
                if (this.player4Mock.GetChild(i).name == "stop")
                {
                    this.player4Mock.GetChild(i).GetComponent<Renderer>().enabled = true;
                }
                else
                {
                    this.player4Mock.GetChild(i).GetComponent<Renderer>().enabled = false;
                }
            }
            this.player4Mock.GetComponent<Animation>().Play();
            this.player3Icon.GetComponent<Renderer>().material = this.IkonaStop;
            this.player3Icon.GetComponent<Renderer>().enabled = true;
            this.player3Icon.Play();
            this.player3Maker.transform.FindChild("stop").GetComponent<Renderer>().enabled = true;
        }
    }
}
