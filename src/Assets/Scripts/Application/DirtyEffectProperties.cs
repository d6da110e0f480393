/*
 * Inspector settings for a dirty-screen effect, with the sprite hidden from the inspector.
 */
using UnityEngine;

[System.Serializable]
public struct DirtyEffectProperties
{
    public GameObject m_DirtyEffect;
    [HideInInspector] public Sprite m_DirtyTexture;
    public float m_CleanScreenInterval;
}
