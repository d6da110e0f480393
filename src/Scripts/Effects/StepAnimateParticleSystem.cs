/*
 * Steps a particle system on a timer, alternating pauses of downtime seconds with spans of uptime
 * seconds of playing. Update starts one coroutine at a time, guarded by stepping. Each coroutine
 * flips paused when it ends, so the next Update starts the other phase.
 */
using UnityEngine;
using System.Collections;

public class StepAnimateParticleSystem : MonoBehaviour
{

    private bool stepControlled = true;
    private bool stepping;
    public bool paused = true;
    public float downtime;
    public float uptime;

    void Awake(){
	}

    // a step's coroutine ends with the object's deactivation: the next step starts on enable
    void OnDisable() {
        StopAllCoroutines();
        stepping = false;
    }

    void Update() {
        if (stepControlled && !stepping) {
            if (paused) {
                // StartCoroutine runs up to the first yield at once, so stepping is already true
                // on return and this branch fires once per phase. Because paused starts true,
                // downtime comes first.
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

        stepping = true;
        paused = true;
        yield return new WaitForSeconds(delay);
        paused = false;
        stepping = false;

    }

    IEnumerator DelayedResume(float delay) {

        stepping = true;
        paused = false;
        yield return new WaitForSeconds(delay);
        paused = true;
        stepping = false;
    }

}
