/*
 * Loops through a list of animation clips on this object, cross-fading each one together with the
 * clip at the same index on the child's Animation component. Update starts one PlayAnimation
 * coroutine at a time, guarded by the animating flag, and the coroutine advances currentAnimation
 * after the parent clip's length, wrapping back to the first clip.
 */
using UnityEngine;
using System.Collections;

public class AnimationSequencer : MonoBehaviour {
	
	public AnimationClip[] animations;
	public AnimationClip[] MonsterAnimations;
    public GameObject AnimationChild;
	public int currentAnimation;
    public int currentChildAnimation;
	public bool animating = false;
	public float crossFadeTime = 0.3f;

    void Awake(){

    }
	
	void Update () {
		// Wraps the sequence: with three clips, once index 2 finishes currentAnimation becomes 3,
		// equals Length, and is reset to 0 so the loop restarts.
		if(currentAnimation == animations.Length)
		{
			animating = false;
			currentAnimation = 0;				
		}
		
		// animating stays true while a coroutine runs, so only one clip plays at a time; only
		// indices 0 to 7 start one here.
		if(currentAnimation == 0 && animating ==  false)		
		{
			StartCoroutine(PlayAnimation(0,0));
			animating = true;
		}
		
		if(currentAnimation == 1 && animating ==  false)		
		{
			StartCoroutine(PlayAnimation(1,1));
			animating = true;
		}
		
		if(currentAnimation == 2 && animating ==  false)		
		{
			StartCoroutine(PlayAnimation(2,2));
			animating = true;
		}

		if(currentAnimation == 3 && animating ==  false)		
		{
			StartCoroutine(PlayAnimation(3,3));
			animating = true;
		}
		
		if(currentAnimation == 4 && animating ==  false)		
		{
			StartCoroutine(PlayAnimation(4,4));
			animating = true;
		}
		
		if(currentAnimation == 5 && animating ==  false)		
		{
			StartCoroutine(PlayAnimation(5,5));
			animating = true;
		}		
		
		if(currentAnimation == 6 && animating ==  false)		
		{
			StartCoroutine(PlayAnimation(6,6));
			animating = true;
		}
		
		if(currentAnimation == 7 && animating ==  false)		
		{
			StartCoroutine(PlayAnimation(7,7));
			animating = true;
		}	
	}
	
	IEnumerator PlayAnimation(int GOAnimation, int childAnimation){
		animation.CrossFade(animations[GOAnimation].name, crossFadeTime);
		AnimationChild.GetComponent<Animation>().CrossFade(MonsterAnimations[childAnimation].name, crossFadeTime);
		// Waits for the parent clip's length only; the child clip's length does not affect when
		// the next step starts.
		yield return new WaitForSeconds (animations[GOAnimation].length);
		currentAnimation++;		
		animating = false;
	}
}
