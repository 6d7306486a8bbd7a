/*
 * Connects the game to Facebook through the Facebook.Unity SDK and survives scene loads, so its
 * callbacks can finish in whichever scene is open. UserLogin works as a toggle: it logs in with
 * read permissions, or it starts a coroutine that logs out and waits for the state to change.
 * LoginCallback plays the no-connection or loading animations and, on success, hides the login
 * buttons and fetches the first name into PlayerInfo and PlayerPrefs. A share asked for while
 * logged out only sets a flag and starts a login, and LoginCallback replays it afterwards.
 * Completed shares add 2 tokens, store them and call Manager.CancelPost.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Facebook.Unity;

public class FacebookManager : MonoBehaviour {

	public string shareTo;

	bool isAlreadyCallGetPermisson;
	bool isInit;
	bool callLogin;
	public List<GameObject> logInBtns;
	public List<GameObject> logOutBtns;
	bool stopLogInPopUp = true;
	/// <summary>
	/// Set when FeedShare had to start a login first; a successful LoginCallback sees it and calls
	/// FeedShare again, which clears it once it actually shares.
	/// </summary>
	bool askFrined;
	/// <summary>
	/// Pending-share flag for ShareScore, handled by LoginCallback the same way as askFrined.
	/// </summary>
	bool shareScore;
	public Sprite profilePicture;
	public string userName;

	void Awake()
	{
		// Keeping the object alive across scenes is why the callbacks check loadedLevelName before
		// touching objects that exist only in the Menu scene.
		DontDestroyOnLoad(gameObject);
		// Initialisation is asynchronous, so the logged-in check waits for OnInitComplete rather
		// than running here.
		FB.Init(OnInitComplete, null);
	}

	void Start () {
	}


	 void OnInitComplete(){
		SetLoginButtonText();
		
	}
	
	/// <summary>
	/// Sets no text: when logged in it requests the name and deactivates the two login objects;
	/// when logged out it does nothing. GameObject.Find only sees active objects, so the null
	/// checks also cover a second call after they were hidden.
	/// </summary>
	public void SetLoginButtonText() {
		if (FB.IsLoggedIn) {
			GetName();
			if(GameObject.Find("Dugme face") != null){
				GameObject.Find ("Dugme face").SetActive(false);
			}
			if(GameObject.Find("login") != null){
				GameObject.Find ("login").SetActive(false);
			}
		}
	}

	public void UserLogin() {
		// Plays the loading animation forward from its start; every exit path later plays it
		// backwards (speed -1 from normalizedTime 1) to hide it again.
		GameObject.Find ("Loading").GetComponent<Animation> () ["Loading start 1"].speed = 1;
		GameObject.Find ("Loading").GetComponent<Animation> () ["Loading start 1"].normalizedTime = 0;
		GameObject.Find ("Loading").GetComponent<Animation> ().Play ("Loading start 1");
		if (!FB.IsLoggedIn) {
				// Only public_profile is requested, which is enough for the first_name field that
				// GetName reads.
				var permissions = new List<string>() { "public_profile"};
				FB.LogInWithReadPermissions(permissions, LoginCallback);
		} else {
			StartCoroutine(UserLogOut());
		}
	}

	/// <summary>
	/// Clears the cached profile data first, then yields one frame at a time until the SDK reports
	/// logged out, and only then reverses the loading animation.
	/// </summary>
	IEnumerator UserLogOut() {
			FB.LogOut();
			profilePicture = null;
			userName = string.Empty;

			while (FB.IsLoggedIn) {
			yield return null;
			}
			SetLoginButtonText();
		GameObject.Find ("Loading").GetComponent<Animation> () ["Loading start 1"].speed = -1;
		GameObject.Find ("Loading").GetComponent<Animation> () ["Loading start 1"].normalizedTime = 1;
		GameObject.Find ("Loading").GetComponent<Animation> ().Play ("Loading start 1");
	}

	private void GetName() {
		// The reply arrives later in SetUserNameCallback, not as a return value.
		FB.API("/me?fields=first_name", HttpMethod.GET, SetUserNameCallback);
	}

	public void FeedShare() {
		if (!FB.IsLoggedIn) {
			askFrined = true;
			UserLogin();
		} else {
			askFrined = false;
			Debug.Log ("FeedShare");
			System.Uri uri = new System.Uri("https://www.facebook.com/BibleQuizGame3D/");
			// The share text uses pitanjce[1] and the four entries 2 to 5, so the array needs at
			// least six elements.
			string[] pitanjce = GameObject.Find ("Main Camera").GetComponent<Manager>().pitanje;
			// Rotates the four answers by random (0 to 3), and each of entries 2 to 5 is used
			// once; for random = 1, A is entry 4, B entry 5, C entry 2 and D entry 3.
			int random = UnityEngine.Random.Range(0, 4);
			string tekst = pitanjce[1] + "A. " + pitanjce[2 + (random + 1) % 4] + "   B. " + pitanjce[2 + (random + 2) % 4] +
							"  C. " + pitanjce[2 + (random + 3) % 4] + "  D. " + pitanjce[2 + random ];
			FB.ShareLink(uri, "Bible Quiz 3D", tekst, new System.Uri("http://calvaren.net/content/3DGeoQuiz/BibleIcon114.png"), FeedCallBack);
		}
	
	}

	public void ShareScore() {
		if (!FB.IsLoggedIn) {
			shareScore = true;
			UserLogin();
		} else {
			shareScore = false;
			Debug.Log ("ShareScore");
			System.Uri uri = new System.Uri("https://www.facebook.com/BibleQuizGame3D/");
			FB.ShareLink(uri, "Bible Quiz 3D", "Spread the word of God with ✞ Bible Quiz 3D - Religious Game ✞! Download it now and answer the questions from Holy Bible to help as many followers embrace the love of God and become true believers", new System.Uri("http://calvaren.net/content/3DGeoQuiz/BibleIcon114.png"), ShareScoreCallBack);
		}
		
	}



	private void SetUserNameCallback(IResult result) {
		// On an error or a missing field it returns early, leaving the previous userName and
		// stored name unchanged.
		if (result.Error != null || !result.ResultDictionary.ContainsKey("first_name")) return;
		userName = result.ResultDictionary["first_name"].ToString();
		PlayerInfo.name = userName;
		// Stores the name under "name" so it is still there on the next launch.
		PlayerPrefs.SetString("name", PlayerInfo.name);
		if (Application.loadedLevelName == "Menu") {
			GameObject.Find("PlayerName").GetComponent<TextMesh>().text = PlayerInfo.name;
		}
	}

	public void FeedCallBack(IShareResult result) {
		// Only a share that was neither cancelled nor failed adds 2 tokens, but the save and
		// CancelPost run for every outcome.
		if (!result.Cancelled && result.Error == null) PlayerInfo.tokens += 2;
		PlayerPrefs.SetInt("tokens", PlayerInfo.tokens);
		PlayerPrefs.Save();
		
		GameObject.Find ("Main Camera").GetComponent<Manager>().CancelPost();
	}

	public void ShareScoreCallBack(IShareResult result) {
		
		if(GameObject.Find("Dugme face") != null){
			// Hides the first two child renderers of "Dugme face" whatever the share result was.
			GameObject.Find ("Dugme face").transform.GetChild (0).GetComponent<Renderer> ().enabled = false;
			GameObject.Find ("Dugme face").transform.GetChild (1).GetComponent<Renderer> ().enabled = false;
		}
		if (!result.Cancelled && result.Error == null) PlayerInfo.tokens += 2;
		PlayerPrefs.SetInt("tokens", PlayerInfo.tokens);
		PlayerPrefs.Save();
		
		GameObject.Find ("Main Camera").GetComponent<Manager>().CancelPost();
	}

	public void LoginCallback(IResult result) {
		Debug.Log ("result " + (result.Cancelled ? "cancelled" : "completed"));
		// Three outcomes: an SDK error and a call that ends without a session (such as a cancelled
		// dialog) get the same no-connection and loading animations, while only the last branch
		// treats the login as successful.
		if (result.Error != null) {
			GameObject.Find ("nointernet").GetComponent<Animation> () ["NoConnection"].speed = 1;
			GameObject.Find ("nointernet").GetComponent<Animation> () ["NoConnection"].normalizedTime = 0;
			GameObject.Find ("nointernet").GetComponent<Animation> ().Play ("NoConnection");
			GameObject.Find ("Loading").GetComponent<Animation> () ["Loading start 1"].speed = -1;
			GameObject.Find ("Loading").GetComponent<Animation> () ["Loading start 1"].normalizedTime = 1;
			GameObject.Find ("Loading").GetComponent<Animation> ().Play ("Loading start 1");
			if (Application.loadedLevelName == "Menu") GameObject.Find("Main Camera").GetComponent<MenuScript>().aprvoeNoNet = true;
			Debug.Log("Login error: " + result.Error.ToString());
		}  else if (!FB.IsLoggedIn) {
			if (Application.loadedLevelName == "Menu") GameObject.Find("Main Camera").GetComponent<MenuScript>().aprvoeNoNet = true;
			GameObject.Find ("nointernet").GetComponent<Animation> () ["NoConnection"].speed = 1;
			GameObject.Find ("nointernet").GetComponent<Animation> () ["NoConnection"].normalizedTime = 0;
			GameObject.Find ("nointernet").GetComponent<Animation> ().Play ("NoConnection");
			GameObject.Find ("Loading").GetComponent<Animation> () ["Loading start 1"].speed = -1;
			GameObject.Find ("Loading").GetComponent<Animation> () ["Loading start 1"].normalizedTime = 1;
			GameObject.Find ("Loading").GetComponent<Animation> ().Play ("Loading start 1");
			Debug.Log("Login canceled by user");
		} else {
			SetLoginButtonText();
			GetName();
			GameObject.Find ("Loading").GetComponent<Animation> () ["Loading start 1"].speed = -1;
			GameObject.Find ("Loading").GetComponent<Animation> () ["Loading start 1"].normalizedTime = 1;
			GameObject.Find ("Loading").GetComponent<Animation> ().Play ("Loading start 1");
			if(GameObject.Find("facenotif") != null){
				GameObject.Find ("facenotif").GetComponent<Animator>().SetBool("IsOpen", false);
			}

			// Both flags can be set; the pending shares then run in this order, and each clears
			// its own flag because FB.IsLoggedIn is now true.
			if (askFrined) {
				FeedShare();
			}
			if (shareScore) {
				ShareScore();
			}


			// LogedIn exists only on the Menu camera's MenuScript, hence the scene check.
			if (Application.loadedLevelName == "Menu") {
				GameObject.Find ("Main Camera").GetComponent<MenuScript>().LogedIn();
			}

		}
	}

}
