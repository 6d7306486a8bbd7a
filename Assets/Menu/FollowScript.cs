/*
 * Turns its object each frame toward the player (first child of "Nosi animaciju Putanje") or
 * toward a zoom transform from RecivMsg; a transform at the origin cancels zooming.
 */
using UnityEngine;

public class FollowScript : MonoBehaviour {
	public GameObject plejer;
	public bool zooming;
	public Transform zoom;
	
	void Start () {
		plejer = GameObject.Find ("Nosi animaciju Putanje").transform.GetChild(0).gameObject;
	}
	void Update () {
		if (!zooming) {
			transform.LookAt (plejer.transform);
		} else {
			transform.LookAt (zoom);
		}
	}
	public void RecivMsg (Transform zoomTo) {
		if (zoomTo.position != Vector3.zero) {
			zooming = true;
			zoom = zoomTo;
		} else {
			zooming = false;
		}
	}  	
}
