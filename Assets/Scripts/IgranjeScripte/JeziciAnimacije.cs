/*
 * Drives a start screen where a row of ten language items is scrolled and centred by sampling one
 * stopped animation clip, "JezikPrvi", at different normalized times. Awake seeds PlayerPrefs
 * defaults, resets the shared coin price labels, spawns the persistent sound and start-up objects
 * and starts a network time request. Start places every item so the saved language sits at time
 * 0.5. Each frame, Update turns taps, long presses and drags into shifts that are passed alike to
 * all ten items, then snaps the row so the nearest item lands on 0.5. The play button saves that
 * item's name and starts the intro sequence.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// Sets up the start screen and the row of language items, and receives coin prices and purchases
/// as string and int calls.
/// </summary>
public class JeziciAnimacije : MonoBehaviour {

	/// <summary>
	/// Holds a child name such as "_fr" once a choice is made or loaded. The default "en" matches
	/// no case in Start, so it centres like "_en".
	/// </summary>
	public static string izabraniJezik = "en";

	/// <summary>
	/// True while a long press on an arrow is stepping the row. The release branch reads it to
	/// decide whether to snap.
	/// </summary>
	private bool LineUp;
	/// <summary>
	/// The object name hit when the press began. Move and release act only while the ray still hits
	/// this same name.
	/// </summary>
	private string clickedOn = string.Empty;
	/// <summary>
	/// True only while a drag that began on "ScrollZone" is still over it.
	/// </summary>
	private bool ScrollZone;
	/// <summary>
	/// Screen pixels per world unit of the orthographic camera. Drag distance is divided by it so
	/// speed does not depend on resolution.
	/// </summary>
	private float aspectRatio;
	/// <summary>
	/// Pointer x at the last frame of a drag. It is reset each frame so that only the newest
	/// movement adds to force.
	/// </summary>
	private float StartX;
	private float EndX;
	/// <summary>
	/// Scroll speed in normalized-time units times 200. It is fed by drags and damped in Update.
	/// </summary>
	private float force;
	private GameObject intro;
	/// <summary>
	/// Set when the intro starts reversing, which stops the idle spin in Update.
	/// </summary>
	private bool loadingDontMove;
	/// <summary>
	/// Marks that momentum scrolling ran, so the row is snapped once when it stops.
	/// </summary>
	private bool scrollPosition;
	/// <summary>
	/// Left at its default value until GetTime parses a reply.
	/// </summary>
	public static DateTime currentDate;
	public GameObject soundsHolder;
	/// <summary>
	/// Once set by the play button, Update ignores all further input.
	/// </summary>
	private bool startedStop;
	/// <summary>
	/// Set when the time request reports an error.
	/// </summary>
	public static bool cantFindConnection;
	/// <summary>
	/// Time.time at the last press, used to tell a tap from a hold longer than 0.7 seconds.
	/// </summary>
	private float holdingScrool;
	private Material save;
	/// <summary>
	/// Scale of the pressed button before shrinking. It is shared, so each release restores the
	/// scale of the last press.
	/// </summary>
	private Vector3 scaleSave;

	/// <summary>
	/// Takes a message shaped like "key#value" and stores the value in the slot for that key:
	/// smallCena goes to 0, mediumCena to 1, largeCena to 2 and megaCena to 3. pricesGot counts
	/// every accepted message, duplicates included. An unknown key changes nothing. A known key
	/// with no '#' has no values[1] and throws.
	/// </summary>
	public void CoinsPrices(string prices){
		if(MenuScript.coinsValues == null){
			MenuScript.coinsValues = new string[4];
			MenuScript.pricesGot = 0;
		}

		string[] values = prices.Split('#');
		// The array is created here only when Awake has not already made it. In that case the
		// counter starts at zero.
		switch(values[0]){
			case("smallCena"):
				MenuScript.coinsValues[0] = values[1];
				MenuScript.pricesGot++;
				break;
			case("mediumCena"):
				MenuScript.coinsValues[1] = values[1];
				MenuScript.pricesGot++;
				break;
				case("largeCena"):
					MenuScript.coinsValues[2] = values[1];
				MenuScript.pricesGot++;
					break;
				case("megaCena"):
					MenuScript.coinsValues[3] = values[1];
				MenuScript.pricesGot++;
				break;
		}
	}
		
	/// <summary>
	/// Adds val to the stored coin total and saves at once. A missing "coins" key counts as 0.
	/// </summary>
	void AnimInApp(int val){
		PlayerPrefs.SetInt("coins",val + PlayerPrefs.GetInt("coins"));
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Runs before Start. The defaults written here are saved to disk only when a later
	/// PlayerPrefs.Save runs.
	/// </summary>
	void Awake(){

		Debug.Log(SystemInfo.systemMemorySize);
		// systemMemorySize is in megabytes. Below 650, a texture limit of 1 drops the top mip
		// level, so textures load at half resolution.
		if (SystemInfo.systemMemorySize < 650)
		{
			QualitySettings.masterTextureLimit = 1;
		}

		// The three counters are created together and only when the first is missing.
		if(!PlayerPrefs.HasKey("checkExtraCoinsDan")){
			PlayerPrefs.SetInt("checkExtraCoinsDan",0);
			PlayerPrefs.SetInt("checkExtraCoinsMesec",0);
			PlayerPrefs.SetInt("checkExtraCoinsGodina",0);
		}
		if(!PlayerPrefs.HasKey("GetPast")){
			PlayerPrefs.SetString("GetPast","0");
		}

		if(!PlayerPrefs.HasKey("rateNum"))
		{
			PlayerPrefs.SetString("rateNum","1");
		}

		// Every Awake resets the four price labels to "Buy" until CoinsPrices replaces them.
		// pricesGot is not reset here.
		MenuScript.coinsValues = new string[4];
		MenuScript.coinsValues[0] = "Buy";
		MenuScript.coinsValues[1] = "Buy";
		MenuScript.coinsValues[2] = "Buy";
		MenuScript.coinsValues[3] = "Buy";

		// The clone name is checked so that a scene reload does not spawn a second persistent
		// copy.
		if(GameObject.Find ("StartUpGameObject(Clone)") == null){
			DontDestroyOnLoad(Instantiate (Resources.Load ("StartUpGameObject") as GameObject));
		}

		// Music and sound flags come from 1/0 ints. A first run defaults both to on.
		if(PlayerPrefs.HasKey("music")){
			MenuScript.musicOn = (PlayerPrefs.GetInt("music") == 1) ? true : false;
		}else{
			MenuScript.musicOn = true;
			PlayerPrefs.SetInt("music",1);
		}
		
		if(PlayerPrefs.HasKey("sound")){
			MenuScript.soundOn = (PlayerPrefs.GetInt("sound") == 1) ? true : false;
		}else{
			MenuScript.soundOn = true;
			PlayerPrefs.SetInt("sound",1);
		}

		// Cached for the idle spin and for ReversePlanetAndPlay.
		intro = GameObject.Find("Intro");
		StartCoroutine("GetTime");
		if(GameObject.Find("SoundsHolder") == null){
			DontDestroyOnLoad(Instantiate(soundsHolder));
		}
	}


	/// <summary>
	/// Asks a remote server for the current time and stores it in currentDate. An error only sets
	/// cantFindConnection.
	/// </summary>
	IEnumerator GetTime(){
		int hours = 0;
		int minutes = 0;
		int month = 0;
		int day = 0;
		int year = 0;
		string url = "http://timeserver.example/content/3DGeoQuiz/index.php";
		WWW www = new WWW(url);
		// Waits one second first, then waits for the request to finish.
		yield return new WaitForSeconds(1);
		yield return www; 
		// check for errors
		if (string.IsNullOrEmpty(www.error)) {
			// The reply must hold at least five numbers in the order "day/month/year/hour/minute".
			// A short or non-numeric reply throws here, and currentDate stays unset.
			string timeTekst = www.text;
			string[] fDate = timeTekst.Split('/');
			day = int.Parse(fDate[0]);
			month = int.Parse(fDate[1]);
			year = int.Parse(fDate[2]);
			hours = int.Parse(fDate[3]);
			minutes = int.Parse(fDate[4]);
			currentDate = new DateTime(year,month,day,hours,minutes,0);
			
		}else{
			// Nothing retries after this point. Other code can read the flag.
			cantFindConnection = true;
		}
      
	}

	/// <summary>
	/// Fixes the row in its starting layout. Each item sits 20/200 = 0.1 of normalized time from
	/// its neighbours, in the order _zh 0.1, _it 0.2, _pt 0.3, _es 0.4, _en 0.5, _en2 0.6, _de 0.7,
	/// _fr 0.8, _ru 0.9, _swe 1.0. The row is then shifted so the saved language lands on 0.5.
	/// </summary>
	void Start () {
		
		// Screen.height is an int and orthographicSize is a float, so this division is done in
		// floating point.
		aspectRatio = Screen.height / (Camera.main.orthographicSize * 2);
		Application.targetFrameRate = 40;

		DontDestroyOnLoad(GameObject.Find("PLANETA"));
		DontDestroyOnLoad(GameObject.Find("Intro knjiga bible"));

		// One step between items, in normalized time times 200.
		float offsetToPozicija = 20f;
		float startingOffset = 0;
		// The subtracted offset equals the saved item's normalized time minus 0.5. For "_fr" it is
		// 60/200 = 0.3, so _fr goes from 0.8 to 0.5 and _en goes to 0.2. An unmatched name leaves
		// the offset at 0.
		if(PlayerPrefs.HasKey("IzabraniJezik")){

			izabraniJezik = PlayerPrefs.GetString("IzabraniJezik");
			
			switch(izabraniJezik){
				case("_es"):
					startingOffset = (-offsetToPozicija * 1 )/ 200f;
					break;
				case("_it"):
					startingOffset = (-offsetToPozicija * 3) / 200f;
					break;
				case("_fr"):
					startingOffset = (offsetToPozicija* 3) / 200f;
					break;
				case("_en"):
					startingOffset = 0;
					break;
				case("_de"):
					startingOffset = (offsetToPozicija* 2) / 200f;
					break;
				case("_pt"):
					startingOffset = (-offsetToPozicija* 2) / 200f;
					break;
				case("_ru"):
					startingOffset = (offsetToPozicija* 4) / 200f;
					break;
				case("_swe"):
					startingOffset = (offsetToPozicija* 5) / 200f;
					break;
				case("_zh"):
					startingOffset = (-offsetToPozicija* 4) / 200f;
					break;
				case("_en2"):
					startingOffset = (offsetToPozicija * 1) / 200f;
					break;
			}
		}

		// A speed of 0 freezes each clip, so the chosen normalized time is a fixed pose rather
		// than a running animation.
		transform.FindChild("_es").GetComponent<Animation>()["JezikPrvi"].normalizedTime = ((100-offsetToPozicija) / 200f) - startingOffset;
		transform.FindChild("_es").GetComponent<Animation>()["JezikPrvi"].speed = 0;
		transform.FindChild("_es").GetComponent<Animation>().Play("JezikPrvi");
		
		transform.FindChild("_it").GetComponent<Animation>()["JezikPrvi"].normalizedTime = ((100-offsetToPozicija*3) / 200f) - startingOffset;
		transform.FindChild("_it").GetComponent<Animation>()["JezikPrvi"].speed = 0;
		transform.FindChild("_it").GetComponent<Animation>().Play("JezikPrvi");

		transform.FindChild("_fr").GetComponent<Animation>()["JezikPrvi"].normalizedTime = ((100+offsetToPozicija*3) / 200f) - startingOffset;
		transform.FindChild("_fr").GetComponent<Animation>()["JezikPrvi"].speed = 0;
		transform.FindChild("_fr").GetComponent<Animation>().Play("JezikPrvi");

		transform.FindChild("_en").GetComponent<Animation>()["JezikPrvi"].normalizedTime = 0.5f - startingOffset;
		transform.FindChild("_en").GetComponent<Animation>()["JezikPrvi"].speed = 0;
		transform.FindChild("_en").GetComponent<Animation>().Play("JezikPrvi");

		transform.FindChild("_de").GetComponent<Animation>()["JezikPrvi"].normalizedTime = ((100+offsetToPozicija*2) / 200f) - startingOffset;
		transform.FindChild("_de").GetComponent<Animation>()["JezikPrvi"].speed = 0;
		transform.FindChild("_de").GetComponent<Animation>().Play("JezikPrvi");

		transform.FindChild("_pt").GetComponent<Animation>()["JezikPrvi"].normalizedTime = ((100-offsetToPozicija*2) / 200f) - startingOffset;
		transform.FindChild("_pt").GetComponent<Animation>()["JezikPrvi"].speed = 0;
		transform.FindChild("_pt").GetComponent<Animation>().Play("JezikPrvi");

		transform.FindChild("_ru").GetComponent<Animation>()["JezikPrvi"].normalizedTime = ((100+offsetToPozicija*4) / 200f) - startingOffset;
		transform.FindChild("_ru").GetComponent<Animation>()["JezikPrvi"].speed = 0;
		transform.FindChild("_ru").GetComponent<Animation>().Play("JezikPrvi");

		transform.FindChild("_swe").GetComponent<Animation>()["JezikPrvi"].normalizedTime = ((100+offsetToPozicija*5) / 200f) - startingOffset;
		transform.FindChild("_swe").GetComponent<Animation>()["JezikPrvi"].speed = 0;
		transform.FindChild("_swe").GetComponent<Animation>().Play("JezikPrvi");

		transform.FindChild("_zh").GetComponent<Animation>()["JezikPrvi"].normalizedTime = ((100-offsetToPozicija*4) / 200f) - startingOffset;
		transform.FindChild("_zh").GetComponent<Animation>()["JezikPrvi"].speed = 0;
		transform.FindChild("_zh").GetComponent<Animation>().Play("JezikPrvi");

		transform.FindChild("_en2").GetComponent<Animation>()["JezikPrvi"].normalizedTime = ((100+offsetToPozicija*1) / 200f) - startingOffset;
		transform.FindChild("_en2").GetComponent<Animation>()["JezikPrvi"].speed = 0;
		transform.FindChild("_en2").GetComponent<Animation>().Play("JezikPrvi");
	}

	/// <summary>
	/// Casts a ray from the named camera through a screen point. It returns the name of the first
	/// collider within 200 units, or an empty string.
	/// </summary>
	string RaycastFunct(Vector3 v){
		Ray ray = GameObject.Find("Main Camera").GetComponent<Camera>().ScreenPointToRay(v + Vector3.forward * 10);
		RaycastHit hit;
		if(Physics.Raycast(ray,out hit,200f)){
			return hit.transform.name;
		}
		return string.Empty;
	}

	/// <summary>
	/// A value of 1 shrinks the button to 80% and stops its particles. Any other value restores the
	/// saved scale and restarts them. Particles are touched only when the button has exactly one
	/// child, which must carry a ParticleSystem.
	/// </summary>
	void AnimateButton(GameObject btn, int Onoff){
		if(Onoff == 1){
			scaleSave = btn.transform.localScale;
			btn.transform.localScale = scaleSave * 0.8f;
			if(btn.transform.childCount == 1){
				btn.transform.GetChild(0).GetComponent<ParticleSystem>().Stop();
			}
		}else{
			btn.transform.localScale = scaleSave;
			if(btn.transform.childCount == 1){
				btn.transform.GetChild(0).GetComponent<ParticleSystem>().Play();
			}
		}
	}

	/// <summary>
	/// Handles one frame of start-screen input. A press records its target. Holding over 0.7
	/// seconds on an arrow steps the row by 3 each frame. A short tap on an arrow on release moves
	/// it by one full item (20). Dragging across ScrollZone builds up force.
	/// </summary>
	void Update(){
		if(!startedStop){
			if(!loadingDontMove){
				intro.transform.Rotate(0,Time.deltaTime * 5,0);
			}

			// Any named hit is shrunk, including ScrollZone. The release code restores it.
			if(Input.GetMouseButtonDown(0)){
				holdingScrool = Time.time;
				clickedOn = RaycastFunct(Input.mousePosition);
				if(clickedOn != string.Empty){
					if(MenuScript.soundOn && clickedOn == "Dugme veliko play"){
						GameObject.Find("clickSound").GetComponent<AudioSource>().Play();
					}
					AnimateButton(GameObject.Find(clickedOn),1);
				}
				if(clickedOn == "ScrollZone"){
					ScrollZone = true;
					StartX = EndX = Input.mousePosition.x;
				}
			}
			// The ray is cast again every frame. Moving off the pressed object cancels both
			// dragging and long-press stepping.
			if(Input.GetMouseButton(0)){
				string s = RaycastFunct(Input.mousePosition);
				if(s == clickedOn) {
					// Runs every frame this object is held, wiping all PlayerPrefs each time.
					if(s == "deleteall"){
						Debug.Log("DELETED");
						PlayerPrefs.DeleteAll();
					}
					if(s == "ScrollZone" && ScrollZone){
						EndX = Input.mousePosition.x;
						// Drags to the left make force positive. For example, 50 px at 100 px per
						// unit adds 0.5.
						force += (StartX - EndX) / aspectRatio;
						StartX = EndX;
					}else{
						ScrollZone = false;
					}
					// Past 0.7 seconds, each frame the arrow is held starts a new ±3 shift on all
					// ten items.
					if(holdingScrool + 0.7f < Time.time){
						if(s == "Dugme skrolDesno"){
							LineUp = true;
							
							StartCoroutine(transform.FindChild("_zh").GetComponent<Animation>().Play("JezikPrvi",3, 200, false));
							StartCoroutine(transform.FindChild("_swe").GetComponent<Animation>().Play("JezikPrvi",3, 200, false));
							StartCoroutine(transform.FindChild("_ru").GetComponent<Animation>().Play("JezikPrvi",3, 200, false));
							StartCoroutine(transform.FindChild("_pt").GetComponent<Animation>().Play("JezikPrvi",3, 200, false));
							StartCoroutine(transform.FindChild("_de").GetComponent<Animation>().Play("JezikPrvi",3, 200, false));
							StartCoroutine(transform.FindChild("_en").GetComponent<Animation>().Play("JezikPrvi",3, 200, false));
							StartCoroutine(transform.FindChild("_es").GetComponent<Animation>().Play("JezikPrvi",3, 200, false));
							StartCoroutine(transform.FindChild("_it").GetComponent<Animation>().Play("JezikPrvi",3, 200, false));
							StartCoroutine(transform.FindChild("_fr").GetComponent<Animation>().Play("JezikPrvi",3, 200, false));
							StartCoroutine(transform.FindChild("_en2").GetComponent<Animation>().Play("JezikPrvi",3, 200, false));
						}
						if(s == "Dugme skrolLevo"){
							LineUp = true;
							
							StartCoroutine(transform.FindChild("_zh").GetComponent<Animation>().Play("JezikPrvi",-3, 200, false));
							StartCoroutine(transform.FindChild("_swe").GetComponent<Animation>().Play("JezikPrvi",-3, 200, false));
							StartCoroutine(transform.FindChild("_ru").GetComponent<Animation>().Play("JezikPrvi",-3, 200, false));
							StartCoroutine(transform.FindChild("_pt").GetComponent<Animation>().Play("JezikPrvi",-3, 200, false));
							StartCoroutine(transform.FindChild("_de").GetComponent<Animation>().Play("JezikPrvi",-3, 200, false));
							StartCoroutine(transform.FindChild("_en").GetComponent<Animation>().Play("JezikPrvi",-3, 200, false));
							StartCoroutine(transform.FindChild("_es").GetComponent<Animation>().Play("JezikPrvi",-3, 200, false));
							StartCoroutine(transform.FindChild("_it").GetComponent<Animation>().Play("JezikPrvi",-3, 200, false));
							StartCoroutine(transform.FindChild("_fr").GetComponent<Animation>().Play("JezikPrvi",-3, 200, false));
							StartCoroutine(transform.FindChild("_en2").GetComponent<Animation>().Play("JezikPrvi",-3, 200, false));
						}
					}
					
				}

			}
			
			// On release, drag state is cleared and the pressed button is restored before the
			// result is chosen.
			if(Input.GetMouseButtonUp(0)){
				StartX = EndX = 0;
				ScrollZone = false;

				if(clickedOn != string.Empty){
					AnimateButton(GameObject.Find(clickedOn),2);
				}

				// A long press ends by snapping to the item closest to 0.5. A short one is treated
				// as a tap.
				if(holdingScrool + 0.7f < Time.time){
					if(LineUp){
						string canjedno = string.Empty;
						float minDst = 10;
						// minDst starts at 10, above any possible distance, so the first child
						// always wins before the closer ones replace it.
						foreach(Animation a in GameObject.Find("Jezici").GetComponentsInChildren<Animation>()){
							if(Mathf.Abs(a["JezikPrvi"].normalizedTime - 0.5f) < minDst){
								canjedno = a.name;
								minDst = Mathf.Abs(a["JezikPrvi"].normalizedTime - 0.5f);
							}
						}
						izabraniJezik = canjedno;
						
						// Converts the distance to 0.5 into shift units. For a nearest time of
						// 0.537, (int)(100 - 107.4) gives -7. The cast truncates toward zero, so
						// up to one unit of error can remain.
						int offset = (int)(100 - GameObject.Find(canjedno).GetComponent<Animation>()["JezikPrvi"].normalizedTime*200f);
						
						StartCoroutine(transform.FindChild("_zh").GetComponent<Animation>().Play("JezikPrvi",offset, 200, false));
						StartCoroutine(transform.FindChild("_swe").GetComponent<Animation>().Play("JezikPrvi",offset, 200, false));
						StartCoroutine(transform.FindChild("_ru").GetComponent<Animation>().Play("JezikPrvi",offset, 200, false));
						StartCoroutine(transform.FindChild("_pt").GetComponent<Animation>().Play("JezikPrvi",offset, 200, false));
						StartCoroutine(transform.FindChild("_de").GetComponent<Animation>().Play("JezikPrvi",offset, 200, false));
						StartCoroutine(transform.FindChild("_en").GetComponent<Animation>().Play("JezikPrvi",offset, 200, false));
						StartCoroutine(transform.FindChild("_es").GetComponent<Animation>().Play("JezikPrvi",offset, 200, false));
						StartCoroutine(transform.FindChild("_it").GetComponent<Animation>().Play("JezikPrvi",offset, 200, false));
						StartCoroutine(transform.FindChild("_fr").GetComponent<Animation>().Play("JezikPrvi",offset, 200, false));
						StartCoroutine(transform.FindChild("_en2").GetComponent<Animation>().Play("JezikPrvi",offset, 200, false));
						

						if(MenuScript.soundOn){
							GameObject.Find("chooseFlag").GetComponent<AudioSource>().Play();
						}
						LineUp = false;
					}
				}else{
					// A tap clears the hold timer and any long-press state.
					holdingScrool = 0;
					LineUp = false;
					string x = RaycastFunct(Input.mousePosition);
					if(x == clickedOn){
						if(x == "Dugme skrolDesno"){
							if(MenuScript.soundOn){
								GameObject.Find("chooseFlag").GetComponent<AudioSource>().Play();
							}
							// A shift of 20 equals one item spacing of 0.1 in normalized time, so
							// the next item moves to the centre.
							StartCoroutine(transform.FindChild("_zh").GetComponent<Animation>().Play("JezikPrvi",20, 200, false));
							StartCoroutine(transform.FindChild("_swe").GetComponent<Animation>().Play("JezikPrvi",20, 200, false));
							StartCoroutine(transform.FindChild("_ru").GetComponent<Animation>().Play("JezikPrvi",20, 200, false));
							StartCoroutine(transform.FindChild("_pt").GetComponent<Animation>().Play("JezikPrvi",20, 200, false));
							StartCoroutine(transform.FindChild("_de").GetComponent<Animation>().Play("JezikPrvi",20, 200, false));
							StartCoroutine(transform.FindChild("_en").GetComponent<Animation>().Play("JezikPrvi",20, 200, false));
							StartCoroutine(transform.FindChild("_es").GetComponent<Animation>().Play("JezikPrvi",20, 200, false));
							StartCoroutine(transform.FindChild("_it").GetComponent<Animation>().Play("JezikPrvi",20, 200, false));
							StartCoroutine(transform.FindChild("_fr").GetComponent<Animation>().Play("JezikPrvi",20, 200, false));
							StartCoroutine(transform.FindChild("_en2").GetComponent<Animation>().Play("JezikPrvi",20, 200, false));
						}
						if(x == "Dugme skrolLevo"){
							if(MenuScript.soundOn){
								GameObject.Find("chooseFlag").GetComponent<AudioSource>().Play();
							}
							StartCoroutine(transform.FindChild("_zh").GetComponent<Animation>().Play("JezikPrvi",-20, 200, false));
							StartCoroutine(transform.FindChild("_swe").GetComponent<Animation>().Play("JezikPrvi",-20, 200, false));
							StartCoroutine(transform.FindChild("_ru").GetComponent<Animation>().Play("JezikPrvi",-20, 200, false));
							StartCoroutine(transform.FindChild("_pt").GetComponent<Animation>().Play("JezikPrvi",-20, 200, false));
							StartCoroutine(transform.FindChild("_de").GetComponent<Animation>().Play("JezikPrvi",-20, 200, false));
							StartCoroutine(transform.FindChild("_en").GetComponent<Animation>().Play("JezikPrvi",-20, 200, false));
							StartCoroutine(transform.FindChild("_es").GetComponent<Animation>().Play("JezikPrvi",-20, 200, false));
							StartCoroutine(transform.FindChild("_it").GetComponent<Animation>().Play("JezikPrvi",-20, 200, false));
							StartCoroutine(transform.FindChild("_fr").GetComponent<Animation>().Play("JezikPrvi",-20, 200, false));
							StartCoroutine(transform.FindChild("_en2").GetComponent<Animation>().Play("JezikPrvi",-20, 200, false));
						}
						// Stops all input, plays menu music, and saves the name of the item that
						// is within 0.48 to 0.51 of normalized time. If none is, an empty string
						// is saved.
						if(x == "Dugme veliko play"){
							startedStop = true;
							izabraniJezik = string.Empty;
							if(MenuScript.musicOn){
								GameObject.Find("menuMusic").GetComponent<AudioSource>().Play();
							}
							foreach(Animation a in GameObject.Find("Jezici").GetComponentsInChildren<Animation>()){
								if(a["JezikPrvi"].normalizedTime >= 0.48f && a["JezikPrvi"].normalizedTime <= 0.51f){
									izabraniJezik = a.name;
									break;
								}
							}
							// The saved name is what Start reads on the next launch to centre the
							// row.
							PlayerPrefs.SetString("IzabraniJezik",izabraniJezik);
							PlayerPrefs.Save();
							StartCoroutine("ReversePlanetAndPlay");
						}
					}
				}
			}

			// Momentum keeps shifting the row by -force each frame while its size is above 0.4.
			if(Mathf.Abs(force) > 0.4f){
				scrollPosition = true;
				if(MenuScript.soundOn && !GameObject.Find("chooseFlag").GetComponent<AudioSource>().isPlaying){
					GameObject.Find("chooseFlag").GetComponent<AudioSource>().Play();
				}
				
				StartCoroutine(transform.FindChild("_zh").GetComponent<Animation>().Play("JezikPrvi",-force, 200, false));
				StartCoroutine(transform.FindChild("_swe").GetComponent<Animation>().Play("JezikPrvi",-force, 200, false));
				StartCoroutine(transform.FindChild("_ru").GetComponent<Animation>().Play("JezikPrvi",-force, 200, false));
				StartCoroutine(transform.FindChild("_pt").GetComponent<Animation>().Play("JezikPrvi",-force, 200, false));
				StartCoroutine(transform.FindChild("_de").GetComponent<Animation>().Play("JezikPrvi",-force, 200, false));
				StartCoroutine(transform.FindChild("_en").GetComponent<Animation>().Play("JezikPrvi",-force, 200, false));
				StartCoroutine(transform.FindChild("_es").GetComponent<Animation>().Play("JezikPrvi",-force, 200, false));
				StartCoroutine(transform.FindChild("_it").GetComponent<Animation>().Play("JezikPrvi",-force, 200, false));
				StartCoroutine(transform.FindChild("_fr").GetComponent<Animation>().Play("JezikPrvi",-force, 200, false));
				StartCoroutine(transform.FindChild("_en2").GetComponent<Animation>().Play("JezikPrvi",-force, 200, false));
				// With damping of 0.92 per frame, a force of 2 falls below 0.4 after 20 frames,
				// because 2 × 0.92^20 ≈ 0.38.
				force *= 0.92f;
			}else if(!ScrollZone && scrollPosition){
				string canjedno = string.Empty;
				float minDst = 10;
				foreach(Animation a in GameObject.Find("Jezici").GetComponentsInChildren<Animation>()){
					if(Mathf.Abs(a["JezikPrvi"].normalizedTime - 0.5f) < minDst){
						canjedno = a.name;
						minDst = Mathf.Abs(a["JezikPrvi"].normalizedTime - 0.5f);
					}
				}
				izabraniJezik = canjedno;
				
				// This is the same snap calculation as the long-press release: the shift that
				// brings the nearest item to 0.5.
				int offset = (int)(100 - GameObject.Find(canjedno).GetComponent<Animation>()["JezikPrvi"].normalizedTime*200f);
				
				StartCoroutine(transform.FindChild("_zh").GetComponent<Animation>().Play("JezikPrvi",offset, 200, false));
				StartCoroutine(transform.FindChild("_swe").GetComponent<Animation>().Play("JezikPrvi",offset, 200, false));
				StartCoroutine(transform.FindChild("_ru").GetComponent<Animation>().Play("JezikPrvi",offset, 200, false));
				StartCoroutine(transform.FindChild("_pt").GetComponent<Animation>().Play("JezikPrvi",offset, 200, false));
				StartCoroutine(transform.FindChild("_de").GetComponent<Animation>().Play("JezikPrvi",offset, 200, false));
				StartCoroutine(transform.FindChild("_en").GetComponent<Animation>().Play("JezikPrvi",offset, 200, false));
				StartCoroutine(transform.FindChild("_es").GetComponent<Animation>().Play("JezikPrvi",offset, 200, false));
				StartCoroutine(transform.FindChild("_it").GetComponent<Animation>().Play("JezikPrvi",offset, 200, false));
				StartCoroutine(transform.FindChild("_fr").GetComponent<Animation>().Play("JezikPrvi",offset, 200, false));
				StartCoroutine(transform.FindChild("_en2").GetComponent<Animation>().Play("JezikPrvi",offset, 200, false));
				
				scrollPosition = false;
				if(MenuScript.soundOn){
					GameObject.Find("chooseFlag").GetComponent<AudioSource>().Play();
				}
				// Clears the leftover force below the threshold so the next drag starts from zero.
				force = 0;
			}
		}
	}

	/// <summary>
	/// Turns the intro back to its rest angle, then plays the intro-to-menu animations and particle
	/// bursts at fixed delays.
	/// </summary>
	IEnumerator ReversePlanetAndPlay(){
		Vector3 rotKa = new Vector3(0,0,0);
		if(MenuScript.soundOn){
			GameObject.Find("startGame").GetComponent<AudioSource>().Play();
		}

		loadingDontMove = true;
		// eulerAngles.y is reported in the range 0 to 360, so the loop runs until y is at most
		// 0.5. Each frame, RotateTowards moves the angle vector toward zero by at most 10 in size.
		while(intro.transform.eulerAngles.y > 0.5f || intro.transform.eulerAngles.y < -0.5f){
			intro.transform.eulerAngles = Vector3.RotateTowards(intro.transform.eulerAngles,rotKa,4,10);
			yield return new WaitForEndOfFrame();
		}

		// Starts the intro, camera, logo and character animations in the same frame.
		GameObject.Find("Intro oblak bible").GetComponent<Animation>().Play();
		GameObject.Find("Intro knjiga bible").GetComponent<Animation>().Play();
		GameObject.Find("Intro").GetComponent<Animation>().Play("Intro bible");

		Camera.main.GetComponent<Animation>().Play("IntroToMenu");
		GameObject.Find("Meni logo").GetComponent<Animation>().Play();
		GameObject.Find("Karakter telo").GetComponent<Animation>().Play("Karakter srecan kratko");
		GameObject.Find("Bljesak").GetComponent<ParticleSystem>().Play();
		// The bursts follow at 3.2 seconds and at 4.7 seconds after that point. The first particle
		// system is then stopped.
		yield return new WaitForSeconds(3.2f);
		GameObject.Find("Bljesak3").GetComponent<ParticleSystem>().Emit(12);
		yield return new WaitForSeconds(1.5f);
		GameObject.Find("Bljesak2").GetComponent<ParticleSystem>().Emit(8);
		GameObject.Find("Bljesak").GetComponent<ParticleSystem>().Stop();
	}
}
