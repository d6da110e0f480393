/*
 * Rule asset naming the AI state descriptor used as the match state.
 */
using UnityEngine;

public class RuleMaskDescriptor : GameModeRule
{
    public AIStateDescriptor m_MatchState;
}
