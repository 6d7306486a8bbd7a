/*
 * Shows the vehicle matching the parent AuticScript's state string and plays its move clip. Start
 * must run first, because it caches that parent from two levels up.
 */
using UnityEngine;

public class KolcaScript : MonoBehaviour {

	private AuticScript autoParent;

	// Use this for initialization
	void Start () {
		autoParent = transform.parent.parent.GetComponent<AuticScript> ();
		// On layer 7 this clip keeps running when a move clip starts, since Play stops only clips
		// in the same layer.
		transform.GetComponent<Animation> () ["Promena Vozila"].layer = 7;
	}

	public void setCar(){
		autoParent.cikica.SetActive (true);
		autoParent.brodic.SetActive (false);
	}

	public void ChangeMesh (){

		if (autoParent.GetCurrentState () == "Avionce") {
			transform.GetComponent<Animation> ().Play ("Avionce Move");


		}
		if (autoParent.GetCurrentState () == "Kola")
		{
			autoParent.cikica.SetActive (true);
			autoParent.brodic.SetActive (false);
			// Starts the car clip after a random 0 to 0.3 second delay.
			Invoke("PlayKolaMove",Random.Range(0f,0.3f));
		}
		if (autoParent.GetCurrentState () == "Brodic") {
			autoParent.cikica.SetActive (false);
			autoParent.brodic.SetActive (true);
			transform.GetComponent<Animation> ().Play ("Brodic Move");
		}
		if (autoParent.GetCurrentState () == "Voz") {
			transform.GetComponent<Animation> ().Play ("Voz Move");


		}	



	}
	void PlayKolaMove()
	{
		transform.GetComponent<Animation> ().Play ("Kola Move");
	}

}
