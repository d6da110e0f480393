/*
 * Rule asset for royale games: film count, taps to catch, and respawn cooldown.
 */
using UnityEngine;

public class RuleRoyaleDescriptor : GameModeRule
{
    public int m_AvailableFilmsSimultaneously;
    public int m_PlayerTapsToCatch;
    [Range (1.0f, 10.0f)]
    public float m_FilmRespawnCooldown;
}
