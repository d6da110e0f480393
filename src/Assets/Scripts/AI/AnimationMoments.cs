using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The moments of one monster animation, made by the Animation Moment Editor (Black River > Animation Moment Editor):
/// the stretches of the clip whose pose is worth a moment score in a photo, with the tags the dares match,
/// and how far the clip moves the monster, so that its playback speed follows the navmesh speed.
/// </summary>
public class AnimationMoments : ScriptableObject
{
	[System.Serializable]
	public class Moment
	{
		public float m_StartTime;
		public float m_EndTime;
		public CameraMode.MomentScoreType m_MomentType = CameraMode.MomentScoreType.NORMAL;
		public List<string> m_Tags = new List<string>();
	}

	public float m_AnimationLength;			// length of the clip the moments were made from: the time of a looping clip goes on past it
	public float m_AnimationDisplacement;	// distance the clip moves the monster over its length, 0 when it stays in place
	public List<Moment> m_Moments = new List<Moment>();

	/// <summary>
	/// Index of the moment the clip is in at the given animation time, -1 when it is in none.
	/// </summary>
	public int GetMomentIndexAtTime(float time)
	{
		float clipTime = m_AnimationLength > 0 ? Mathf.Repeat(time, m_AnimationLength) : time;
		for (int i = 0; i < m_Moments.Count; i++)
		{
			if (clipTime >= m_Moments[i].m_StartTime && clipTime < m_Moments[i].m_EndTime)
			{
				return i;
			}
		}
		return -1;
	}

	/// <summary>
	/// Score type of the moment at the given animation time; out of every moment the pose is a NORMAL one.
	/// </summary>
	public CameraMode.MomentScoreType GetMomentAtTime(float time)
	{
		int index = GetMomentIndexAtTime(time);
		if (index < 0)
		{
			return CameraMode.MomentScoreType.NORMAL;
		}
		return m_Moments[index].m_MomentType;
	}

	/// <summary>
	/// Tags of the moment at the given animation time (none out of every moment).
	/// </summary>
	public List<string> GetTagsAtTime(float time)
	{
		List<string> tags = new List<string>();
		int index = GetMomentIndexAtTime(time);
		if (index >= 0)
		{
			tags.AddRange(m_Moments[index].m_Tags);
		}
		return tags;
	}
}
