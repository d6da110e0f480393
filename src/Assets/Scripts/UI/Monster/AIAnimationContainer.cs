using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The transitions into a state's animation: when the monster comes from the previewAnimation, the clips of the
/// sequence play first, one after the other, as a mecanim transition would.
/// </summary>
public class AIAnimationContainer : ScriptableObject
{
	[System.Serializable]
	public class AnimationTransition
	{
		/// <summary>
		/// Matched by clip name against the clip of the state being left.
		/// </summary>
		public AnimationClip previewAnimation;
		/// <summary>
		/// Played in list order before the state's own clip.
		/// </summary>
		public List<AnimationClip> sequence;
	}

	public List<AnimationTransition> sequences;
}
