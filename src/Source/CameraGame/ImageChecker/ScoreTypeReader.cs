/*
 * Looks up configured score values by type from a descriptor asset named "ScoreTypeValues", loaded
 * from Resources. The photo scoring code uses it for element, pose and moment values.
 */
using UnityEngine;

							
public class ScoreTypeReader
{
	private ScoreTypeDescriptor m_ScoreTypeDescriptor;
	/// <summary>
	/// Created by the static initializer, so the asset loads when the class is first used.
	/// </summary>
	private static ScoreTypeReader m_Instance = new ScoreTypeReader();
	public static ScoreTypeReader Instance { get { return m_Instance; } }
	
	private ScoreTypeReader()
	{
		m_ScoreTypeDescriptor = Resources.Load("ScoreTypeValues") as ScoreTypeDescriptor;		
		m_Instance = this;
	}
	
    /// <summary>
    /// Returns the first matching entry's value. If none matches, it calls Debug.Break, which
    /// pauses the editor, and returns 0. The other two lookups behave the same way.
    /// </summary>
    public int GetPoseScoreValue(CameraMode.PoseScoreType poseScore)
	{
		int value = 0;
		bool err = true;
		
		foreach(ScoreTypeDescriptor.PoseScoreTypeStruct pPose in m_ScoreTypeDescriptor.m_PoseScoreTypeValues)
		{
			if(pPose.m_Type == poseScore)
			{
				value = pPose.m_Value;
				err = false;
				break;
			}
		}
		if(err)
		{
			Debug.Break();
		}
		
		return value;
	}
	
	public int GetMomentScoreValue(CameraMode.MomentScoreType momentScore)
	{
		int value = 0;
		bool err = true;
		
		foreach(ScoreTypeDescriptor.MomentScoreTypeStruct pMoment in m_ScoreTypeDescriptor.m_MomentScoreTypeValues)
		{
			if(pMoment.m_Type == momentScore)
			{
				value = pMoment.m_Value;
				err = false;
				break;
			}
		}
		if(err)
		{
			Debug.Break();
		}
		
		return value;
	}
	
	public int GetElementScoreValue(CameraMode.ElementScoreType elementScore)
	{
        int value = 0;
		bool err = true;
		
		foreach(ScoreTypeDescriptor.ElementScoreTypeStruct pElement in m_ScoreTypeDescriptor.m_ElementScoreTypeValues)
		{
			if(pElement.m_Type == elementScore)
			{
				value = pElement.m_Value;
				err = false;
				break;
			}
		}
		if(err)
		{
			Debug.Break();
		}
		
		return value;
	}
}
