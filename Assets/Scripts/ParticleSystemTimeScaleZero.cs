/*
 * Advances the particle system on the same object by real elapsed time while Time.timeScale is
 * zero, so its effect keeps moving during a pause.
 */
using UnityEngine;

[System.Serializable]
public class ParticleSystemTimeScaleZero : MonoBehaviour {
		
	private double lastInterval;
	private ParticleSystem pSystem;
	private float deltaTime;

	public virtual void Awake () 
	{
		lastInterval = Time.realtimeSinceStartup;
		pSystem = (ParticleSystem)gameObject.GetComponent(typeof(ParticleSystem));
	}
	
	public virtual void Update () 
	{
		deltaTime = (float)(Time.realtimeSinceStartup - lastInterval);
		if (Time.timeScale == 0)
		{
			// Passing restart as false continues from the current state instead of resetting, and
			// withChildren as true also advances child systems.
			pSystem.Simulate(deltaTime, true, false);
			pSystem.Play();
		}
		lastInterval = Time.realtimeSinceStartup;
	}

	public virtual void Main () {}
}
