/*
 * An asset holding a list of dare entries, each a progress target with a name and description,
 * with helpers that append a blank entry or remove one by index.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

namespace Encyclopedia
{

	[System.Serializable]
	public class DareListDescriptor: ScriptableObject
	{
		[SerializeField]
		public List<DareListItemDescriptor> m_Item;		
		
		public void AddItem()
		{
			m_Item.Add(new DareListItemDescriptor());
		}
		
		public void RemoveItem(int index)
		{
			m_Item.RemoveAt(index);
		}

		[System.Serializable]
		public class DareListItemDescriptor
		{
			public int maxProgress;
			
			public string name = string.Empty;
			public string description = string.Empty;
		}
	}
}
