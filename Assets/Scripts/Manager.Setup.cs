/*
 * Prepares the race-and-quiz scene before play starts. Awake looks up scene objects by name into
 * Manager's fields and sets the tutorial flags from PlayerPrefs. It also starts the music
 * animations, loads the game texts from the XMLParser, wraps them by language and swaps fonts for
 * some languages. Start relies on what Awake filled in, such as tekstovi, EnergyLeftText,
 * EnergyHolder, GramofonSystem's source, the GamePlayTorba texts and player1 to player4. From
 * those it restores the music and sound settings, draws the energy and experience bars, pins the
 * HUD holders to screen corners, and starts the energy timer and all four players' path
 * animations. Unity runs Awake before Start, so moving any of these lookups from Awake into Start
 * can leave those fields null. GameObject.Find only returns active objects, so each named object
 * must be active at this point or the chained GetComponent throws a NullReferenceException.
 */
using UnityEngine;

public partial class Manager : MonoBehaviour {
    void Awake() {
        //Sakrivanje reklama ukoliko je igrac u koubvini
        if(PlayerInfo.removeAdds){
            // The ad buttons are deactivated right after being found; once inactive,
            // GameObject.Find can no longer locate them, so any later lookup of "Restore" or
            // "Remove ads" returns null.
            MenuScript.doShow = false;
            GameObject.Find("Restore").SetActive(false);
            GameObject.Find("Remove ads").SetActive(false);
        }
        Debug.Log(AnimationExtensions.animSpeed1 + "$" + AnimationExtensions.braker1 + "$" + AnimationExtensions.leftFrames1 + "$" + AnimationExtensions.totalFramesPlay);
        // The integer overload of Random.Range excludes its upper bound, so appearAt is 5, 6 or 7.
        appearAt = Random.Range(5,8);
        // A missing "Tutorial" key marks the first launch; the flags set here last only for this
        // session, because the key is written immediately below.
        if(!PlayerPrefs.HasKey("Tutorial")) {
            playTutorial = true;
            FirstSlow = true;
        }
        //Prilikom pokretanja prvog kviza pokreni tutorijal
        if(PlayerPrefs.HasKey("Tutorial") == false) {
            // Saving the key right away means a later launch finds it and skips the tutorial, even
            // if this session ends before the tutorial finishes.
            PlayerPrefs.SetInt("Tutorial",1);
            PlayerPrefs.Save();
        }
        appearAt = Random.Range(5,8);
        if(PlayerPrefs.HasKey("Tutorial") == false) {
            playTutorial = true;
            FirstSlow = true;
            PlayerPrefs.SetInt("Tutorial",1);
            PlayerPrefs.Save();
        }


        coinsText = GameObject.Find("coinsText").GetComponent<TextMesh>();
        coinsText2 = GameObject.Find("coinsText2").GetComponent<TextMesh>();
        coinsText3 = GameObject.Find("coinsText3").GetComponent<TextMesh>();
        coinsText4 = GameObject.Find("coinsText4").GetComponent<TextMesh>();
        
        coinspartikli3 = GameObject.Find("coins partikli3").GetComponent<ParticleSystem>();
        coinspartikli = GameObject.Find("coins partikli").GetComponent<ParticleSystem>();
        coinspartikli4 = GameObject.Find("coins partikli4").GetComponent<ParticleSystem>();
        coinspartikli2 = GameObject.Find("coins partikli2").GetComponent<ParticleSystem>();
        // The chained assignment writes the same coin count into three of the four coin labels.
        coinsText3.text = coinsText.text = coinsText4.text = PlayerInfo.coins.ToString();
        
        pl2Shortcuts = pl3Shortcuts = pl4Shortcuts = 0;

        // menuMusic's clip is played forward from its first frame.
        GameObject.Find("menuMusic").GetComponent<Animation>()["SoundAnim"].speed = 1f;
        GameObject.Find("menuMusic").GetComponent<Animation>()["SoundAnim"].normalizedTime = 0f;
        GameObject.Find("menuMusic").GetComponent<Animation>().Play("SoundAnim");

        // quizMusic's clip is played with negative speed from normalizedTime 1, so it runs from
        // its last frame back to its first. Starting a reversed clip at 0 would end it at once.
        GameObject.Find("quizMusic").GetComponent<Animation>()["SoundAnim"].speed = -1f;
        GameObject.Find("quizMusic").GetComponent<Animation>()["SoundAnim"].normalizedTime = 1f;
        GameObject.Find("quizMusic").GetComponent<Animation>().Play("SoundAnim");
        GameObject.Find("quizMusic").GetComponent<AudioSource>().Play();

        //Igranje torba
        GamePlayTorba = GameObject.Find("Gameplay torba");
        // FindChild searches only direct children of the Gameplay torba object; Start later writes
        // item counts or prices into these four text meshes.
        GamePlayTorbaPomoc2x = GamePlayTorba.transform.FindChild("Dugme pomoc 2x").GetComponentInChildren<TextMesh>();
        GamePlayTorbaPomocPitanje = GamePlayTorba.transform.FindChild("Dugme pomoc pitanje").GetComponentInChildren<TextMesh>();
        GamePlayTorbaSlow = GamePlayTorba.transform.FindChild("Dugme Slow").GetComponentInChildren<TextMesh>();
        GamePlayTorbaStop = GamePlayTorba.transform.FindChild("Dugme stop").GetComponentInChildren<TextMesh>();

        //Punjenje referneci audio sorsova
        VozRegular = GameObject.Find("VozRegular");
        VozBrzi = GameObject.Find("VozFast");
        VozSpori = GameObject.Find("VozSlow");
        AutoBrzi = GameObject.Find("KolaFast");
        AutoSpori = GameObject.Find("KolaSlow");
        AutoRegular = GameObject.Find("KolaRegular");
        AvionBrzi = GameObject.Find("AvionceFast");
        AvionSpori = GameObject.Find("AvionceSlow");
        AvionRegular = GameObject.Find("AvionceRegular");
        BrodBrzi = GameObject.Find("BrodicFast");
        BrodSpori = GameObject.Find("BrodicSlow");
        BrodRegular = GameObject.Find("BrodicRegular");

        dugmePauza = GameObject.Find("Dugme pauza");
        // XMLParser must sit on the same GameObject as Manager. The returned tekstovi array is
        // indexed up to 27 below, so it needs at least 28 entries.
        parserRef = transform.GetComponent<XMLParser>();
        tekstovi = parserRef.retunrGameTexts();


        // The five objects collected here are the ones the font loop at the language check
        // switches to otherFont.
        changeFontReference = new GameObject[5];
        changeFontReference[0] = GameObject.Find("resumeText");
        changeFontReference[1] = GameObject.Find("mainText");
        changeFontReference[2] = GameObject.Find("quitText");
        changeFontReference[3] = GameObject.Find("PlayerName");
        changeFontReference[4] = GameObject.Find("InvertoryText");
        addLanguages = new string[16];
        addLanguages[0] = (tekstovi[0]);
        addLanguages[1] = (tekstovi[1]);
        addLanguages[2] = (tekstovi[2]);
        addLanguages[3] = (tekstovi[3]);
        addLanguages[4] = (tekstovi[4]);
        addLanguages[5] = (tekstovi[5]);
        addLanguages[6] = (tekstovi[6]);
        addLanguages[7] = (tekstovi[7]);
        addLanguages[8] = (tekstovi[8]);
        addLanguages[9] = (tekstovi[9]);
        addLanguages[10] = (tekstovi[10]);
        addLanguages[11] = (tekstovi[11]);
        addLanguages[12] = (tekstovi[12]);
        addLanguages[13] = (tekstovi[13]);
        // The last argument to NapraviTekstPitanja is 20 for most languages and 8 when
        // izabraniJezik is "_jp", "_zh" or "_ko". For example, "_ko" gives 8, while "_ar" still
        // gives 20 even though it gets the font swap further down. Entries 14 and 15 are both
        // built from tekstovi[27].
        addLanguages[14] = NapraviTekstPitanja(tekstovi[27],JeziciAnimacije.izabraniJezik != "_jp" && JeziciAnimacije.izabraniJezik != "_zh" && JeziciAnimacije.izabraniJezik != "_ko" ? 20 : 8);
        addLanguages[15] = NapraviTekstPitanja(tekstovi[27], JeziciAnimacije.izabraniJezik != "_jp" && JeziciAnimacije.izabraniJezik != "_zh" && JeziciAnimacije.izabraniJezik != "_ko" ? 20 : 8);
        GameObject.Find("raceTekst").GetComponent<TextMesh>().text = tekstovi[16];
        // The same language test picks 17 or 8 for these menu labels; the values differ per label,
        // so keep each pair when editing.
        GameObject.Find("pickReward").GetComponent<TextMesh>().text = NapraviTekstPitanja(tekstovi[17], JeziciAnimacije.izabraniJezik != "_jp" && JeziciAnimacije.izabraniJezik != "_zh" && JeziciAnimacije.izabraniJezik != "_ko" ? 17 : 8);
        GameObject.Find("shareFace").GetComponent<TextMesh>().text = NapraviTekstPitanja(tekstovi[18], JeziciAnimacije.izabraniJezik != "_jp" && JeziciAnimacije.izabraniJezik != "_zh" && JeziciAnimacije.izabraniJezik != "_ko" ? 17 : 8);
        GameObject.Find("New Text33").GetComponent<TextMesh>().text = NapraviTekstPitanja(tekstovi[19], JeziciAnimacije.izabraniJezik != "_jp" && JeziciAnimacije.izabraniJezik != "_zh" && JeziciAnimacije.izabraniJezik != "_ko" ? 17 : 8);
        GameObject.Find("ZetonTeks2").GetComponent<TextMesh>().text = NapraviTekstPitanja(tekstovi[20], JeziciAnimacije.izabraniJezik != "_jp" && JeziciAnimacije.izabraniJezik != "_zh" && JeziciAnimacije.izabraniJezik != "_ko" ? 20 : 8);
        tutorijali = new string[5];
        // tutorijali is allocated on the line above and filled just after this line. Its five
        // entries come from tekstovi 21, 23, 24, 25 and 26; index 22 goes to the rate label
        // instead.
        GameObject.Find("rateappText").GetComponent<TextMesh>().text = NapraviTekstPitanja(tekstovi[22], JeziciAnimacije.izabraniJezik != "_jp" && JeziciAnimacije.izabraniJezik != "_zh" && JeziciAnimacije.izabraniJezik != "_ko" ? 13 : 8);
        tutorijali[0] = NapraviTekstPitanja(tekstovi[21], JeziciAnimacije.izabraniJezik != "_jp" && JeziciAnimacije.izabraniJezik != "_zh" && JeziciAnimacije.izabraniJezik != "_ko" ? 20 : 8);
        tutorijali[1] = NapraviTekstPitanja(tekstovi[23], JeziciAnimacije.izabraniJezik != "_jp" && JeziciAnimacije.izabraniJezik != "_zh" && JeziciAnimacije.izabraniJezik != "_ko" ? 20 : 8);
        tutorijali[2] = NapraviTekstPitanja(tekstovi[24], JeziciAnimacije.izabraniJezik != "_jp" && JeziciAnimacije.izabraniJezik != "_zh" && JeziciAnimacije.izabraniJezik != "_ko" ? 20 : 8);
        tutorijali[3] = NapraviTekstPitanja(tekstovi[25], JeziciAnimacije.izabraniJezik != "_jp" && JeziciAnimacije.izabraniJezik != "_zh" && JeziciAnimacije.izabraniJezik != "_ko" ? 20 : 8);
        tutorijali[4] = NapraviTekstPitanja(tekstovi[26], JeziciAnimacije.izabraniJezik != "_jp" && JeziciAnimacije.izabraniJezik != "_zh" && JeziciAnimacije.izabraniJezik != "_ko" ? 20 : 8);
        GameObject.Find("en2").GetComponent<TextMesh>().text = tekstovi[27];
        GameObject.Find("en12").GetComponent<TextMesh>().text = tekstovi[27];
        // These two labels use 14 or 7 rather than the 20-or-8 pair used elsewhere.
        GameObject.Find("en11").GetComponent<TextMesh>().text = NapraviTekstPitanja(tekstovi[14], JeziciAnimacije.izabraniJezik != "_jp" && JeziciAnimacije.izabraniJezik != "_zh" && JeziciAnimacije.izabraniJezik != "_ko" ? 14 : 7);
        GameObject.Find("en1").GetComponent<TextMesh>().text = NapraviTekstPitanja(tekstovi[14], JeziciAnimacije.izabraniJezik != "_jp" && JeziciAnimacije.izabraniJezik != "_zh" && JeziciAnimacije.izabraniJezik != "_ko" ? 14 : 7);
        GameObject.Find("resumeText").GetComponent<TextMesh>().text = tekstovi[0];
        GameObject.Find("mainText").GetComponent<TextMesh>().text = tekstovi[1];
        GameObject.Find("quitText").GetComponent<TextMesh>().text = tekstovi[2];

        

        // The five codes "_jp", "_ar", "_zh", "_ko" and "_ru" switch text to otherFont. A TextMesh
        // draws with its Renderer's material, so the font and that font's material are set
        // together; changing only one would render the wrong glyph texture.
        if(JeziciAnimacije.izabraniJezik == "_jp" || JeziciAnimacije.izabraniJezik == "_ar" || JeziciAnimacije.izabraniJezik == "_zh" || JeziciAnimacije.izabraniJezik == "_ko" || JeziciAnimacije.izabraniJezik == "_ru") {
            for(int i = 0; i < changeFontReference.Length; i ++) {
                changeFontReference[i].GetComponent<Renderer>().material = otherFont.material;
                changeFontReference[i].GetComponent<TextMesh>().font = otherFont;
            }
            GameObject.Find("ZetonTeks2").GetComponent<TextMesh>().font = otherFont;
            GameObject.Find("ZetonTeks2").GetComponent<Renderer>().material = otherFont.material;
            GameObject.Find("raceTekst").GetComponent<TextMesh>().font = otherFont;
            GameObject.Find("raceTekst").GetComponent<Renderer>().material = otherFont.material;

            // PlayerName and InvertoryText were already switched to otherFont by the loop above;
            // these lines must stay after the loop so that PitanjaFont wins for those two.
            GameObject.Find("PlayerName").GetComponent<TextMesh>().font = PitanjaFont;
            GameObject.Find("PlayerName").GetComponent<Renderer>().material = PitanjaFont.material;
            GameObject.Find("InvertoryText").GetComponent<TextMesh>().font = PitanjaFont;
            GameObject.Find("InvertoryText").GetComponent<Renderer>().material = PitanjaFont.material;
        }

        MunjicePlus = GameObject.Find("Munjice+").GetComponent<ParticleSystem>();
        MunjiceMinus = GameObject.Find("Munjice-").GetComponent<ParticleSystem>();
        EnergyLeftText = GameObject.Find("EnergyLeftText").GetComponent<TextMesh>();

        helpHolder = GameObject.Find("HelpTextHolder");
        
        
        TimerText = GameObject.Find("TimerText").GetComponent<TextMesh>();
        EnergyHolder = GameObject.Find("energyHolder").transform;
        player1Icon = GameObject.Find("Ikone zamke").GetComponent<ParticleSystem>();
        // Resources.Load returns null when no asset has this path, and the "as Material" cast
        // yields null for a non-material asset; either way the icon field ends up null.
        IkonaSlow = Resources.Load("slow ikona") as Material;
        IkonaStop = Resources.Load("stop ikona") as Material;
        IkonaSpeed = Resources.Load("turbo ikona") as Material;
        
        kazinoNumber = 0;
        
        inAppHolder = GameObject.Find("Inapp kolca");
        Aparat = GameObject.Find("Kazino aparat nov");
        
        // whatIsWon reaches through Aparat's children Plane45, then Dugme stop, so renaming either
        // child breaks this lookup.
        whatIsWon = Aparat.transform.FindChild("Plane45").FindChild("Dugme stop").GetComponent<MeshFilter>();
        ContinueButton = GameObject.Find("Dugme veliko play");
        expiriance = GameObject.Find("Exp").GetComponent<TextMesh>();
        player1 = GameObject.Find("Nosi animaciju Putanje");
        // raceDifficulty is an integer from 0 to 59.
        raceDifficulty = UnityEngine.Random.Range(0,60);

        player2 = GameObject.Find("Nosi animaciju Putanje2");
        player3 = GameObject.Find("Nosi animaciju Putanje3");
        player4 = GameObject.Find("Nosi animaciju Putanje4");


        player2Maker = GameObject.Find("Plane64");
        player3Maker = GameObject.Find("Plane65");
        player4Maker = GameObject.Find("Plane66");


        // The mock objects are not in name order: Plane69 goes to player 2, Plane71 to player 3
        // and Plane70 to player 4.
        player2Mock = GameObject.Find("Plane69").transform;
        player3Mock = GameObject.Find("Plane71").transform;
        player4Mock = GameObject.Find("Plane70").transform;

        
        player2Icon = GameObject.Find("Ikone zamke2").GetComponent<ParticleSystem>();
        player3Icon = GameObject.Find("Ikone zamke3").GetComponent<ParticleSystem>();
        player4Icon = GameObject.Find("Ikone zamke4").GetComponent<ParticleSystem>();

        cameraScriptRef = GameObject.Find("par1").GetComponent<CameraScript>();
        
        player1Maker = GameObject.Find("Plane11");
        zvezdice = GameObject.Find("Karakter za bodovanje");
        ScoreText = GameObject.Find("Score").GetComponent<TextMesh>();
        timer = GameObject.Find("Timer").GetComponent<TextMesh>();



        
    }

    /// <summary>
    /// Empty handler that Start registers as PitanjaFont's texture rebuild callback, so a rebuild
    /// of that font's texture invokes it and nothing happens.
    /// </summary>
    void HelpWithFonts() {

    }

    // Use this for initialization
    void Start () {
        // Assigning, rather than adding, replaces whatever callback the font held before.
        PitanjaFont.textureRebuildCallback = new Font.FontTextureRebuildCallback(HelpWithFonts);
        // Player 2's count is 0 to 2, while players 3 and 4 get 0 or 1, because the integer upper
        // bound is exclusive.
        num2SpeedCount = Random.Range(0,3);
        num3SpeedCount = Random.Range(0,2);
        num4SpeedCount = Random.Range(0,2);
        speedNumber2 = speedNumber3 = speedNumber4 = 0;
        if(PlayerInfo.unlimitedEnergy) {
            GameObject.Find("Inapp Energija2").SetActive(false);
        }
        if(PlayerInfo.unlimitedEnergy) {
            GameObject.Find("Inapp Energija").SetActive(false);
        }

        // UnloadUnusedAssets runs asynchronously and its operation is not waited on here, so setup
        // continues while unloading proceeds.
        Resources.UnloadUnusedAssets();

        //Biranje random kompasa
        Transform kompasHolder = GameObject.Find("kompasHolder").transform;
        // Every compass child is hidden and made non-clickable first, then exactly one is
        // re-enabled. kompasHolder must have at least one child for GetChild to succeed.
        for(int iii = 0; iii < kompasHolder.childCount; iii ++) {
            kompasHolder.GetChild(iii).GetComponent<Renderer>().enabled = false;
            kompasHolder.GetChild(iii).GetComponent<Collider>().enabled = false;
        }
        int randKompas = Random.Range(0,kompasHolder.childCount);
        kompasHolder.GetChild(randKompas).GetComponent<Renderer>().enabled = true;
        kompasHolder.GetChild(randKompas).GetComponent<Collider>().enabled = true;

        // Energy is shown against a cap of 25, and the bars scale by energy/25f. For example, 10
        // energy gives a width and texture scale of 0.4, so the bar texture is cropped rather than
        // squashed.
        EnergyLeftText.text = PlayerInfo.energy+"/25";
        if(PlayerInfo.unlimitedEnergy == false) {
            GameObject.Find("energyText").GetComponent<TextMesh>().text = PlayerInfo.energy + "/25";
            GameObject.Find("EnergyBar").transform.localScale = new Vector3(PlayerInfo.energy/25f, 1f, 1f);
            GameObject.Find("EnergyBar").transform.GetChild(0).GetComponent<Renderer>().material.mainTextureScale = new Vector2(PlayerInfo.energy/25f,1f);
            EnergyHolder.localScale = new Vector3(1f, PlayerInfo.energy/25f, 1f);
            GameObject.Find("energyText").GetComponent<TextMesh>().text = PlayerInfo.energy + "/25";
        } else {
            GameObject.Find("energyText").GetComponent<TextMesh>().text = "max";
            GameObject.Find("EnergyBar").transform.localScale = new Vector3(1, 1f, 1f);
            GameObject.Find("EnergyBar").transform.GetChild(0).GetComponent<Renderer>().material.mainTextureScale = new Vector2(1,1f);
            EnergyHolder.localScale = new Vector3(1, 1f, 1f);
        }
        skipSlow2 = skipSlow3 = skipSlow4 = false;
        noHelp = true;
        newLevelParticle = GameObject.Find("newLevelParticle").GetComponent<ParticleSystem>();
        GramofonSystem = GameObject.Find("Notice").GetComponent<ParticleSystem>();

        //Pokretanje muzike
        if(PlayerPrefs.HasKey("music")) {
            MenuScript.musicOn = PlayerPrefs.GetInt("music") == 1 ? true : false;
            if(MenuScript.musicOn == false) {
                GameObject.Find("quizMusic").GetComponent<AudioSource>().Stop();
                GameObject.Find("Dugme muzika").GetComponent<MeshFilter>().mesh = GameObject.Find("Dugme muzika ne").GetComponent<MeshFilter>().mesh;
                StartCoroutine(GameObject.Find("Meni gramfon").GetComponent<Animation>().PlayTimescale("Gramofon zvuk",false,(bool a) => {

                }));
            } else {
                StartCoroutine(GameObject.Find("Meni gramfon").GetComponent<Animation>().PlayTimescale("Gramofon muzika",false,(bool a) => {

                }));
            }
        } else {
            // With no saved key, music defaults to on and 1 is stored, so the next launch takes
            // the branch above.
            MenuScript.musicOn = true;
            PlayerPrefs.SetInt("music",1);
        }

        // Uklanjanje sounda
        if(PlayerPrefs.HasKey("sound")) {
            MenuScript.soundOn = PlayerPrefs.GetInt("sound") == 1 ? true : false;
            if(MenuScript.soundOn == false) {
                GameObject.Find("Dugme sound").GetComponent<MeshFilter>().mesh = GameObject.Find("Dugme sound ne").GetComponent<MeshFilter>().mesh;
                // With both sound and music off, the gramophone animation started in the music
                // branch above is stopped, so this check must run after that branch.
                if(MenuScript.musicOn == false) {
                    GameObject.Find("Meni gramfon").GetComponent<Animation>().Stop();
                }
            }
        } else {
            MenuScript.soundOn = true;
            PlayerPrefs.SetInt("sound",1);
        }

        // The gramophone particles play if either music or sound is on and stop only when both are
        // off.
        if(MenuScript.musicOn || MenuScript.soundOn) {
            GramofonSystem.Play();
        } else {
            GramofonSystem.Stop();
        }
        winnerBool = false;
        // Each help button shows the owned count, or a fixed "@" price string when none remain.
        // For example, speedUps 0 shows "40@" and speedUps 3 shows "3"; negative counts also show
        // the price.
        GamePlayTorbaPomoc2x.text = PlayerInfo.speedUps <= 0 ? "40@" : PlayerInfo.speedUps.ToString();
        GamePlayTorbaPomocPitanje.text = PlayerInfo.removeQuestion <= 0 ? "10@" : PlayerInfo.removeQuestion.ToString();
        GamePlayTorbaSlow.text = PlayerInfo.slowDowns <= 0 ? "30@" : PlayerInfo.slowDowns.ToString();
        GamePlayTorbaStop.text = PlayerInfo.stops <= 0 ? "50@" : PlayerInfo.stops.ToString();

        // order starts as the identity ordering 0, 1, 2, 3.
        order = new int[4];

        for(int i = 0; i < 4; i ++) {
            order[i] = i;
        }
        ply1Pos = ply2Pos = ply3Pos = ply4Pos = ply1Add = ply2Add = ply3Add = ply4Add = 0;
        // The closing clip is jumped to its end and given speed 0, so the profile menu is held
        // frozen on its final frame.
        GameObject.Find("Meni profil").GetComponent<Animation>()["Meni profil se zatvara"].normalizedTime = 1f;
        GameObject.Find("Meni profil").GetComponent<Animation>()["Meni profil se zatvara"].speed = 0f;
        GameObject.Find("Meni profil").GetComponent<Animation>().Play("Meni profil se zatvara");
        GameObject.Find("PlayerName").GetComponent<TextMesh>().text = PlayerInfo.name;
        GameObject.Find("InvertoryText").GetComponent<TextMesh>().text = "Invertory";
        GameObject.Find("LevelText").GetComponent<TextMesh>().text = tekstovi[5] + ": " + PlayerInfo.level;
        // The experience needed is 50 at level 1, otherwise prevLevelExp plus (level minus 1)
        // times 50 plus 200. For example, level 3 with prevLevelExp 300 needs 300 + 100 + 200 =
        // 600.
        GameObject.Find("expText").GetComponent<TextMesh>().text = "Exp:" + PlayerInfo.expiriance + "/" + ((PlayerInfo.level == 1) ? 50 : PlayerInfo.prevLevelExp + (PlayerInfo.level - 1) * 50 + 200);
        GameObject.Find("gamesText").GetComponent<TextMesh>().text = tekstovi[6] + ": " + PlayerInfo.gamesWon;
        GameObject.Find("questionsText").GetComponent<TextMesh>().text = tekstovi[7] + ": " + PlayerInfo.answeredQuestions;
        // The float cast and float literals avoid integer division. For example, 150 experience
        // against 600 gives a bar width of 0.25 instead of 0.
        GameObject.Find("ExpBar").transform.localScale = new Vector3((float)PlayerInfo.expiriance/((PlayerInfo.level == 1) ? 50f : PlayerInfo.prevLevelExp + (PlayerInfo.level - 1) * 50f + 200f),1,1);
        // The Vector3 converts implicitly to the Vector2 that mainTextureScale expects, and its z
        // is dropped.
        GameObject.Find("barr").transform.GetComponent<Renderer>().material.mainTextureScale = new Vector3((float)PlayerInfo.expiriance/((PlayerInfo.level == 1) ? 50f : PlayerInfo.prevLevelExp + (PlayerInfo.level - 1) * 50f + 200f),1,1);
        
        flipKartice = false;

        // Screen coordinates start at the bottom left, so these place the bag at the bottom-right,
        // the positions at the top-left, the pause holder at the top-right and the character at
        // the bottom-left. The z value is the distance in front of the camera, 70 for the bag and
        // 30 for the rest.
        GameObject.Find("holderTorba").transform.position = GetComponent<Camera>().ScreenToWorldPoint(new Vector3(Screen.width, 0,70));
        GameObject.Find("HolderPozicije").transform.position = GetComponent<Camera>().ScreenToWorldPoint(new Vector3(0, Screen.height,30));
        GameObject.Find("holderPauza").transform.position = GetComponent<Camera>().ScreenToWorldPoint(new Vector3(Screen.width, Screen.height,30));
        GameObject.Find("KarakterHolder").transform.position = GetComponent<Camera>().ScreenToWorldPoint(new Vector3(0,0,30));

        // Only players 2 to 4 have their Pozicija particles stopped; player 1's are left running.
        // The path GetChild(0) three levels deep must match the prefab hierarchy.
        player4.transform.GetChild(0).GetChild(0).GetChild(0).FindChild("Pozicija").GetComponent<ParticleSystem>().Stop();
        player3.transform.GetChild(0).GetChild(0).GetChild(0).FindChild("Pozicija").GetComponent<ParticleSystem>().Stop();
        player2.transform.GetChild(0).GetChild(0).GetChild(0).FindChild("Pozicija").GetComponent<ParticleSystem>().Stop();
        // The loading clip is rewound to its start at normal speed before it plays, so it runs
        // from the beginning even if it was left part-way.
        GameObject.Find("Loading").GetComponent<Animation>()["Loading start 1"].normalizedTime = 0f;
        GameObject.Find("Loading").GetComponent<Animation>()["Loading start 1"].speed = 1f;
        GameObject.Find("Loading").GetComponent<Animation>().Play("Loading start 1");
        GameObject.Find("ZetonTeks").GetComponent<TextMesh>().text = PlayerInfo.tokens.ToString();
        // Starting the coroutine by name requires a method called EnergyTimer on this class, and
        // lets StopCoroutine("EnergyTimer") stop it by the same string.
        StartCoroutine("EnergyTimer");
        // All four players start the same whatAnimation call with identical arguments in the same
        // frame, so their path animations begin in step.
        StartCoroutine(player1.GetComponent<Animation>().Play(whatAnimation,0f,2748,true,true,(what) => {
            
        },1));
        StartCoroutine(player2.GetComponent<Animation>().Play(whatAnimation,0f,2748,true,true,(what) => {

        },1));

        StartCoroutine(player3.GetComponent<Animation>().Play(whatAnimation,0f,2748,true,true,(what) => {

        },1));

        StartCoroutine(player4.GetComponent<Animation>().Play(whatAnimation,0f,2748,true,true,(what) => {

        },1));
         // Unlimited energy also hides the Nova Energija object, alongside the two purchase
         // objects hidden at the start of Start.
         if(PlayerInfo.unlimitedEnergy){
            GameObject.Find("Nova Energija").SetActive(false);
        }
    }
}
