/*
 * Drives a legacy Animation component for an overworld character through a mode value that Update
 * reads every frame. Start builds a list of clip names: it first adds any traverse clips to the
 * Animation component, then walks its states in order. DefaultAnimation values index into that
 * list, and index 0 plays at start and after each traverse. The Play overloads and
 * PlayTraverseAnimation mostly just set the current clip and mode. Update then crossfades, returns
 * one-shots to Idle, ends traversals and dispatches an end event for each. A traverse may also
 * create an FMOD emitter, which the SFX toggle message pauses or resumes and which Update releases
 * once it has finished.
 */
using FMOD;
using FMOD.Studio;
using Messaging;
using Messaging.EventSystem;
using System.Collections.Generic;
using UnityEngine;
using System;

[RequireComponent(typeof(Animation))]
public class OverworldCharacterAnimationController : MonoBehaviour
{
	/// <summary>
	/// How Update treats the current clip: PlayOnce crossfades and returns to Idle after one pass,
	/// Loop crossfades every frame, Transition tracks the root bone until the clip ends, and None
	/// is skipped. Imediate is acted on only inside Play(DefaultAnimation, ...).
	/// </summary>
	public enum AnimationType { PlayOnce, Loop, Transition, Imediate, None };
	/// <summary>
	/// These numeric values index m_AnimationList, so the Animation component's states must come in
	/// this order; for example, Walk (1) picks whichever clip name sits second in the list.
	/// </summary>
	public enum DefaultAnimation { Idle, Walk, LevelSuccess, LevelFail };
	private Animation                   m_Animation                     = null;
	/// <summary>
	/// Null until Start calls PrepareAnimationList; the Play overloads and Update read it, so they
	/// rely on Start having run.
	/// </summary>
	private List<string>                m_AnimationList                 = null;
	public Transform                    m_RootBone                      = null;
	public OverworldCharacterController m_CharacterController           = null;
    /// <summary>
    /// Created per traverse in ResolveTraverseSound, where each new traverse overwrites the
    /// reference; Update destroys it once it reports finished.
    /// </summary>
    FMOD_StudioEventEmitter		        m_TraverseEmitter				= null;
	[SerializeField]
    GameObject					        m_RootRefence				    = null;
	public List<TraverseAnimation>      m_TraverseAnimation             = null;
	[HideInInspector]
	public TraverseAnimation            m_LastTraverseAnimation         = null;
	/// <summary>
	/// Root bone world position, rewritten every frame while a traverse plays, so afterwards it
	/// holds the position from the last traversal frame; OnDrawGizmos draws it.
	/// </summary>
	private Vector3                     m_LastBoneRootPosition          = Vector3.zero;
	private AnimationType               m_CurrentAnimationType          = AnimationType.None;
	private string                      m_CurrentAnimation              = string.Empty;
	private Transform                   m_ParentOffset                  = null;
	/// <summary>
	/// Crossfade duration in seconds, used by every CrossFade call in Update.
	/// </summary>
	private float                       m_CrossfadeDamp                 = 0.2f;

	/// <summary>
	/// One entry per traverse: the collider that selects it, the character clip, accessory
	/// Animations that play a clip with the same name alongside it, and the sound.
	/// CalculateEventAnimOffset fills the start pose at Start.
	/// </summary>
	[Serializable]
	public class TraverseAnimation
	{
		public Collider             traverseCollider       = null;
		public AnimationClip        animationClip          = null;
		public Animation[]          accessories            = null;
		public FMODAsset            animationSound         = null;
		[HideInInspector]
		public Vector3              animStartPosition       = Vector3.zero;
		[HideInInspector]
		public Quaternion           animStartRotation       = Quaternion.identity;
	}

	void Awake()
	{
		MessagingManager.Instance.RegisterEvent( DefaultChannels.AUDIO, AudioEvent.SFX_TOGGLE, OnSFXToggle );
	}


	void OnDestroy()
	{
		MessagingManager.Instance.UnregisterEvent( DefaultChannels.AUDIO, AudioEvent.SFX_TOGGLE, OnSFXToggle );
	}

	void OnSFXToggle(SimpleEvent evt)
	{
		AudioEvent audioEvent = ( AudioEvent )evt;

		// Acts only on an existing emitter with an asset; while SFX is off, ResolveTraverseSound
		// creates no new emitter.
		if (m_TraverseEmitter != null && m_TraverseEmitter.asset != null)
		{
			if (audioEvent.m_IsOn )
				m_TraverseEmitter.SetPaused( false );
			else
				m_TraverseEmitter.SetPaused( true );
		}
	}

	void Start()
	{
		m_Animation = GetComponent<Animation>();
		m_CharacterController = GetComponent<OverworldCharacterController>();
		// Must run before index 0 is read below.
		PrepareAnimationList();
		m_CurrentAnimationType = AnimationType.None; 

		m_CurrentAnimation = m_AnimationList[0];

		// For NPCs nothing plays here, and the mode stays None, so Update leaves them alone until
		// something calls Play.
		if (!m_CharacterController.m_IsNPC)
        {
			this.animation.Play( m_CurrentAnimation );
		}
	}

	public void Play( string animationName, AnimationType animType = AnimationType.PlayOnce )
	{
		// An exact-match FindLast returns the name itself or null, so this acts as a membership
		// test; an unknown name leaves both clip and mode unchanged.
		string newAnimation = m_AnimationList.FindLast(item => item == animationName);
		if (!string.IsNullOrEmpty( newAnimation ))
		{
			m_CurrentAnimation = newAnimation;
			m_CurrentAnimationType = animType;
		}
	}

	/// <summary>
	/// Chooses the clip by index. The mode is derived only when animType is None: Idle and Walk
	/// loop, LevelSuccess and LevelFail play once. Any other animType leaves m_CurrentAnimationType
	/// as it was.
	/// </summary>
	public void Play( DefaultAnimation animation, AnimationType animType=AnimationType.None )
	{
		m_CurrentAnimation = m_AnimationList[( int )animation];
		if (animType.Equals( AnimationType.None ))
		{
			switch (animation)
			{
				case DefaultAnimation.Idle:
					m_CurrentAnimationType = AnimationType.Loop;
					break;
				case DefaultAnimation.Walk:
					m_CurrentAnimationType = AnimationType.Loop;
					break;
				case DefaultAnimation.LevelSuccess:
					m_CurrentAnimationType = AnimationType.PlayOnce;
					break;
				case DefaultAnimation.LevelFail:
					m_CurrentAnimationType = AnimationType.PlayOnce;
					break;
				default:
					break;
			}
		}

		// Rewind, Play and Sample apply the first frame's pose immediately, instead of waiting for
		// Update's crossfade.
		if (animType.Equals( AnimationType.Imediate ))
		{
			m_Animation.Rewind( m_CurrentAnimation );
			m_Animation.Play( m_CurrentAnimation );
			m_Animation.Sample();
		}
	}

	public void Sample()
	{
		this.animation.Play( m_CurrentAnimation );
		this.animation.Sample();
	}

	public TraverseAnimation GetTraverseAnimation( Collider traverseCollider )
	{
		// Returns the first entry whose collider equals the argument, or null.
		return m_TraverseAnimation.Find( item => item.traverseCollider.Equals( traverseCollider ) );
	}

	public void StopUpdate()
	{
		// With mode None, Update stops driving clips; Stop halts every playing state.
		m_CurrentAnimationType = AnimationType.None;
		this.animation.Stop();
	}

	public void PlayTraverseAnimation( Collider traverseCollider, GameObject parentOffset )
	{
		// The transform of parentOffset is read directly, so the caller must pass a live object.
		m_ParentOffset = parentOffset.transform;;

		TraverseAnimation traveserAnimation = m_TraverseAnimation.Find( item => item.traverseCollider.Equals( traverseCollider ) );

		if (traveserAnimation != null)
		{
			m_LastTraverseAnimation = traveserAnimation;
			m_CurrentAnimationType = AnimationType.Transition;
			m_CurrentAnimation = traveserAnimation.animationClip.name;
			m_Animation.Rewind( traveserAnimation.animationClip.name );
			// Samples the clip at time 0 so the pose snaps to its first frame before playback
			// starts; Update ends the Transition mode when the clip finishes.
			this.gameObject.SampleAnimation( traveserAnimation.animationClip, 0f );
			foreach (Animation anim in traveserAnimation.accessories)
			{
				if (anim != null)
				{
					if (m_ParentOffset != null)
					{
						anim.transform.localPosition = Vector3.zero;
						anim.transform.localRotation = Quaternion.identity;
					}

					// An accessory plays only if it holds a clip with the same name as the
					// character's traverse clip.
					AnimationClip clip = anim.GetClip( traveserAnimation.animationClip.name );
					if (clip != null)
					{
						anim.Rewind( traveserAnimation.animationClip.name );
						anim.Play( traveserAnimation.animationClip.name );
					}
				}
			}
			m_Animation.Play( traveserAnimation.animationClip.name );
			ResolveTraverseSound(traveserAnimation);
		}
	}

	private void ResolveTraverseSound(TraverseAnimation e)
    {
		if (!Audio.AudioManager.Instance.SfxIsOn)
		{
			return;
		}

		// The emitter is attached to m_RootRefence and replaces any earlier reference.
		m_TraverseEmitter = Audio.AudioManager.CreateEmitter( m_RootRefence, e.animationSound );
		Audio.AudioManager.Instance.PlaySfx( m_TraverseEmitter );
	}

	public void OnDrawGizmos()
	{
		Gizmos.DrawSphere( GetLastEndTraversePosition(), 0.1f);
	}

	public Vector3 GetLastEndTraversePosition()
	{
		return m_LastBoneRootPosition;
	}

	private void Stop()
	{
		Play( DefaultAnimation.Idle, AnimationType.None );
	}

	void Update()
	{
		switch (m_CurrentAnimationType)
		{
			case AnimationType.PlayOnce:
				// A normalizedTime above 1 means one full pass is done. The clip switches to the
				// Idle loop and dispatches the celebration end event, and the CrossFade below then
				// fades toward Idle.
				if (m_Animation[m_CurrentAnimation].normalizedTime > 1f)
				{
					Play( DefaultAnimation.Idle, AnimationType.None );
					MessagingManager.Instance.DispatchEvent( DefaultChannels.EXPLORER, OverworldNavigationEvent.CELEBRATION_ANIMATION_END, null );
				}
				m_Animation.CrossFade( m_CurrentAnimation, m_CrossfadeDamp );
				break;
			case AnimationType.Loop:
				m_Animation.CrossFade( m_CurrentAnimation, m_CrossfadeDamp );
				break;
			case AnimationType.Transition:
				m_LastBoneRootPosition = m_RootBone.position;
				if (m_Animation[m_CurrentAnimation].normalizedTime > 1f)
				{
					m_CurrentAnimationType = AnimationType.None;
					MessagingManager.Instance.DispatchEvent(DefaultChannels.TRAVERSE, OverworldNavigationEvent.TRAVERSE_ANIMATION_END, null);
					// After a traverse, the first list clip plays with StopAll and is sampled, so
					// the pose snaps back without blending; with the mode now None, Update does no
					// further crossfades.
					m_Animation.Play(m_AnimationList[0], PlayMode.StopAll );
					m_Animation.Sample();
				}
				break;
			case AnimationType.None:
				break;
			default:
				break;
		}

		// Once a destroyed component compares equal to null in Unity, this release runs only once
		// per emitter.
		if (m_TraverseEmitter != null && m_TraverseEmitter.HasFinished())
		{
			EventInstance instance = FMOD_StudioSystem.instance.GetEvent( m_TraverseEmitter.asset );
			instance.release();
			Destroy( m_TraverseEmitter );
		}
		 
	}


	void LateUpdate()
	{

	}

	private void PrepareAnimationList()
	{
		// Traverse clips are added first so the state walk below includes them; a clip whose name
		// already exists is not added again.
		foreach (TraverseAnimation anim in m_TraverseAnimation)
		{
			if (anim.animationClip != null && m_Animation.GetClip( anim.animationClip.name ) == null)
			{
				m_Animation.AddClip( anim.animationClip, anim.animationClip.name );
			}
		}

		m_AnimationList = new List<string>();
		// The enumeration order here fixes the indexes that DefaultAnimation and index 0 rely on.
		foreach (AnimationState state in this.animation)
		{
			m_AnimationList.Add( state.name );
			CalculateEventAnimOffset(state.clip);
		}

		AnimationPrewarm.PrewarmAnimations( this.animation );
	}

	/// <summary>
	/// For a clip that belongs to a traverse entry, this samples it at time 0 and records the root
	/// bone pose as that entry's start pose. It therefore changes the character's pose during
	/// Start.
	/// </summary>
	private void CalculateEventAnimOffset(AnimationClip anim)
	{
		TraverseAnimation animTraverse = m_TraverseAnimation.Find( item => item.animationClip != null && item.animationClip.Equals( anim ) );

		if (animTraverse != null)
		{
			AnimationClip clip = m_Animation[anim.name].clip;
			if (clip != null)
			{
				this.gameObject.SampleAnimation( clip, 0f );
				animTraverse.animStartPosition = m_RootBone.position;
				animTraverse.animStartRotation = m_RootBone.rotation;

				// The position stored last is the manager's global anim root plus the bone's local
				// position.
				animTraverse.animStartPosition = m_CharacterController.m_CharacterManager.GetRootGlobalAnimPosition() + m_RootBone.localPosition;


			}
		}

	}
}
