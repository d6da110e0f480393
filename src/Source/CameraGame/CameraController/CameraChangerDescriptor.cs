using UnityEngine;

public class CameraChangerDescriptor : ScriptableObject
{
	
}

/// <summary>
/// Serializable so threshold lists can be edited in the inspector.
/// </summary>
[System.Serializable]public class MedalScoreInfo
{
	public ScoreManager.MedalType m_MedalType; //The medal this score refers to
	public int m_score; //The minimum score to achieve this medal
	
}
