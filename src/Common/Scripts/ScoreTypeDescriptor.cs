/*
 * Asset mapping score categories to point values. Each of the three lists pairs a pose, moment or
 * element score type with an integer value. The structs are serializable, so the lists can be
 * edited in the inspector.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class ScoreTypeDescriptor : ScriptableObject
{
    [System.Serializable]
    public struct PoseScoreTypeStruct
    {
        [SerializeField]
        public CameraMode.PoseScoreType m_Type;
        [SerializeField]
        public int m_Value;
    }

    [System.Serializable]
    public struct MomentScoreTypeStruct
    {
        public CameraMode.MomentScoreType m_Type;
        public int m_Value;
    }

    [System.Serializable]
    public struct ElementScoreTypeStruct
    {
        [SerializeField]
        public CameraMode.ElementScoreType m_Type;
        [SerializeField]
        public int m_Value;
    }
    
    /// <summary>
    /// Nothing here stops the same type from appearing twice in a list.
    /// </summary>
    [SerializeField]
    public List<PoseScoreTypeStruct> m_PoseScoreTypeValues;
    [SerializeField]
    public List<MomentScoreTypeStruct> m_MomentScoreTypeValues;
    [SerializeField]
    public List<ElementScoreTypeStruct> m_ElementScoreTypeValues;
}
