/*
 * A lore category asset pairs a progression type and a description name with its lore item
 * descriptors; LoreCategoryInfo joins one such asset with runtime info for each item.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Encyclopedia
{
	public class LoreCategoryDescriptor : ScriptableObject
	{
		public GameProgress.ProgressionType m_Type;
		public	string m_LoreCategoryDescriptionName = string.Empty;

		public List<LoreItemDescriptor> m_Itens = new List<LoreItemDescriptor>();

		[HideInInspector]
		public	bool m_Collapse = true;
	}

	public class LoreCategoryInfo
	{
		public LoreCategoryDescriptor m_LoreCategoryDescriptor = null;
		public List<LoreItemInfo> m_LoreItens = new List<LoreItemInfo>();
	}
}
