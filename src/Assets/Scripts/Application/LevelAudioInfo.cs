/*
 * An audio asset name with one named parameter value, plus inventory item categories.
 */
using UnityEngine;

[System.Serializable]
public struct LevelAudioInfo
{
	public string m_AssetName;
	public string m_ParameterName;
	public float m_ParameterValue;
}

public enum UIIventoryItem
{
	FOOD,
	TOY,
	MUSIC
}
