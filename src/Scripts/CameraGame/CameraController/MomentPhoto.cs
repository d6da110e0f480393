/*
 * Records one monster moment caught in a photo: the monster, its moment ID, animation, mask, zoom
 * and selfie flags, and when it was taken. IsRepeated compares a new moment against an earlier one
 * so that repeats within a cooldown can be penalised.
 */
using UnityEngine;
using System;

public class MomentPhoto 
{
	public int m_MomentID;
	public AIController m_AIController;
	public string m_AnimationName;
	public MaskInfo.MaskModifier m_Mask;
	public bool m_Zoom;
	public bool m_Selfie;
	public bool m_Repeated = false;
	
	public float m_RepeatedCooldown = 9999f;
	private float m_CreationTime;
	
	public MomentPhoto(int momentID, AIController aiController, string animationName, MaskInfo.MaskModifier mask, bool zoom, bool selfie, float repeatedCooldown)
	{
		this.m_MomentID = momentID;
		this.m_AIController = aiController;
		this.m_AnimationName = animationName;
		this.m_Mask = mask;
		this.m_Zoom = zoom;
		this.m_Selfie = selfie;
		this.m_RepeatedCooldown = repeatedCooldown;
		this.m_CreationTime = Time.time;
	}
	
	public bool IsRepeated(MomentPhoto other)
	{

		if(false == m_AnimationName.Equals(other.m_AnimationName))
		{
			return false;
		}
		
		if(other.m_MomentID != m_MomentID)
		{
			return false;
		}

		if(m_AIController != other.m_AIController)
		{
			return false;
		}
		
		if(false == m_Mask.Equals(other.m_Mask))
		{
			return false;
		}
		
		if(false == m_Zoom.Equals(other.m_Zoom))
		{
			return false;
		}
		
		if(false == m_Selfie.Equals(other.m_Selfie))
		{
			return false;
		}
		
		// The earlier moment counts as a repeat only while it is no older than this moment's
		// cooldown. For example, with a cooldown of 30 and the other moment created at time 100,
		// it is a repeat at time 125 (25 ≤ 30) but not at time 131.
		if(Time.time - other.m_CreationTime > m_RepeatedCooldown)
		{
			return false;
		}
		
		return true;
	}
}
