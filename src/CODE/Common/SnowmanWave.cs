/*
 * Serializable group of snowman controllers that belong to one wave.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class SnowmanWave
{
    public List<SnowmanController> m_SnowmansInWave;
}
