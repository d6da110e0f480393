/// <summary>
/// Whether a body part of the monster is important to a state's pose: only important parts framed in a photo score.
/// </summary>
[System.Serializable]
public class StateBodyPartPointCombination
{
	/// <summary>
	/// The body part this entry is for, paired with whether it counts for the state's pose.
	/// </summary>
	public CameraMode.ElementScoreType mElementScoreType;
	public bool mImportant;
}
