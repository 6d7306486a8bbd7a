/*
 * Drives a camera rig. After the intro animation ends, it hands over to the rig's child camera and
 * starts Manager.WaitForPlayers. While followPlayer is set, LateUpdate eases the rig toward the
 * rotation of `follow`, which is aimed through RecivMsg; a transform at the origin means "look at
 * the player". Otherwise, mouse drags in Update become rotation forces that fade each frame, with
 * the pitch limited.
 */
using UnityEngine;
using System.Collections;

public class CameraScript : MonoBehaviour {

	public GameObject follow;
	public GameObject plejer;
	bool followPlayer = true;
	bool sceneIsReady = true;
	/// <summary>
	/// Holds the time of the last mouse release; 0 means no release is pending.
	/// </summary>
	float timer;
	bool zoomToPlace;
	public GameObject zoomToWhere;
	public GameObject atmosfera;
	float forceX;
	bool dualPinch;
	float forceY;
	float StartX;
	float StartY;
	float EndX;
	float EndY;
	float aspectRatio;
	Vector3 defView;
	bool deselectOnClick;
	bool followerYesNo;

	void Start () {
		sceneIsReady = true;
		defView = new Vector3 (0f, 0f, 9.62f);
		// Drag deltas are divided by this; at 1920x1080 (about 1.78), a drag of 178 pixels gives a
		// force of about 100.
		aspectRatio = (float)Screen.width / Screen.height;
		StartCoroutine ("WaitForPlayers2");
	}

	IEnumerator WaitForPlayers2 () {
		sceneIsReady = true;
		// Polls the intro animation once per frame and switches cameras only after it stops
		// playing.
		while (GameObject.Find("Intro").GetComponent<Animation>().isPlaying) {
			yield return null;
		}
		Time.timeScale = 1;
		transform.GetChild (0).GetChild (0).GetComponent<Camera> ().tag = "MainCamera";
		transform.GetChild (0).GetChild (0).GetComponent<Camera> ().enabled = true;
		GameObject.Find ("Intro").transform.FindChild ("Camera").GetComponent<Camera> ().enabled = false;
		GameObject.Find("Plavo nebo").GetComponent<Renderer>().enabled = false;
		yield return new WaitForSeconds (0.2f);
		GameObject.Find ("Main Camera").GetComponent<Manager>().WaitForPlayers();
		GameObject.Find ("loadingPicture").GetComponent<Renderer>().enabled = false;
	}

	public void FollowPlayerYes() {
		followPlayer = true;
		if (followPlayer) {
			// Moving zoomToWhere to the origin is the signal RecivMsg reads as "stop zooming, look
			// at the player again".
			zoomToWhere.transform.position = Vector3.zero;
			follow.SendMessage ("RecivMsg", zoomToWhere.transform);
		}
	}

	public void FollowPlayerNo() {
		followPlayer = false;
	}

	public void LookAtEnd() {
		followPlayer = true;
		follow.SendMessage ("RecivMsg", GameObject.Find ("Kraj").transform);
	}

	public void FollowSomePlayer(Transform t){
		followPlayer = true;
		deselectOnClick = true;
		follow.SendMessage ("RecivMsg", t);
	}

	void funk2() {
		followPlayer = true;

	}

	void LateUpdate () {
		if (followPlayer) {
			// Each frame closes 20% of the remaining gap to defView, which gives a smooth
			// ease-out.
			transform.GetChild(0).localPosition = Vector3.Lerp(transform.GetChild(0).localPosition, defView, .2f);
			transform.rotation = Quaternion.Slerp(transform.rotation, follow.transform.rotation, .12f);
		}
	}
	void Update () {
		if(Input.GetMouseButtonDown(0)){
			// The first click after FollowSomePlayer leaves follow mode and releases the zoom
			// target in the same frame, so free dragging starts right away.
			if(deselectOnClick) {
				deselectOnClick = false;
				followPlayer = false;
				zoomToWhere.transform.position = Vector3.zero;
				follow.SendMessage ("RecivMsg", zoomToWhere.transform);
			}
		}
		if (followPlayer) {
			return;
		}
		
		if (Input.touchCount == 0) {
			if (dualPinch) {
				dualPinch = false;
			}
		}
		if (Input.GetMouseButtonDown(0)) {
			forceX = 0;
			forceY = 0;
			StartY = EndY = Input.mousePosition.y;
			StartX = EndX = Input.mousePosition.x;
		} else if (Input.GetMouseButtonUp(0)) {
			
			StartX = 0;
			StartY = 0;
			EndX = 0;
			EndY = 0;
			
			// Compares release times: first release at t=10 sets timer to 10; a release at 10.4
			// resets it to 0; at 11 it clears zoomToPlace and resets; at 10.65 neither check fires
			// and timer stays 10.
			if (timer == 0) {
				timer = Time.time;
				zoomToPlace = false;
			} else {
				if (timer + 0.6f >= Time.time) {
					timer = 0;
				} else {
					zoomToPlace = false;
				}

				if (timer + 0.7f < Time.time) {
					timer = 0;
				}
			}
		} else if (Input.GetMouseButton(0) && zoomToPlace == false) {
			
			EndY = Input.mousePosition.y;
			// Measures the movement since the last frame, not since the press, because Start is
			// moved up to End after each reading.
			forceY = (StartY - EndY)/ aspectRatio;
			
			StartY = EndY;
			
			
			EndX = Input.mousePosition.x;
			forceX = (StartX - EndX) / aspectRatio;
			
			StartX = EndX;
			
		}
		
		// eulerAngles.x is in 0 to 360: above 65 a negative forceY (which would tilt further down)
		// is dropped, and between 90 and 310 a positive one is dropped, keeping the pitch between
		// about -50 and 65 degrees.
		if (this.transform.rotation.eulerAngles.x < 90) {
			if (this.transform.rotation.eulerAngles.x > 65) {
				if (forceY < 0) {
					forceY = 0;
				}
			}
		} else if (this.transform.rotation.eulerAngles.x < 310) {
			if (forceY > 0) {
				forceY = 0;
			}
		}
		if (zoomToPlace) {
			transform.rotation = Quaternion.Slerp(transform.rotation, follow.transform.rotation, .12f);
		} else {
			
			// Roll is zeroed before and after the local Rotate, because a combined pitch and yaw
			// turn would otherwise build up tilt.
			this.transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, 0);

			transform.Rotate(-forceY / 20,-forceX / 20,  0);

			this.transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, 0);
			// Gives drag inertia: a force of 100 falls to 90, then 81, and so on, fading after
			// release.
			forceY *= .9f;
			forceX *= .9f;
		}
	}
}
