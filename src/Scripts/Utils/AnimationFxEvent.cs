using UnityEngine;
using System.Collections;

// Manages and sends a messages to another objects to activate children animations
// Uses a int to determine which object trigger.
public class AnimationFXEvent : MonoBehaviour {
    private int AnimationTrigger = Animator.StringToHash("AnimationTrigger");

    private Animator anim;
    public GameObject[] animators;

    void Awake(){
    }

    /// <summary>
    /// The index must be within animators, and that element needs an Animator, or the call throws.
    /// </summary>
    private void AnimateObject(int animatorObj){
        anim = animators[animatorObj].GetComponent<Animator>();
        anim.SetTrigger(AnimationTrigger);
        
        // Clears the trigger after 0.1 seconds so it cannot fire on a later transition. The reset
        // acts on whatever anim holds when the wait ends.
        StartCoroutine(ResetTrigger());
    }

    private IEnumerator ResetTrigger(){
        yield return new WaitForSeconds(0.1f);
        anim.ResetTrigger(AnimationTrigger);
    }
}
