using UnityEngine;

public class AnimationPrewarm : MonoBehaviour 
{
	void Start()
	{
		PrewarmAnimations(animation);
	}

	/// <summary>
	/// Start passes this object's Animation; without one the foreach throws.
	/// </summary>
	public static void PrewarmAnimations(Animation prewarmAnim)
	{
		// iterate the animation to ensure AnimationState's are cached for
		// all animations
		int count = 0;
		foreach(object state in prewarmAnim)
		{
			state.Equals(state);
			count++;
		}
	}
}
