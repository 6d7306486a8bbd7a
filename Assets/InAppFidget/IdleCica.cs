/*
 * Moves its parent between fixed positions based on the direction of the "Inapp Dolazi" animation:
 * a positive speed places it in view, with a different depth in Menu, and any other speed places
 * it at the side position that Zatvaranje uses.
 */
using UnityEngine;

public class IdleCica : MonoBehaviour {
	void Start () {
	
	}
	
	public void Otvaranje() {
		if(GetComponent<Animation>()["Inapp Dolazi"].speed > 0){
			if(Application.loadedLevelName == "Menu"){
				this.transform.parent.position = new Vector3(76.96434f,198.6888f,-13.82921f);
			}else{
				this.transform.parent.position = new Vector3(76.96434f,198.6888f,-38.63802f);
			}
		}else{
			this.transform.parent.position = new Vector3(180.21687f,197.349f,-13.82921f);
		}
	}
	
	public void Zatvaranje() {
		this.transform.parent.position = new Vector3(180.21687f,197.349f,-13.82921f);
	}
	
	void PlayAnim() {
		// Objects whose name contains "nergi" never switch to the idle clip.
		if (!name.Contains ("nergi")) {
			if(GetComponent<Animation>()["Inapp Dolazi"].speed > 0){
				GetComponent<Animation>().Play("Inapp Idle");
			}
		}
	}
}
