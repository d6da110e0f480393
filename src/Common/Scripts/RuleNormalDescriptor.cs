/*
 * Rule asset for normal games, limiting the total number of pictures to 0–24.
 */
using UnityEngine;

public class RuleNormalDescriptor : GameModeRule
{
    [Range(0,24)]
    public int m_TotalPicures;
}
