/*
 * Part of the Manager component that runs the race quiz scene and keeps the player's energy, coins
 * and achievements in step with storage. WaitForPlayers plays the opponents' staggered arrival and
 * a 3-2-1-Go countdown, then starts the question and character coroutines that drive the race.
 * Pausing the app writes energy, level, experience, achievements and the current clock into
 * PlayerPrefs and schedules Android notifications. Resuming bumps the rate counter, ends any open
 * question and starts GetTime, which reads a server clock and converts the elapsed minutes into
 * energy. State is shared through static PlayerInfo, MenuScript and JeziciAnimacije fields, which
 * these methods read and rewrite.
 */
using System.Security.Cryptography;
using Facebook.Unity;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public partial class Manager : MonoBehaviour
{
    /// <summary>
    /// Most of these fields are set and read by other parts of this partial class; only their
    /// initial values are fixed here.
    /// </summary>
    private bool playAll = true;
    private bool playTutorial = false;
    private bool FirstSlow;
    private bool postOnce;
    private bool playingAdds;
    private bool coinsbuy;
    private bool noSaloni;
    public bool aprvoeNoNet;
    private bool dontHide;
    private int speedNumber2;
    private int speedNumber3;
    private int speedNumber4;
    private TextMesh coinsText;
    private TextMesh coinsText2;
    private TextMesh coinsText3;
    private TextMesh coinsText4;
    private ParticleSystem coinspartikli;
    private ParticleSystem coinspartikli2;
    private ParticleSystem coinspartikli3;
    private ParticleSystem coinspartikli4;
    public Material powerOn;
    public Material powerOff;
    private bool kraj2;
    private bool stopTutorialSlow;
    private bool endOnNextClick;
    private bool buyEnergy;
    private bool outLeaderboard;
    private TextMesh TimerText;
    private bool pauzirano;
    private bool clickOnPower;
    private bool kojiHolder;
    public Font PitanjaFont, JosJedanFont;
    private Transform EnergyHolder;
    private Material IkonaStop;
    private Material IkonaSlow;
    private Material IkonaSpeed;
    private ParticleSystem player1Icon;
    private ParticleSystem player2Icon;
    private ParticleSystem player3Icon;
    private ParticleSystem player4Icon;
    private GameObject helpHolder;
    private bool disconectBool;
    private bool stopEverything;
    /// <summary>
    /// LogedInNoPost indexes entries 0 to 3 and entry 5, so this array needs at least six elements
    /// before that path runs.
    /// </summary>
    public string[] pitanje;
    private GameObject dugmePauza;
    private MeshFilter whatIsWon;
    private bool speed2;
    private bool speed3;
    private bool speed4;
    private bool reverseSlow1;
    private bool reverseStop1;
    private bool reverseSlow2;
    private bool reverseStop2;
    private bool reverseSlow3;
    private bool reverseStop3;
    private bool reverseSlow4;
    private bool reverseStop4;
    private bool skipSlow2;
    private bool skipSlow3;
    private bool skipSlow4;
    public MeshFilter stop;
    public MeshFilter speed;
    public MeshFilter slow;
    public MeshFilter token;
    public MeshFilter remov;
    public MeshFilter shortcut;
    private GameObject Aparat;
    private int pokusaj;
    private bool shareQuestion;
    private bool AparatOut;
    private bool InAppOut;
    private GameObject inAppHolder;
    private bool kraj;
    private bool winnerBool;
    private int counterUnload;
    private int tacanOdgovor;
    private int pozTime;
    private int pozTime2;
    private int pozTime3;
    private int pozTime4;
    private float leftToPlay;
    private float leftToPlay2;
    private float leftToPlay3;
    private float leftToPlay4;
    private float timeIdle;
    private bool flipKartice;
    private int timerTextInt;
    private string kojaPrecica;
    private bool clickAble;
    /// <summary>
    /// Supplies the three opponent names in WaitForPlayersCoroutine and persists lists when a pause
    /// schedules the extra-coins notification.
    /// </summary>
    private XMLParser parserRef;
    private TextMesh timer;
    private bool buySmall;
    private TextMesh ScoreText;
    private GameObject zvezdice;
    private int scoreOnLevel;
    private bool NotClickable;
    private GameObject clickedOn;
    private GameObject clickedOn2;
    private GameObject clickedOn3;
    private GameObject clickedOnAdds;
    private GameObject player1, player2, player3, player4;
    private GameObject player1Maker, player2Maker, player3Maker, player4Maker;
    private int ply1Pos, ply2Pos, ply3Pos, ply4Pos;
    private int ply1Add, ply2Add, ply3Add, ply4Add;
    private Transform player2Mock, player3Mock, player4Mock;
    private ParticleSystem GramofonSystem;
    private int[] order;
    private bool paused;
    private CameraScript cameraScriptRef;
    private GameObject GamePlayTorba;
    private bool speeed;
    private int Removee;
    private bool slowee;
    private bool slowee2;
    private bool stopee;
    private bool ply2Slow;
    private bool ply3Slow;
    private bool ply4Slow;
    private bool ply2stop;
    private bool ply3stop;
    private bool ply4stop;
    private GameObject ContinueButton;
    private ParticleSystem speedZvezdice1;
    private ParticleSystem speedZvezdice2;
    private ParticleSystem speedZvezdice3;
    private ParticleSystem speedZvezdice4;
    private TextMesh expiriance;
    private bool profilOut;
    private int answersInARow;
    private int questionsInAGame;
    private int kazinoNumber;
    private TextMesh EnergyLeftText;
    private ParticleSystem MunjicePlus;
    private ParticleSystem MunjiceMinus;
    private GameObject[] changeFontReference;
    private string[] addLanguages;
    public Font otherFont;
    private string[] tekstovi;
    bool stopToPost;
    private TextMesh GamePlayTorbaPomoc2x;
    private TextMesh GamePlayTorbaPomocPitanje;
    private TextMesh GamePlayTorbaSlow;
    private TextMesh GamePlayTorbaStop;
    private GameObject VozRegular;
    private GameObject VozBrzi;
    private GameObject VozSpori;
    private GameObject AutoBrzi;
    private GameObject AutoSpori;
    private GameObject AutoRegular;
    private GameObject AvionBrzi;
    private GameObject AvionSpori;
    private GameObject AvionRegular;
    private GameObject BrodBrzi;
    private GameObject BrodSpori;
    private GameObject BrodRegular;
    private bool waitEn2;
    private string[] tutorijali;
    private int raceDifficulty;
    private int moveBy;
    private float VremeIzmedju;
    private bool waitForContinue;
    private bool waitForSort;
    private int num2SpeedCount;
    private int num3SpeedCount;
    private int num4SpeedCount;
    private bool sloweeBot;
    private bool rejtuj;
    private bool playTacno;
    private bool playNetacno;
    private bool playPobeda;
    private bool playPitanja;
    private bool removerTutorijal;
    private Material save;
    private Vector3 scaleSave;
    private bool playContinue;
    private bool lose;
    private bool loading;
    private bool hiding;
    private bool outAdd;
    private bool oneAdd;
    private float deltaVreme;
    private bool minimizingInApp;
    private float lastTime;
    private float lastCoinTime;
    private float coinEffectTime;
    private float lastUpdateTime;
    private float menuOpenTime;
    private bool spinning;
    private float startAparatX;
    private float EndAparatX;
    private float timeAparatX;
    private ParticleSystem newLevelParticle;
    private bool PitanjeZaPrecicu;
    private int pl2Shortcuts;
    private int pl3Shortcuts;
    private int pl4Shortcuts;
    private string imePobednika;
    private bool saloni2;
    private bool Wait2;
    /// <summary>
    /// Starts at 1, a neutral multiplier if used as a scale.
    /// </summary>
    private float tezina = 1f;
    private string iconLink = string.Empty;
    private string iTunesLink = string.Empty;
    private string odgovori = string.Empty;
    private bool idle = true;
    /// <summary>
    /// Each of the four players starts on the same clip name, one field per player.
    /// </summary>
    private string whatAnimation = "Animacija Putanje";
    private string whatAnimation2 = "Animacija Putanje";
    private string whatAnimation3 = "Animacija Putanje";
    private string whatAnimation4 = "Animacija Putanje";
    /// <summary>
    /// 158 + 2590 frames, so each of the four counters starts at 2748.
    /// </summary>
    private float totalFrames = 158f + 2590f;
    private float totalFrames2 = 158f + 2590f;
    private float totalFrames3 = 158f + 2590f;
    private float totalFrames4 = 158f + 2590f;
    private bool firstquestion = true;
    private bool firstquestion2 = true;
    private bool slowPl2 = true;
    private bool slowPl3 = true;
    private bool slowPl4 = true;
    private bool stopPl2 = true;
    private bool stopPl3 = true;
    private bool stopPl4 = true;
    private bool noHelp = true;
    private int appearAt = 5;
    private string dodatniTekst = "Regular";
    private bool SwapWait = true;
    private int waitForOthers = 4;
    /// <summary>
    /// The energy notification in OnApplicationPause uses the same 120-per-point figure, so
    /// changing one without the other makes them disagree.
    /// </summary>
    private float energyTimer = 120f;

    /// <summary>
    /// Starting the coroutine by its string name lets StopCoroutine("ShowAds") cancel it before its
    /// one-second delay ends.
    /// </summary>
    public void ShowAd(string cs)
    {
        iTunesLink = "http://smarturl.it/defender3";
        StartCoroutine("ShowAds");
    }

    /// <summary>
    /// After a one-second wait, restarts the character's waiting clip from frame zero, marks
    /// playingAdds, and plays the icon intro. OpenSocialLink runs one second later, after the icon
    /// has begun to appear.
    /// </summary>
    private IEnumerator ShowAds()
    {
        yield return new WaitForSeconds(1);
        // Speed 1 and normalizedTime 0 are set first so the clip plays forward from its start even
        // if an earlier call left it reversed or midway.
        GameObject.Find("Karakter telo").GetComponent<Animation>()["Karakter ceka igrace"].speed = 1;
        GameObject.Find("Karakter telo").GetComponent<Animation>()["Karakter ceka igrace"].normalizedTime = 0;
        GameObject.Find("Karakter telo").GetComponent<Animation>().Play("Karakter ceka igrace");
        playingAdds = true;
        GameObject.Find("IKONA").GetComponent<Animation>()["ikona animacija izlazi u igri"].speed = 1;
        GameObject.Find("IKONA").GetComponent<Animation>()["ikona animacija izlazi u igri"].normalizedTime = 0;
        GameObject.Find("IKONA").GetComponent<Animation>().Play("ikona animacija izlazi u igri");
        Invoke("OpenSocialLink", 1);
    }

    /// <summary>
    /// Builds the clip name from the car script's current state plus " Move". The model must sit
    /// three children deep under the player's first child, and a clip with that exact name must
    /// exist on it. PlayMove2 to PlayMove4 do the same for the other players.
    /// </summary>
    void PlayMove1()
    {
        player1.transform.GetChild(0).GetChild(0).GetChild(0).GetComponent<Animation>().Play(player1.transform.GetChild(0).GetComponent<AuticScript>().GetCurrentState() + " Move");
    }
    void PlayMove2()
    {
        player2.transform.GetChild(0).GetChild(0).GetChild(0).GetComponent<Animation>().Play(player2.transform.GetChild(0).GetComponent<AuticScript>().GetCurrentState() + " Move");
    }
    void PlayMove3()
    {
        player3.transform.GetChild(0).GetChild(0).GetChild(0).GetComponent<Animation>().Play(player3.transform.GetChild(0).GetComponent<AuticScript>().GetCurrentState() + " Move");
    }
    void PlayMove4()
    {
        player4.transform.GetChild(0).GetChild(0).GetChild(0).GetComponent<Animation>().Play(player4.transform.GetChild(0).GetComponent<AuticScript>().GetCurrentState() + " Move");
    }
    /// <summary>
    /// Entry point for the pre-race sequence; the question flow starts only when the coroutine
    /// reaches its end.
    /// </summary>
    public void WaitForPlayers()
    {
        StartCoroutine("WaitForPlayersCoroutine");
    }

    /// <summary>
    /// Runs in a fixed order: the bag and character animations start, the local player appears,
    /// each of the three opponents arrives after a random 0.4 to 1.5 second gap, the loading
    /// overlay rewinds, and a countdown runs before setPitanje and KarakterAnimator start.
    /// </summary>
    private IEnumerator WaitForPlayersCoroutine()
    {
        // The returned array needs at least three names, since indexes 0 to 2 are read without a
        // check.
        string[] imena = parserRef.retunr3Names();
        GamePlayTorba.GetComponent<Animation>().enabled = true;
        GamePlayTorba.GetComponent<Animation>().Play("torbaanimacija");
        GameObject.Find("Karakter telo").GetComponent<Animation>().Play("Karakter ceka igrace");
        if (MenuScript.soundOn)
        {
            GameObject.Find("KarakterCekaIgrace").GetComponent<AudioSource>().Play();
        }
        GameObject.Find("Player1Name").GetComponent<TextMesh>().text = PlayerInfo.name;
        GameObject.Find("Player2Name").GetComponent<TextMesh>().text = imena[0];
        GameObject.Find("Player3Name").GetComponent<TextMesh>().text = imena[1];
        GameObject.Find("Player4Name").GetComponent<TextMesh>().text = imena[2];
        player1Maker.GetComponent<Animation>().Play("Igrac1 doso");
        if (MenuScript.soundOn)
        {
            GameObject.Find("Igracprvi").GetComponent<AudioSource>().Play();
        }
        GameObject.Find("Player1Name").GetComponent<Renderer>().enabled = true;
        // Random.Range with floats includes both bounds, so the whole arrival takes between about
        // 1.2 and 4.5 seconds before the fixed two-second pause.
        yield return new WaitForSeconds(UnityEngine.Random.Range(0.4f, 1.5f));

        string dolazak = "Igrac2 doso";
        if (MenuScript.soundOn)
        {
            GameObject.Find("Igracdrugi").GetComponent<AudioSource>().Play();
        }
        player2Maker.GetComponent<Animation>().Play(dolazak);
        yield return new WaitForSeconds(UnityEngine.Random.Range(0.4f, 1.5f));

        dolazak = "Igrac3 doso";
        if (MenuScript.soundOn)
        {
            GameObject.Find("Igractreci").GetComponent<AudioSource>().Play();
        }
        player3Maker.GetComponent<Animation>().Play(dolazak);
        yield return new WaitForSeconds(UnityEngine.Random.Range(0.4f, 1.5f));

        dolazak = "Igrac4 doso";
        if (MenuScript.soundOn)
        {
            GameObject.Find("Igraccetvrti").GetComponent<AudioSource>().Play();
        }
        player4Maker.GetComponent<Animation>().Play(dolazak);
        yield return new WaitForSeconds(2);

        // Setting normalizedTime to 1 and speed to -1 plays the loading clip backwards from its
        // last frame, hiding the overlay it showed on entry.
        Animation loadingAnimacija = GameObject.Find("Loading").GetComponent<Animation>();
        loadingAnimacija.Stop();
        loadingAnimacija["Loading start 1"].normalizedTime = 1;
        loadingAnimacija["Loading start 1"].speed = -1;
        loadingAnimacija.Play("Loading start 1");
        // Waits a frame at a time until the reversed clip finishes, so the countdown never
        // overlaps the overlay.
        while (GameObject.Find("Loading").GetComponent<Animation>().isPlaying)
        {
            yield return null;
        }
        yield return new WaitForSeconds(.5f);
        if (MenuScript.soundOn)
        {
            GameObject.Find("countDown").GetComponent<AudioSource>().Play();
        }
        // Each digit is shown about one second apart; the flag animation begins together with "1"
        // so it lands around "Go".
        GameObject.Find("startNumber").GetComponent<TextMesh>().text = "3";
        GameObject.Find("startNumber").GetComponent<Animation>().Play();
        yield return new WaitForSeconds(1f);
        GameObject.Find("startNumber").GetComponent<TextMesh>().text = "2";
        GameObject.Find("startNumber").GetComponent<Animation>().Play();
        yield return new WaitForSeconds(1f);
        GameObject.Find("startNumber").GetComponent<TextMesh>().text = "1";
        GameObject.Find("startNumber").GetComponent<Animation>().Play();
        GameObject.Find("zastava drska").GetComponent<Animation>().Play();
        yield return new WaitForSeconds(1f);
        GameObject.Find("startNumber").GetComponent<TextMesh>().text = "Go";
        GameObject.Find("startNumber").GetComponent<Animation>().Play();
        yield return new WaitForSeconds(.7f);
        GameObject.Find("raceTekst").GetComponent<Animation>().Play();
        yield return new WaitForSeconds(.9f);
        GameObject.Find("startNumber").GetComponent<Renderer>().enabled = false;
        // Started only after the countdown, so questions cannot appear while the start numbers are
        // on screen.
        StartCoroutine("setPitanje");
        StartCoroutine("KarakterAnimator");
    }

    /// <summary>
    /// Runs after a login finishes without a post. It cancels the pending CancelLogin timeout,
    /// turns on auto-login, rewinds the loading overlay, unlocks achievement 12, saves
    /// achievements, then shows the overlay again while it grants two energy and schedules
    /// CancelPost after five seconds.
    /// </summary>
    private void LogedInNoPost()
    {
        CancelInvoke("CancelLogin");
        PlayerPrefs.SetInt("AutoLogin", 1);
        PlayerPrefs.Save();
        loading = false;
        GameObject.Find("Loading").GetComponent<Animation>()["Loading start 1"].speed = -1;
        GameObject.Find("Loading").GetComponent<Animation>()["Loading start 1"].normalizedTime = 1;
        GameObject.Find("Loading").GetComponent<Animation>().Play("Loading start 1");
        // Index 12 must be inside the achievements array, which therefore needs at least 13
        // entries.
        MenuScript.achievments[12] = 1;
        string tekst = "";
        // Joins every value with "|" but the last, so [0,1,1] becomes "0|1|1". An empty array
        // makes Length - 1 equal -1 and the read after the loop throws.
        for (int i = 0; i < MenuScript.achievments.Length - 1; i++)
        {
            tekst = tekst + MenuScript.achievments[i] + "|";
        }
        tekst = tekst + MenuScript.achievments[MenuScript.achievments.Length - 1];
        PlayerPrefs.SetString("achievements", tekst);
        PlayerPrefs.Save();
        stopToPost = false;
        // Both branches replay the loading clip forward, add 2 energy clamped to 25 (for example,
        // 24 becomes 25, not 26) and save it. The Wait2 branch also sets postOnce, and the other
        // branch clears Wait2.
        if (Wait2)
        {
            int niz1 = UnityEngine.Random.Range(0, 4);
            // niz1 picks a start from 0 to 3 and % 4 wraps the next three, so entries 0 to 3 fill
            // the opening text and the A to C slots in a rotated order while entry 5 always fills
            // D. For niz1 = 2, the order is 2, 3, 0, 1, then 5.
            string tekstPitanja = pitanje[niz1] + "A. " + pitanje[(niz1 + 1) % 4] + "   B. " + pitanje[(niz1 + 2) % 4] + "  C. " + pitanje[(niz1 + 3) % 4] + "  D. " + pitanje[5];

            GameObject.Find("Loading").GetComponent<Animation>()["Loading start 1"].normalizedTime = 0;
            GameObject.Find("Loading").GetComponent<Animation>()["Loading start 1"].speed = 1;
            GameObject.Find("Loading").GetComponent<Animation>().Play("Loading start 1");
            stopToPost = true;
            PlayerInfo.energy = Mathf.Clamp(PlayerInfo.energy + 2, 0, 25);
            PlayerPrefs.SetInt("energy", PlayerInfo.energy);
            PlayerPrefs.Save();
            postOnce = true;
            Invoke("CancelPost", 5);
        }
        else
        {
            GameObject.Find("Loading").GetComponent<Animation>()["Loading start 1"].normalizedTime = 0;
            GameObject.Find("Loading").GetComponent<Animation>()["Loading start 1"].speed = 1;
            GameObject.Find("Loading").GetComponent<Animation>().Play("Loading start 1");
            stopToPost = true;
            PlayerInfo.energy = Mathf.Clamp(PlayerInfo.energy + 2, 0, 25);
            PlayerPrefs.SetInt("energy", PlayerInfo.energy);
            PlayerPrefs.Save();
            Invoke("CancelPost", 5);
            Wait2 = false;
        }
    }

    /// <summary>
    /// Reads a server time, takes the gap in minutes between it and JeziciAnimacije.currentDate,
    /// and adds half that gap as energy. It then adopts the server time as the new current date so
    /// the next call measures from there.
    /// </summary>
    private IEnumerator GetTime()
    {
        int hours = 0;
        int minutes = 0;
        int month = 0;
        int day = 0;
        int year = 0;
        string url = "http://calvaren.net/content/3DGeoQuiz/index.php";
        WWW www = new WWW(url);
        // The one-second wait comes before yielding on the request, so the result is read at least
        // a second after start.
        yield return new WaitForSeconds(1F);
        yield return www;
        Debug.Log(3331111);
        if (string.IsNullOrEmpty(www.error))
        {
            string timeTekst = www.text;
            // The response is split on '/' into day, month, year, hours and minutes, in that
            // order. A response with fewer parts or a non-number makes the parse throw, ending the
            // coroutine before any energy changes.
            string[] fDate = timeTekst.Split('/');
            day = int.Parse(fDate[0]);
            month = int.Parse(fDate[1]);
            year = int.Parse(fDate[2]);
            hours = int.Parse(fDate[3]);
            minutes = int.Parse(fDate[4]);
            DateTime currentDate2 = new DateTime(year, month, day, hours, minutes, 0);
            Debug.Log(currentDate2 + "/n" + JeziciAnimacije.currentDate);
            int razlika = 0;
            // Either branch yields the absolute gap, clamped to 0 to 50 minutes, so a clock ahead
            // or behind gives the same reward.
            if (JeziciAnimacije.currentDate > currentDate2)
            {
                razlika = Mathf.Clamp((int)(JeziciAnimacije.currentDate.Subtract(currentDate2).TotalMinutes), 0, 50);
            }
            else
            {
                razlika = Mathf.Clamp((int)(currentDate2.Subtract(JeziciAnimacije.currentDate).TotalMinutes), 0, 50);
            }
            Debug.Log(razlika + "%%%raz");
            // The halved gap is truncated by the int cast: 37 minutes gives 18.5 and adds 18
            // energy, and the total is then clamped to 25. The 50-minute cap means at most 25
            // energy per call.
            float razlika2 = razlika / 2f;
            PlayerInfo.energy = Mathf.Clamp(PlayerInfo.energy + (int)(1 * razlika2), 0, 25);
            JeziciAnimacije.currentDate = currentDate2;
            PlayerPrefs.SetInt("energy", PlayerInfo.energy);
            GameObject.Find("energyText").GetComponent<TextMesh>().text = PlayerInfo.energy + "/25";
            // The bar's width, the texture scale and the holder's height all use energy / 25, so
            // 10 energy shows each at 0.4.
            GameObject.Find("EnergyBar").transform.localScale = new Vector3(PlayerInfo.energy / 25f, 1, 1);
            GameObject.Find("EnergyBar").transform.GetChild(0).GetComponent<Renderer>().material.mainTextureScale = new Vector2(PlayerInfo.energy / 25f, 1);
            EnergyHolder.localScale = new Vector3(1, PlayerInfo.energy / 25f, 1);
            GameObject.Find("energyText").GetComponent<TextMesh>().text = PlayerInfo.energy + "/25";

            PlayerPrefs.Save();
        }
        else
        {
            Debug.Log(www.error);
        }
    }
    /// <summary>
    /// Called with true when the app goes to the background and false when it returns. The true
    /// branch stores progress and schedules notifications; the false branch resumes play and asks
    /// the server for elapsed time.
    /// </summary>
    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
            Debug.Log(JeziciAnimacije.currentDate);
            paused = true;
            PlayerPrefs.SetInt("energy", PlayerInfo.energy);
            // The date is saved field by field, to the minute, in separate keys.
            PlayerPrefs.SetInt("minutes", JeziciAnimacije.currentDate.Minute);
            PlayerPrefs.SetInt("hours", JeziciAnimacije.currentDate.Hour);
            PlayerPrefs.SetInt("year", JeziciAnimacije.currentDate.Year);
            PlayerPrefs.SetInt("day", JeziciAnimacije.currentDate.Day);
            PlayerPrefs.SetInt("month", JeziciAnimacije.currentDate.Month);
            PlayerPrefs.Save();
            int dan = 0;
            int mesec = 0;
            int godina = 0;
            // The extra-coins notifications are scheduled only when "GetPast" holds the string
            // "0", "WaitForIt" is absent, and the stored check date differs from today. Setting
            // "WaitForIt" stops later pauses from scheduling them again while that key stays.
            if (PlayerPrefs.HasKey("GetPast"))
            {
                if (!PlayerPrefs.HasKey("WaitForIt"))
                {
                    if (PlayerPrefs.GetString("GetPast") == "0")
                    {
                        dan = PlayerPrefs.GetInt("checkExtraCoinsDan");
                        mesec = PlayerPrefs.GetInt("checkExtraCoinsMesec");
                        godina = PlayerPrefs.GetInt("checkExtraCoinsGodina");
                        if (godina != JeziciAnimacije.currentDate.Year || mesec != JeziciAnimacije.currentDate.Month || dan != JeziciAnimacije.currentDate.Day)
                        {
                            PlayerPrefs.SetInt("WaitForIt", 1);
                            using (AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                            {
                                using (AndroidJavaObject currentActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
                                {
                                    // The second argument of the second call is 60*60*3, which
                                    // matches the three hours in its message; the trailing
                                    // integers 0, 1 and 2 differ across the three notifications in
                                    // this method.
                                    currentActivity.Call("sendNotification", "You will get 50 extra coins in 3 hours!", 5, 0);
                                    currentActivity.Call("sendNotification", "Your 50 extra coins are ready!", 60 * 60 * 3, 1);
                                }
                            }
                            // Replaces the "0" marker with the tick count three hours ahead, so
                            // the string is no longer "0" and this block's test fails on later
                            // pauses.
                            PlayerPrefs.SetString("GetPast", JeziciAnimacije.currentDate.AddHours(3).Ticks.ToString());
                            Debug.Log("Woot");
                            parserRef.saveLists();
                            PlayerPrefs.Save();
                        }
                    }
                }

            }
            // Delay is 120 per missing point up to 25: at energy 20 it is 120 × 5 = 600. At 24 or
            // 25, no notification is scheduled.
            if (PlayerInfo.energy < 24)
            {
                Debug.Log("launch" + 120 * (25 - PlayerInfo.energy));
                using (AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                {
                    using (AndroidJavaObject currentActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
                    {
                        currentActivity.Call("sendNotification", "Your energy is full. You can Play Now!", (120) * (25 - PlayerInfo.energy), 2);
                    }
                }
            }

            // Serialized the same pipe-joined way as in LogedInNoPost, so both writers produce one
            // format for the "achievements" key.
            string tekst = "";
            for (int i = 0; i < MenuScript.achievments.Length - 1; i++)
            {
                tekst = tekst + MenuScript.achievments[i] + "|";
            }
            tekst = tekst + MenuScript.achievments[MenuScript.achievments.Length - 1];
            PlayerPrefs.SetString("achievements", tekst);
            PlayerPrefs.SetInt("level", PlayerInfo.level);
            PlayerPrefs.SetInt("expiriance", PlayerInfo.expiriance);
            PlayerPrefs.SetInt("totalExpiriance", PlayerInfo.totalExpiriance);
            PlayerPrefs.Save();
        }
        else
        {
            Debug.Log(JeziciAnimacije.currentDate);
            // The counter rises on every resume until a "rate" key exists, after which it stays
            // fixed.
            if (PlayerPrefs.HasKey("rate") == false)
            {
                PlayerPrefs.SetInt("rateNum", PlayerPrefs.GetInt("rateNum") + 1);
                Debug.Log("RAteNMUER:" + PlayerPrefs.GetInt("rateNum"));
            }
            paused = false;
            // A question that was open when the app paused is not resumed: attempts are set to 4,
            // the timer shows 0, CountDown stops, MovePitanje starts, and the question counts
            // toward questionsInAGame.
            if (clickAble == true)
            {
                pokusaj = 4;
                timer.text = "0";
                timerTextInt = 0;
                StartCoroutine("MovePitanje");
                StopCoroutine("CountDown");
                questionsInAGame++;
            }
            paused = pauseStatus;
            paused = false;
            // Run on each resume so energy earned while away comes from the server clock and not
            // from the device clock.
            StartCoroutine(GetTime());
        }
    }

    /// <summary>
    /// Takes messages of the form "key#value", for example "mediumCena#0.99" stores "0.99" in slot
    /// 1. The array is created on the first message, and pricesGot counts each stored price.
    /// </summary>
    public void CoinsPrices(string prices)
    {
        if (MenuScript.coinsValues == null)
        {
            MenuScript.coinsValues = new string[4];
            MenuScript.pricesGot = 0;
        }
        // A known key with no '#' leaves price2 with one element and price2[1] throws; unknown
        // keys fall to default and are ignored.
        string[] price2 = prices.Split('#');
        switch (price2[0])
        {
            case "smallCena":
                MenuScript.coinsValues[0] = price2[1];
                // A repeated key overwrites its slot but still increments pricesGot, so the count
                // can pass 4 without all four slots being filled.
                MenuScript.pricesGot++;
                break;
            case "mediumCena":
                MenuScript.coinsValues[1] = price2[1];
                MenuScript.pricesGot++;
                break;
            case "largeCena":
                MenuScript.coinsValues[2] = price2[1];
                MenuScript.pricesGot++;
                break;
            case "megaCena":
                MenuScript.coinsValues[3] = price2[1];
                MenuScript.pricesGot++;
                break;
            default:
                break;
        }

    }

    IEnumerator Zvezdice1()
    {
        yield return new WaitForEndOfFrame();
    }
    /// <summary>
    /// Emits one particle per frame forever; it only ends when stopped by name or when the
    /// component stops running coroutines. Zvezdice3 and Zvezdice4 do the same for the other
    /// players.
    /// </summary>
    IEnumerator Zvezdice2()
    {
        while (true)
        {
            speedZvezdice2.Emit(1);
            yield return new WaitForEndOfFrame();
        }
    }
    IEnumerator Zvezdice3()
    {
        while (true)
        {
            speedZvezdice3.Emit(1);
            yield return new WaitForEndOfFrame();
        }
    }
    IEnumerator Zvezdice4()
    {
        while (true)
        {
            speedZvezdice4.Emit(1);
            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// Adds the amount as given, so a negative value subtracts, and writes the new total to
    /// PlayerPrefs and to the first two coin labels. The other two labels are not touched here.
    /// </summary>
    void AnimInApp(int what)
    {

        // Ten particles burst at once for the coin effect, before the sound and the total update.
        coinspartikli.Emit(10);
        if (MenuScript.soundOn)
        {
            GameObject.Find("coinsZvuk").GetComponent<AudioSource>().Play();
        }
        PlayerInfo.coins += what;
        // SetInt is not followed by Save here; the value reaches disk at the next Save, such as
        // the one on pause.
        PlayerPrefs.SetInt("coins", PlayerInfo.coins);
        string tekst = PlayerInfo.coins.ToString();
        coinsText.text = tekst;
        coinsText2.text = tekst;
    }
}
