/*
 * Test harness for legacy animations. Twelve keys each play one named clip from AnimationName once
 * on this object's animation component. Q through P map to indices 0 to 9, and A and S map to 10
 * and 11.
 */
using UnityEngine;

public class LegacyAnimationTester : MonoBehaviour
{
    public string[] AnimationName;

    void Update() {
        // Setting wrapMode on the AnimationState before Play makes the clip stop after one pass.
        // The pressed key's index must exist in the array and name a clip on the component.
        if (Input.GetKeyDown(KeyCode.Q)) {
            animation[AnimationName[0]].wrapMode = WrapMode.Once; 
            animation.Play(AnimationName[0]);

        }
        // Play stops other clips on the same layer, so a new key cuts off the clip that is
        // running.
        if (Input.GetKeyDown(KeyCode.W))
        {
            animation[AnimationName[1]].wrapMode = WrapMode.Once;
            animation.Play(AnimationName[1]);

        }
        if (Input.GetKeyDown(KeyCode.E))
        {
            animation[AnimationName[2]].wrapMode = WrapMode.Once;
            animation.Play(AnimationName[2]);

        }
        if (Input.GetKeyDown(KeyCode.R))
        {
            animation[AnimationName[3]].wrapMode = WrapMode.Once;
            animation.Play(AnimationName[3]);

        }
        if (Input.GetKeyDown(KeyCode.T))
        {
            animation[AnimationName[4]].wrapMode = WrapMode.Once;
            animation.Play(AnimationName[4]);

        }
        if (Input.GetKeyDown(KeyCode.Y))
        {
            animation[AnimationName[5]].wrapMode = WrapMode.Once;
            animation.Play(AnimationName[5]);

        }
        if (Input.GetKeyDown(KeyCode.U))
        {
            animation[AnimationName[6]].wrapMode = WrapMode.Once;
            animation.Play(AnimationName[6]);

        }
        if (Input.GetKeyDown(KeyCode.I))
        {
            animation[AnimationName[7]].wrapMode = WrapMode.Once;
            animation.Play(AnimationName[7]);

        }
        if (Input.GetKeyDown(KeyCode.O))
        {
            animation[AnimationName[8]].wrapMode = WrapMode.Once;
            animation.Play(AnimationName[8]);

        }
        if (Input.GetKeyDown(KeyCode.P))
        {
            animation[AnimationName[9]].wrapMode = WrapMode.Once;
            animation.Play(AnimationName[9]);

        }
        // A and S carry on the numbering after P, reading indices 10 and 11.
        if (Input.GetKeyDown(KeyCode.A))
        {
            animation[AnimationName[10]].wrapMode = WrapMode.Once;
            animation.Play(AnimationName[10]);

        }
        if (Input.GetKeyDown(KeyCode.S))
        {
            animation[AnimationName[11]].wrapMode = WrapMode.Once;
            animation.Play(AnimationName[11]);

        }
    }
}
