/*
 * Asset that names a game mode and lists the rule assets it uses.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameModeDescriptor : ScriptableObject
{
    public string m_GameModeName;
    public List<GameModeRule> m_Rules;
}
