/*
 * Asset listing the lore category descriptors; the list starts null.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

namespace Encyclopedia
{
    [Serializable]
	public class LoreDescriptor: ScriptableObject
	{
		public List<LoreCategoryDescriptor> m_LoreCategories = null;
	}
}
