/*
 * A ScriptableObject asset holding a list of achievement entries, each with a progress target, two
 * sprites, a name and a description; AddItem appends a blank entry and RemoveItem drops one by
 * index.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

namespace Encyclopedia
{
	[System.Serializable]
	public class AchievementsDescriptor: ScriptableObject
	{
		[SerializeField]
		public List<AchievementsItemDescriptor> m_Item;		
		
		public void AddItem()
		{
			m_Item.Add(new AchievementsItemDescriptor());
		}
		
		public void RemoveItem(int index)
		{
			m_Item.RemoveAt(index);
		}
	}
	
	[System.Serializable]
	public class AchievementsItemDescriptor
	{
		public int maxProgress;
		public Sprite icon;
		public Sprite iconDetail;

		public string name = string.Empty;
		public string description = string.Empty;
	}
}
