using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A monster's AI: its groups of state streams, the group it falls back to when no other can be picked,
/// and the item it throws in a THROW_ITEM state.
/// </summary>
public class AIDescriptor : ScriptableObject
{
	public List<AIGroupDescriptor> aiGroups;
	public AIGroupDescriptor aiDefaultGroup;
	public GameObject m_ThrowItem;
}
