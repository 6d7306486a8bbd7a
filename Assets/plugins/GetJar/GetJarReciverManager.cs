/*
 * Takes a fixed name so messages sent by name reach it, parses each one as an integer and passes
 * it on to AnimInApp.
 */
using UnityEngine;

public class GetJarReciverManager : MonoBehaviour {
	
	void Awake () {
		name = "GetJarReciverManager";
	}
	
	public void ReciveJar(string messageJar) {
		Debug.Log ("********************************** OriginalJar - " + messageJar + "********************************** ");
		// int.Parse throws on text that is not a whole number, and then nothing is sent.
		GameObject.Find ("Main Camera").SendMessage ("AnimInApp", int.Parse (messageJar));

	}
}
