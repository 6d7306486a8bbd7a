/*
 * Applies the effect of a completed store purchase, keyed by product identifier, to the player's
 * saved state and to the scene. AnimInApp updates the static PlayerInfo counters, writes them to
 * PlayerPrefs, refreshes the on-screen counts and plays the matching feedback animation and sound.
 * It then closes whichever store panel is open by playing its "Inapp Dolazi" clip backwards. Scene
 * objects are looked up by name with GameObject.Find, which only returns active objects, so each
 * named object must be active when its case runs. skrij and skloniEnergiju share the rule that
 * once unlimited energy is owned, both energy offers are deactivated.
 */
using UnityEngine;


public partial class Manager : MonoBehaviour
{
    /// <summary>
    /// Handles one purchased product identifier; a string matching no case changes nothing except
    /// clearing waitEn2 after the switch.
    /// </summary>
    private void AnimInApp(string what)
    {
        switch(what)
        {   
            // Sets the flag in memory and in PlayerPrefs, then hides the "Remove ads" and
            // "Restore" objects; both must still be active, because GameObject.Find cannot see
            // inactive objects.
            case "Removeads":        
                PlayerInfo.removeAdds = true;
                PlayerPrefs.SetInt("removeAdds", 1);
                GameObject.Find("Remove ads").SetActive(false);
                GameObject.Find("Restore").SetActive(false);
                // Writes PlayerPrefs to disk at once, so the flag is stored before anything else
                // happens.
                PlayerPrefs.Save();

                break;       
            
            // The four coin packs differ only in particle count and coins added: small 5/50,
            // medium 10/110, large 15/400, mega 20/1200.
            case "small":
                coinspartikli.Emit(5);

                // The coin sound plays only when the menu's sound setting is on; the coins are
                // granted either way.
                if (MenuScript.soundOn)
                {
                    GameObject.Find("coinsZvuk").GetComponent<AudioSource>().Play();
                }

                PlayerInfo.coins += 50;
                // The new total is stored under the same "coins" key that holds the running
                // balance, so a purchase adds to it rather than replacing it.
                PlayerPrefs.SetInt("coins", PlayerInfo.coins);
                // The chained assignment writes the one string to all three coin labels, so they
                // always show the same value.
                coinsText3.text = coinsText4.text = coinsText.text= PlayerInfo.coins.ToString();

                break;

            case "medium":
                coinspartikli.Emit(10);

                if (MenuScript.soundOn)
                {
                    GameObject.Find("coinsZvuk").GetComponent<AudioSource>().Play();
                }

                PlayerInfo.coins += 110;
                PlayerPrefs.SetInt("coins", PlayerInfo.coins);
                coinsText3.text = coinsText4.text = coinsText.text= PlayerInfo.coins.ToString();
                break;

            case "large":
                coinspartikli.Emit(15);

                if (MenuScript.soundOn)
                {
                    GameObject.Find("coinsZvuk").GetComponent<AudioSource>().Play();
                }

                PlayerInfo.coins += 400;
                PlayerPrefs.SetInt("coins", PlayerInfo.coins);
                coinsText3.text = coinsText4.text = coinsText.text= PlayerInfo.coins.ToString();
                break;

            case "mega":
                coinspartikli.Emit(20);

                if (MenuScript.soundOn)
                {
                    GameObject.Find("coinsZvuk").GetComponent<AudioSource>().Play();
                }

                PlayerInfo.coins += 1200;
                PlayerPrefs.SetInt("coins", PlayerInfo.coins);
                coinsText3.text = coinsText4.text = coinsText.text= PlayerInfo.coins.ToString();
                 break;

            case "GeoQuiz3D-Traps":
                // If the game is waiting at the continue prompt, the continue button animation is
                // restarted from its first frame, playing forward.
                if (waitForContinue)
                {
                   
                    ContinueButton.GetComponent<Animation>()["VelikoPlayDugme"].normalizedTime = 0;
                    Debug.Log("Continue"); 
                    ContinueButton.GetComponent<Animation>()["VelikoPlayDugme"].speed = 1;
                    ContinueButton.GetComponent<Animation>().Play("VelikoPlayDugme");                                   
                }
          
                // The Traps pack adds 5 to shortcuts, slowDowns, stops and tokens; removeQuestion
                // and speedUps stay as they were.
                PlayerInfo.shortcuts += 5;
                PlayerInfo.slowDowns += 5;
                PlayerInfo.stops += 5;
                PlayerInfo.tokens += 5;
               
                if (MenuScript.soundOn)
                {
                    GameObject.Find("slotsWin").GetComponent<AudioSource>().Play();
                }
                // Only the slow and stop buttons on the purchased-package display stay active,
                // matching the items this pack grants.
                GameObject.Find("Kupljen paket 1").transform.FindChild("Dugme remove").gameObject.SetActive(false);
                GameObject.Find("Kupljen paket 1").transform.FindChild("Dugme speed").gameObject.SetActive(false);
                GameObject.Find("Kupljen paket 1").transform.FindChild("Dugme slow").gameObject.SetActive(true);
                GameObject.Find("Kupljen paket 1").transform.FindChild("Dugme stop").gameObject.SetActive(true);
   

                // The display model takes its mesh from the "Inapp paket manji2" object, so that
                // object must be active in the scene.
                GameObject.Find("Kupljen paket 1").transform.FindChild("Inapp paket veci kupljen").GetComponent<MeshFilter>().mesh = GameObject.Find("Inapp paket manji2").GetComponent<MeshFilter>().mesh;

                GameObject.Find("Kupljen paket 1").GetComponent<Animation>().Play();
                // The ternary binds looser than +, so the else branch is "" + count, which is a
                // string. A count of 0 or less shows the price text, for example "50@". Otherwise
                // it shows the number, so 0 stops plus 5 gives "5".
                GamePlayTorbaStop.text = PlayerInfo.stops <= 0 ?  "50@" : "" +  PlayerInfo.stops;
                GamePlayTorbaSlow.text = PlayerInfo.slowDowns <= 0 ?  "30@" : "" +  PlayerInfo.slowDowns;

               
                // All six counters are written, including the ones this pack leaves unchanged, so
                // the stored values match PlayerInfo whichever pack was bought.
                PlayerPrefs.SetInt("shortcuts", PlayerInfo.shortcuts);
                PlayerPrefs.SetInt("slowDowns", PlayerInfo.slowDowns);
                PlayerPrefs.SetInt("stops", PlayerInfo.stops);
                PlayerPrefs.SetInt("removeQuestion", PlayerInfo.removeQuestion);
                PlayerPrefs.SetInt("speedUps", PlayerInfo.speedUps);
                PlayerPrefs.SetInt("tokens", PlayerInfo.tokens);
                Resources.UnloadUnusedAssets();
                // The flag is cleared before the closing animation starts.
                InAppOut = false;
                // Starting at normalizedTime 1 with speed -1 plays "Inapp Dolazi" backwards from
                // its last frame, which closes the store panel.
                GameObject.Find("Inapp kolca").GetComponent<Animation>()["Inapp Dolazi"].normalizedTime = 1;
                GameObject.Find("Inapp kolca").GetComponent<Animation>()["Inapp Dolazi"].speed = -1;
				GameObject.Find("Inapp kolca").GetComponent<Animation>().Play("Inapp Dolazi");              
                break;

            case "GeoQuiz3D-Helps":
                if (waitForContinue)
                {

                    ContinueButton.GetComponent<Animation>()["VelikoPlayDugme"].normalizedTime = 0;
                    Debug.Log("Continue"); 
                    ContinueButton.GetComponent<Animation>()["VelikoPlayDugme"].speed = 1;
                    ContinueButton.GetComponent<Animation>().Play("VelikoPlayDugme");                                   
                }
            
                // The Helps pack adds 2 to shortcuts, removeQuestion, speedUps and tokens, and
                // leaves slowDowns and stops as they were.
                PlayerInfo.shortcuts += 2;
                PlayerInfo.removeQuestion += 2;
                PlayerInfo.speedUps += 2;
                PlayerInfo.tokens += 2;

                if (MenuScript.soundOn)
                {
                    GameObject.Find("slotsWin").GetComponent<AudioSource>().Play();
                }

                // Here the remove and speed buttons are shown and slow and stop are hidden, the
                // opposite of the Traps pack.
                GameObject.Find("Kupljen paket 1").transform.FindChild("Dugme remove").gameObject.SetActive(true);
                GameObject.Find("Kupljen paket 1").transform.FindChild("Dugme speed").gameObject.SetActive(true);
                GameObject.Find("Kupljen paket 1").transform.FindChild("Dugme slow").gameObject.SetActive(false);
                GameObject.Find("Kupljen paket 1").transform.FindChild("Dugme stop").gameObject.SetActive(false);

                // This pack's display uses the mesh from "Inapp paket manji".
                GameObject.Find("Kupljen paket 1").transform.FindChild("Inapp paket veci kupljen").GetComponent<MeshFilter>().mesh = GameObject.Find("Inapp paket manji").GetComponent<MeshFilter>().mesh;

                GameObject.Find("Kupljen paket 1").GetComponent<Animation>().Play();

                // The remove-question label falls back to "10@" and the 2x label to "40@" when
                // their counts are 0 or less. Only these two labels change, because only their
                // items were granted.
                GamePlayTorbaPomocPitanje.text = PlayerInfo.removeQuestion <= 0 ?  "10@" : "" +  PlayerInfo.removeQuestion;
                GamePlayTorbaPomoc2x.text = PlayerInfo.speedUps <= 0 ?  "40@" : "" +  PlayerInfo.speedUps;

                PlayerPrefs.SetInt("shortcuts", PlayerInfo.shortcuts);
                PlayerPrefs.SetInt("slowDowns", PlayerInfo.slowDowns);
                PlayerPrefs.SetInt("stops", PlayerInfo.stops);
                PlayerPrefs.SetInt("removeQuestion", PlayerInfo.removeQuestion);
                PlayerPrefs.SetInt("speedUps", PlayerInfo.speedUps);
                PlayerPrefs.SetInt("tokens", PlayerInfo.tokens);
                Resources.UnloadUnusedAssets();
                InAppOut = false;
                GameObject.Find("Inapp kolca").GetComponent<Animation>()["Inapp Dolazi"].normalizedTime = 1;
                GameObject.Find("Inapp kolca").GetComponent<Animation>()["Inapp Dolazi"].speed = -1;
				GameObject.Find("Inapp kolca").GetComponent<Animation>().Play("Inapp Dolazi");  

                break;

            case "GeoQuiz3D-Big":
                if(waitForContinue)
                {

                    ContinueButton.GetComponent<Animation>()["VelikoPlayDugme"].normalizedTime = 0;
                    Debug.Log("Continue"); 
                    ContinueButton.GetComponent<Animation>()["VelikoPlayDugme"].speed = 1;
                    ContinueButton.GetComponent<Animation>().Play("VelikoPlayDugme");                                   
                }
                // The Big pack adds 10 to all six counters, so all four buttons are shown and all
                // four labels are refreshed.
                PlayerInfo.shortcuts += 10;
                PlayerInfo.slowDowns += 10;
                PlayerInfo.stops += 10;
                PlayerInfo.removeQuestion += 10;
                PlayerInfo.speedUps += 10;
                PlayerInfo.tokens += 10;

                if (MenuScript.soundOn)
                {
                    GameObject.Find("slotsWin").GetComponent<AudioSource>().Play();
                }
                GameObject.Find("Kupljen paket 1").transform.FindChild("Dugme remove").gameObject.SetActive(true);
                GameObject.Find("Kupljen paket 1").transform.FindChild("Dugme speed").gameObject.SetActive(true);
                GameObject.Find("Kupljen paket 1").transform.FindChild("Dugme slow").gameObject.SetActive(true);
                GameObject.Find("Kupljen paket 1").transform.FindChild("Dugme stop").gameObject.SetActive(true);

                // This pack's display uses the mesh from "Inapp paket veci".
                GameObject.Find("Kupljen paket 1").transform.FindChild("Inapp paket veci kupljen").GetComponent<MeshFilter>().mesh = GameObject.Find("Inapp paket veci").GetComponent<MeshFilter>().mesh;
                GameObject.Find("Kupljen paket 1").GetComponent<Animation>().Play();
                GamePlayTorbaPomocPitanje.text = PlayerInfo.removeQuestion <= 0 ?  "10@" : "" +  PlayerInfo.removeQuestion;
                GamePlayTorbaPomoc2x.text = PlayerInfo.speedUps <= 0 ?  "40@" : "" +  PlayerInfo.speedUps;
                GamePlayTorbaStop.text = PlayerInfo.stops <= 0 ?  "50@" : "" +  PlayerInfo.stops;
                GamePlayTorbaSlow.text = PlayerInfo.slowDowns <= 0 ?  "30@" : "" +  PlayerInfo.slowDowns;

                PlayerPrefs.SetInt("shortcuts", PlayerInfo.shortcuts);
                PlayerPrefs.SetInt("slowDowns", PlayerInfo.slowDowns);
                PlayerPrefs.SetInt("stops", PlayerInfo.stops);
                PlayerPrefs.SetInt("removeQuestion", PlayerInfo.removeQuestion);
                PlayerPrefs.SetInt("speedUps", PlayerInfo.speedUps);
                PlayerPrefs.SetInt("tokens", PlayerInfo.tokens);
                Resources.UnloadUnusedAssets();
                InAppOut = false;
                GameObject.Find("Inapp kolca").GetComponent<Animation>()["Inapp Dolazi"].normalizedTime = 1;
                GameObject.Find("Inapp kolca").GetComponent<Animation>()["Inapp Dolazi"].speed = -1;
				GameObject.Find("Inapp kolca").GetComponent<Animation>().Play("Inapp Dolazi");  
                break;

            case "GeoQuiz3D-Energy":
                // The waitEn2 branch closes the "Inapp kolca" panel. The else branch closes the
                // "Inapp Energija2" offer and also resumes gameplay.
                if (waitEn2)
                {
                    if (waitForContinue)
                    {
                        ContinueButton.GetComponent<Animation>()["VelikoPlayDugme"].normalizedTime = 0;
                        Debug.Log("Continue");
                        ContinueButton.GetComponent<Animation>()["VelikoPlayDugme"].speed = 1;
                        ContinueButton.GetComponent<Animation>().Play("VelikoPlayDugme");
                    }

                    // Energy is filled to the fixed maximum of 25, and unlimited energy is turned
                    // on and saved.
                    PlayerInfo.energy = 25;
                    PlayerPrefs.SetInt("energy", 25);

                    PlayerInfo.unlimitedEnergy = true;
                    // PlayerInfo.unlimitedEnergy was set to true on the line before, so the stored
                    // value here is always 1.
                    PlayerPrefs.SetInt("unlimitedEnergy", PlayerInfo.unlimitedEnergy == false ? 0 : 1);

                    GameObject.Find("energyText").GetComponent<TextMesh>().text = "max";
                    // A scale of (1,1,1) on the bar and holder, plus a texture scale of (1,1),
                    // draws the energy bar as full.
                    GameObject.Find("EnergyBar").transform.localScale = new Vector3(1,1,1);
                    GameObject.Find("EnergyBar").transform.GetChild(0).GetComponent<Renderer>().material.mainTextureScale = new Vector2(1, 1);
                    EnergyHolder.localScale = new Vector3(1,1,1);

                    GameObject.Find("Nova Energija").GetComponent<Animation>().Play();
                    InAppOut = false;
                    GameObject.Find("Inapp kolca").GetComponent<Animation>()["Inapp Dolazi"].normalizedTime = 1;
                    GameObject.Find("Inapp kolca").GetComponent<Animation>()["Inapp Dolazi"].speed = -1;
                    GameObject.Find("Inapp kolca").GetComponent<Animation>().Play("Inapp Dolazi");

                    // This overwrites the "max" text set above, so the label ends as "25/25".
                    GameObject.Find("energyText").GetComponent<TextMesh>().text = PlayerInfo.energy + "/" + 25;

                    // unlimitedEnergy is true at this point, so both energy offer objects are
                    // deactivated. Each must still be active for GameObject.Find to find it.
                    if (PlayerInfo.unlimitedEnergy)
                    {
                        GameObject.Find("Inapp Energija2").SetActive(false);
                    }

                    if (PlayerInfo.unlimitedEnergy)
                    {
                        GameObject.Find("Inapp Energija").SetActive(false);
                    }

                    // Saves the energy and unlimited-energy keys to disk right away.
                    PlayerPrefs.Save();
                }
                else
                {
                    PlayerInfo.energy = 25;
                    PlayerPrefs.SetInt("energy", 25);

                    PlayerInfo.unlimitedEnergy = true;
                    PlayerPrefs.SetInt("unlimitedEnergy", PlayerInfo.unlimitedEnergy == false ? 0 : 1);
            
                    // Clears buyEnergy, as skloniEnergiju does when it closes the same offer.
                    buyEnergy = false;

                    GameObject.Find("energyText").GetComponent<TextMesh>().text = "max";
                    GameObject.Find("EnergyBar").transform.localScale = new Vector3(1,1,1);
                    GameObject.Find("EnergyBar").transform.GetChild(0).GetComponent<Renderer>().material.mainTextureScale = new Vector2(1, 1);
                    EnergyHolder.localScale = new Vector3(1,1,1);

                    GameObject.Find("energyText").GetComponent<TextMesh>().text = PlayerInfo.energy + "/" + 25;
               
                    // Speed -2 plays the closing clip backwards at twice normal speed, starting
                    // from its end.
                    GameObject.Find("Inapp Energija2").GetComponent<Animation>()["Inapp Dolazi"].normalizedTime = 1;
                    GameObject.Find("Inapp Energija2").GetComponent<Animation>()["Inapp Dolazi"].speed = -2;
				    GameObject.Find("Inapp Energija2").GetComponent<Animation>().Play("Inapp Dolazi");
                    ContinueButton.GetComponent<Animation>()["VelikoPlayDugme"].normalizedTime = 0;
                    Debug.Log("Continue"); 
                    ContinueButton.GetComponent<Animation>()["VelikoPlayDugme"].speed = 1;
                    // Restarts the "Pozicija" particle system three levels under player4, player3
                    // and player2. Each player must have that child hierarchy, or GetChild or
                    // GetComponent will fail.
                    player4.transform.GetChild(0).GetChild(0).GetChild(0).FindChild("Pozicija").GetComponent<ParticleSystem>().Play();
                    player3.transform.GetChild(0).GetChild(0).GetChild(0).FindChild("Pozicija").GetComponent<ParticleSystem>().Play();
                    player2.transform.GetChild(0).GetChild(0).GetChild(0).FindChild("Pozicija").GetComponent<ParticleSystem>().Play();
                    // Plays the pause button's parent animation and turns its collider back on, so
                    // the pause button can be pressed again.
                    dugmePauza.transform.parent.GetComponent<Animation>().Play("dugmePauza");
                    dugmePauza.transform.GetComponent<Collider>().enabled = true;
                    // Setting waitForContinue to true puts the game at the continue prompt. Any
                    // later purchase handled here will then restart the continue button animation.
                    waitForContinue = true;
                    GameObject.Find("Nova Energija").GetComponent<Animation>().Play();
                    ContinueButton.GetComponent<Animation>().Play("VelikoPlayDugme");                 
                    PlayerPrefs.Save();

                    // As in the other branch, unlimited energy is now set, so both offers are
                    // deactivated, here with "Inapp Energija" first.
                    if (PlayerInfo.unlimitedEnergy)
                    {
                        GameObject.Find("Inapp Energija").SetActive(false);
                    }

                    if (PlayerInfo.unlimitedEnergy)
                    {
                        GameObject.Find("Inapp Energija2").SetActive(false);
                    }
                }
       
                break;
        }
        // Runs after every case, including unknown identifiers, so waitEn2 only affects the energy
        // purchase that follows it.
        waitEn2 = false;
    }

    /// <summary>
    /// Hides both energy offers once unlimited energy is owned; if it is not owned, the method does
    /// nothing. Each offer must be active when this runs, since GameObject.Find cannot see inactive
    /// objects.
    /// </summary>
    private void skrij()
    {
        if (PlayerInfo.unlimitedEnergy)
        {
            GameObject.Find("Inapp Energija2").SetActive(false);
        }
                
        if (PlayerInfo.unlimitedEnergy)
        {
            GameObject.Find("Inapp Energija").SetActive(false);
        }
    }
   

    /// <summary>
    /// Closes the "Inapp Energija2" offer without a purchase: clears buyEnergy and plays "Inapp
    /// Dolazi" backwards at twice speed, like the else branch of the energy purchase.
    /// </summary>
    private void skloniEnergiju()
    {
        buyEnergy = false;
        GameObject.Find("Inapp Energija2").GetComponent<Animation>()["Inapp Dolazi"].normalizedTime = 1;
        GameObject.Find("Inapp Energija2").GetComponent<Animation>()["Inapp Dolazi"].speed = -2;
		GameObject.Find("Inapp Energija2").GetComponent<Animation>().Play("Inapp Dolazi");

        // If unlimited energy is already owned, both offers are also deactivated, by the same rule
        // as in skrij.
        if (PlayerInfo.unlimitedEnergy)
        {
            GameObject.Find("Inapp Energija").SetActive(false);
        }
                
        if (PlayerInfo.unlimitedEnergy)
        {
            GameObject.Find("Inapp Energija2").SetActive(false);
        }
        
    }


}
