/*
 * Plays the character body's animation clips for the idle, achievements and options menu screens.
 * When MenuScript.soundOn is true, it also plays matching sounds, and the options sound repeats in
 * a coroutine until stopHm stops it.
 */
using UnityEngine;
using System.Collections;

public class KarakterAnimacije : MonoBehaviour {
	public void PlayIdle(){
	
		GameObject.Find ("Karakter telo").GetComponent<Animation> ().Play ("Karakter idle 1");
	
	}

	public void PlayAchivementsIdle(){
		GameObject.Find ("Karakter telo").GetComponent<Animation> ().Play ("Karakter achievements idle");
		if (MenuScript.soundOn == true) 
			GameObject.Find ("KarakterRazmislja").GetComponent<AudioSource> ().Play ();



	}

	public void PlayOptionsIdle(){
		GameObject.Find ("Karakter telo").GetComponent<Animation> ().Play ("Karakter options facebook");
		if(MenuScript.soundOn == true) StartCoroutine ("FaceWithDeley");
	}

	public void stopHm(){
		StopCoroutine ("FaceWithDeley");
	
	}

	IEnumerator FaceWithDeley(){

		// Runs until stopped, replaying the sound every 3 seconds.
		while (true) {
			GameObject.Find ("KarakterPlayDugme").GetComponent<AudioSource> ().Play ();
			yield return new WaitForSeconds (3);
		}
	}
}
