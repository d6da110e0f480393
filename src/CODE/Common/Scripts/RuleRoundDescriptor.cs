/*
 * Rule asset for round games: the round count and the number of valid photos each round needs.
 */
using UnityEngine;

public class RuleRoundDescriptor : GameModeRule
{
    public int m_TotalRounds;
    public int m_ValidPhotosPerRound;
}
