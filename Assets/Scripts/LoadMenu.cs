/*
 * Handles scene changes between the Menu and Play scenes. A transition clip's speed is set to 0,
 * the scene loads, and a coroutine checks Application.loadedLevelName every frame, setting the
 * speed back to 1 once the target scene is active. LoadMenuFunction2 instead animates the big play
 * button.
 */
using UnityEngine;
using System.Collections;


public class LoadMenu : MonoBehaviour {



	// Use this for initialization
	void Start () {
	
	}


	public void LoadMenuFunction()
	{
		Application.LoadLevel ("Menu");
		transform.FindChild("Camera").GetComponent<Camera>().clearFlags = CameraClearFlags.Depth;
	}

	public void LoadPlayFunction()
	{
		GetComponent<Animation>()["ZoomPlanet"].speed = 0;
		StartCoroutine ("waitForPlay");
	}

	public void LoadMenuFunction2()
	{
		Debug.Log("dsaaaaaaaaa");
		Camera.main.SendMessage("timeToPlayBanner");
		GameObject.Find ("Dugme veliko play").GetComponent<Animation> ().Play ();
		if(MenuScript.soundOn == true) GameObject.Find ("PlayDugme").GetComponent<AudioSource> ().Play ();
		GameObject.Find ("Dugme veliko play").transform.GetChild(0).GetComponent<ParticleSystem> ().Play ();
		// The firstFace key means the notification opens only the first time, as long as
		// PlayerPrefs keeps the key.
		if (!PlayerPrefs.HasKey ("firstFace")) {
			PlayerPrefs.SetInt ("firstFace",1);

			GameObject.Find ("facenotif").GetComponent<Animator> ().SetBool ("IsOpen",true);
			if(MenuScript.soundOn == true) GameObject.Find ("PlayDugme").GetComponent<AudioSource> ().Play ();
		
		}
	}

	public void LoadPauseToLoad(){
		// Inside the Menu scene, Intro keeps its speed, and waitForMenu only resets the speeds.
		if (Application.loadedLevelName != "Menu")
			GetComponent<Animation> () ["Intro"].speed = 0;		
		StartCoroutine ("waitForMenu");
	}

	IEnumerator waitForPlay()
	{
		transform.FindChild("Camera").GetComponent<Camera>().clearFlags = CameraClearFlags.Skybox;
		Application.LoadLevelAsync ("Play");
		// LoadLevelAsync returns before the scene is active, so ZoomPlanet stays frozen until this
		// loop ends.
		while (Application.loadedLevelName != "Play") {
			yield return null;
		}
		GetComponent<Animation>()["ZoomPlanet"].speed = 1;
	}

	IEnumerator waitForMenu()
	{


		while (Application.loadedLevelName != "Menu") {
			yield return null;
		}
	
		// Resumes the clips paused by LoadMenuFunction3.
		GetComponent<Animation>()["Intro"].speed = 1;
		GetComponent<Animation>()["Vraca se u meni"].speed = 1;
		yield return null;
	}

	public void LoadMenuFunction3()
	{
		Camera.main.enabled = false;
		GetComponent<Animation>()["Intro"].speed = 0;
		GetComponent<Animation>()["Vraca se u meni"].speed = 0;
		StartCoroutine ("waitForMenu");
		Application.LoadLevel ("Menu");
		transform.FindChild("Camera").GetComponent<Camera>().clearFlags = CameraClearFlags.Depth;
	}

	// Update is called once per frame
	void Update () {
	
	}
}
