using UnityEngine;
using System.Collections.Generic;

// On each car (auto1, player2, player3, player4): the vehicle it is now, and the race's triggers
// along its path handed on to the Manager on the Main Camera.
public class AuticScript : MonoBehaviour {

	public static string whatmusic = "quizMusic";
	private static string playingMusic = "quizMusic";
	private static List<AuticScript> cars = new List<AuticScript> ();
	public GameObject cikica;
	public GameObject brodic;
	private string state = "Kola";
	private bool finished;

	void Awake () {
		// Drops entries whose objects were destroyed with an earlier scene, so setWhat only
		// touches live cars.
		cars.RemoveAll (car => car == null);
		cars.Add (this);
	}

	public string GetCurrentState () {
		return state;
	}

	// The race's music back to the start.
	public void whatSet () {
		whatmusic = "quizMusic";
	}

	// Every car back to the start: a car again, not yet over the line.
	public void setWhat () {
		foreach (AuticScript car in cars) {
			car.state = "Kola";
			car.finished = false;
		}
	}

	void Update () {
		// playingMusic is static, so the first car to see a change switches the track and the
		// others then match. The old track stops even with music off.
		if (whatmusic != playingMusic) {
			GameObject.Find (playingMusic).GetComponent<AudioSource> ().Stop ();
			playingMusic = whatmusic;
			if (MenuScript.musicOn) {
				GameObject.Find (whatmusic).GetComponent<AudioSource> ().Play ();
			}
		}
	}

	void OnTriggerEnter (Collider other) {
		GameObject manager = GameObject.Find ("Main Camera");
		// The player number is the last character of the object's name, e.g. "auto1" gives 1. A
		// non-digit ending makes int.Parse throw.
		int player = int.Parse (name.Substring (name.Length - 1));
		string what = other.name;
		if (what.StartsWith ("Precica") || what == "EndPrecica") {
			manager.GetComponent<Manager> ().Precica (what, player);
		} else if (what.StartsWith ("Kazino")) {
			// Only player 1's car triggers the casino.
			if (player == 1) manager.SendMessage ("CasinoTriggered");
		} else if (what.StartsWith ("Kompas")) {
			manager.SendMessage (player == 1 ? "KompasPickUp" : "KompasDisapear", other.transform);
		} else if (what.StartsWith ("Zeton")) {
			manager.SendMessage (player == 1 ? "ZetonPickUp" : "ZetonDisapear", other.transform);
		} else if (what == "Kraj") {
			// Sends TheEnd at most once per car until setWhat clears finished.
			if (!finished) {
				finished = true;
				manager.SendMessage ("TheEnd", name);
			}
		} else if (what == "Kola" || what == "Brodic" || what == "Avionce" || what == "Voz") {
			state = what;
			transform.GetChild (0).GetChild (0).GetComponent<KolcaScript> ().ChangeMesh ();
		}
	}
}
