/*
 * Progression item with a name; MaskPopupView builds the mask notification save key from it.
 */
using UnityEngine;

public class UnlockableDescriptor : ProgressionItemDescriptor
{
	public string m_UnlockableName;
}
