/*
 * Pressing X plays the legacy clip named AnimationName once, setting its wrap mode to Once first.
 */
using UnityEngine;

public class LegacyAnimationPlayer : MonoBehaviour
{
    public string AnimationName;
	
    void Update( ) {
        if (Input.GetKeyDown(KeyCode.X)) {
            animation[AnimationName].wrapMode = WrapMode.Once;
            animation.Play(AnimationName);

        }
    }
}
