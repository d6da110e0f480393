/*
 * Asset listing achievement descriptors as one group.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Achievements
{
	public class AchievementSet : ScriptableObject 
	{
		public List<AchievementDescriptor> m_Achievements;
	}

}
