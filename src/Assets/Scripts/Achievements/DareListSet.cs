/*
 * Asset listing the dare descriptors that make up one dare list.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Achievements
{
	public class DareListSet : ScriptableObject 
	{
		public List<AchievementDescriptor> m_DareList;
	}
}
