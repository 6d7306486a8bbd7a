/*
 * Starts the Loading clip only while Loading start 1 plays forward.
 */
using UnityEngine;

public class LoadingStart : MonoBehaviour
{
	public void PlayLoading ()
	{
		if (GetComponent<Animation>()["Loading start 1"].speed > 0) 
		{
			GetComponent<Animation>().Play("Loading");
		}
	}
}
