using UnityEngine;
using System.Collections;

public class StepAnimateParticleSystem : MonoBehaviour
{

    private bool stepControlled = true;
    public bool paused = true;
    public float downtime;
    public float uptime;

    void Awake(){
	}

    void Update() {
        if (stepControlled) {
            if (paused) {
                StartCoroutine(DelayedPause(downtime));
                GetComponent<ParticleSystem>().Pause();
            }
            else {
                StartCoroutine(DelayedResume(uptime));
                GetComponent<ParticleSystem>().Play();
            }
        }
    }

    IEnumerator DelayedPause(float delay) {

        paused = true;
        yield return new WaitForSeconds(delay);
        paused = false;

    }

    IEnumerator DelayedResume(float delay) {

        paused = false;
        yield return new WaitForSeconds(delay);
        paused = true;
    }

}
