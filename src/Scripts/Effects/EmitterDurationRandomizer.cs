using UnityEngine;

/// <summary>
/// This is a temporary script. It's not efficient, 
/// it uses comparisons and float calculations in the update(). 
/// It serves as a gameplay delay timer.
/// </summary>
public class EmitterDurationRandomizer : MonoBehaviour
{
	private float currentUpdateTime;
	public float emitInterval = 1f;
	private float emitterDuration;
	
	public float minDelay; 
	public float maxDelay;
    ParticleSystem thisEmitter;

	void Awake(){
		// The ParticleSystem must sit on this same object.
		thisEmitter = GetComponent<ParticleSystem>();
	}
	
	public void DelayedEmitParticle(){
		// Each emission picks a new interval between minDelay and maxDelay.
		emitInterval = Random.Range(minDelay, maxDelay);
        thisEmitter.Play();
        currentUpdateTime = 0;
	}
	
	//use a literal float counter instead of UnityEngines counter because it is in floats rather than
	// integer seconds and fractional seconds.
	void Update () {
		if (currentUpdateTime < emitInterval)
		{
			// The counter advances 0.1 per frame, not per second, so emitInterval 1 means about 10
			// frames, whatever the frame rate.
			currentUpdateTime += 0.1f;
		}
		else
		{
			DelayedEmitParticle();
        }
	}
}
