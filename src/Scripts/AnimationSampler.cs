/*
 * Outside play mode, poses the object at the given time of the chosen clip, or of the Animation's
 * default clip, whenever inspector values change.
 */
using UnityEngine;

[RequireComponent(typeof(Animation))]
public class AnimationSampler : MonoBehaviour
{
	public float time;
	public AnimationClip clip;
	
	void OnValidate()
	{
		if (Application.isPlaying)
		{
			return;
		}
		
		AnimationClip newClip = clip;
		if(newClip == null)
		{
			newClip = this.GetComponent<Animation>().clip;
		}
		if(newClip == null)
		{
			return;
		}
		gameObject.SampleAnimation(newClip, time);
	}
}
