/*
 * Rule asset holding a single zoom flag for the conditional zoom mode.
 */
using UnityEngine;

public class RuleConditionalZoomDescriptor : GameModeRule
{
    public bool m_Zoom;
}
