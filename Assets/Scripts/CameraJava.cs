/*
 * Unity component whose only member, a virtual Main method, does nothing.
 */
using UnityEngine;

[System.Serializable]
public class CameraJava : MonoBehaviour {
	public virtual void Main () {
	}
}
