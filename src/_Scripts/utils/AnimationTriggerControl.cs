using System.Collections;
using UnityEngine;

// This Class are used to control which animation is beeing called and when
// It has 3 variables.
public class AnimationTriggerControl : MonoBehaviour {
    private Animator anim;
    public GameObject AnimatorObject;
    public int[] AnimationTrigger;
    public string[] AnimationTriggerNames;
     
    //Detect the animation and build a int value for use the animation
    void Start(){
        if (AnimatorObject == null) {
            if (GetComponent<Animator>() != null) {
                anim = GetComponent<Animator>();
            }
        } else {
            anim = AnimatorObject.GetComponent<Animator>();
        }

        // The serialized ints are replaced with hashes. AnimationTriggerNames needs at least as
        // many entries as AnimationTrigger.
        for (int i = 0; i < AnimationTrigger.Length; i++) {
            AnimationTrigger[i] = Animator.StringToHash (AnimationTriggerNames[i]);
		}
    }

    private void ActivateTriggerString(string s_triggerIndex){
        // "2" selects trigger 2. Text that is not a number throws FormatException.
        ActivateTrigger(int.Parse(s_triggerIndex));
    }

    private void ActivateTrigger(int triggerIndex)
    {
        if (anim != null)
        {
            anim.SetTrigger(AnimationTrigger[triggerIndex]);
        }
        // The trigger is cleared after 0.01 seconds. With no Animator, the coroutine ends at once.
        StartCoroutine(ResetTrigger(triggerIndex));
    }

    private IEnumerator ResetTrigger(int triggerIndex){
        if (anim != null) {
            yield return new WaitForSeconds (0.01f);
            anim.ResetTrigger(AnimationTrigger[triggerIndex]);
        }
    }
}
