using UnityEngine;
using System.Collections;

// This class is used to create a animation with delay and spam the animations in random time.
// I use to use it to make the birds animate a ramdom fly and delay wtih random time.
public class AnimationStartRandomizer : MonoBehaviour {
    public int minTime;
    public int maxTime;

    private int TimeToTrigger;
    private int currentTime;

    private Animator anim;
    private int AnimationTrigger = Animator.StringToHash("AnimationTrigger");

    /// <summary>
    /// Integer Random.Range excludes maxTime, so minTime 60 and maxTime 120 give 60 to 119. Equal
    /// bounds give minTime.
    /// </summary>
    void Awake(){
        anim = GetComponent<Animator>();
        TimeToTrigger = Random.Range(minTime, maxTime);
    }

    /// <summary>
    /// Counts frames, not seconds, so the delay depends on frame rate. 60 to 119 frames is about 1
    /// to 2 seconds at 60 fps.
    /// </summary>
    void Update(){
        if (currentTime < TimeToTrigger){
            currentTime++;
        }else{
            anim.SetTrigger(AnimationTrigger);
            StartCoroutine(ResetTrigger());
            // A new delay is drawn for every cycle.
            RandomizeTimer();
            currentTime = 0;
        }
    }

    private void RandomizeTimer(){
        TimeToTrigger = Random.Range(minTime, maxTime);
    }

    private IEnumerator ResetTrigger(){
        yield return new WaitForSeconds(0.1f);
        anim.ResetTrigger(AnimationTrigger);
    }

}
