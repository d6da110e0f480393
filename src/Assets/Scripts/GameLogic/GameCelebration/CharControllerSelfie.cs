/*
 * Poses and shows a character for selfie shots. It lists the clips on its required Animation,
 * widens and rotates the shoulder bone, attaches an optional mask to the face bone, and toggles
 * the body, accessory and mask renderers. Once a mask is set, showing the character shows the mask
 * and hides every accessory.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent (typeof (Animation))]
public class CharControllerSelfie : MonoBehaviour {
	
	const int ANIM_IDLE = 0;
	const int ANIM_POSE_A = 1;
	const int ANIM_POSE_B = 2;
	const int ANIM_POSE_C = 3;
	const int ANIM_WALK = 4;
	
	public Transform m_CameraHolder;
	public Transform m_ShoulderBone;
	public Transform m_FaceBone;
	public Renderer m_RendererBody;
	public Renderer[] m_RendererAcessories;
	
	private GameObject m_Mask;
	public float m_ShoulderBoneScale = 1.8f;
	public Vector3 m_ArmRotationOffset = new Vector3(10,10,0);
	public float m_CharacterRotationInitial = 70;
	public float m_CharacterRotationFinal = 140;
	
	public System.Collections.Generic.List<string> GetCharAnimations()
	{
		List<string> clipNames = new List<string>();
		
		foreach (AnimationState state in animation)
		{
			clipNames.Add(state.clip.name);
		}
		
		return clipNames;
	}
	
	//Set manually the bones
	public void UpdateTransforms()
	{
		m_ShoulderBone.localScale = new Vector3(m_ShoulderBoneScale,1,1);
		
		// Adds the offset to the current angles, so each call turns the bone further; with the
		// default (10,10,0), two calls add 20 degrees on x and y, while the scale above is set
		// outright.
		m_ShoulderBone.localRotation = Quaternion.Euler(m_ShoulderBone.localRotation.eulerAngles + m_ArmRotationOffset);
	}
	
	public void SetMask(GameObject mask)
	{
		m_Mask = mask;
		m_Mask.name = "SelfieMask";
		m_Mask.transform.parent = m_FaceBone;
		m_Mask.transform.localRotation = Quaternion.identity;
		m_Mask.transform.localPosition = Vector3.zero;
		// The mask starts hidden and appears only through SetVisible(true).
		m_Mask.renderer.enabled = false;
	}
	
	public void SetVisible(bool enabled)
	{
		m_RendererBody.enabled = enabled;
		
		if(m_RendererAcessories != null)
		{
			if(!enabled || enabled && m_Mask == null)
			{
				foreach(var acc in m_RendererAcessories)
				{
					acc.enabled = enabled;
				}
			}
		}
		
		if(m_Mask != null)
		{
			m_Mask.renderer.enabled = enabled;
			
			if(enabled)
			{
				DisableAcessories();
			}
		}
	}
	
	public void DisableAcessories()
	{
		if(m_RendererAcessories != null)
		{
			foreach(var acc in m_RendererAcessories)
			{
				acc.enabled = false;
			}
		}
	}
}
