/*
 * Runs one overworld map token: its token and monster animations, shadow fade, particle unlock,
 * audio and level info popup. InitTokenController binds a LevelInfo to the popup. PlayActivate
 * starts the unlock sequence; Update then waits for the animations (and the particle time, if
 * enabled) before PlayActivateComplete invokes the callback and calls PlayLoop. PlayLoop is public
 * and can also be called on its own. Trigger enter and exit by the main character show or hide the
 * popup and effects and report the active token; rug tokens instead run their own activate, loop
 * and deactivate cycle in Update.
 */
using System;
using UnityEngine;

using Audio;
using Messaging;
using Messaging.EventSystem;

using OverGame;

public class TokenController : MonoBehaviour 
{
	/// <summary>
	/// TOKEN_1 to TOKEN_10 are 0 to 9 and COUNT is 10; the special values after it (NONE through
	/// TRANSITION_NEXT) are 11 to 14.
	/// </summary>
	public enum TokenNumber
	{
		TOKEN_1 = 0,
		TOKEN_2,
		TOKEN_3,
		TOKEN_4,
		TOKEN_5,
		TOKEN_6,
		TOKEN_7,
		TOKEN_8,
		TOKEN_9,
		TOKEN_10,
		COUNT,
		NONE,
		TUTORIAL,
		TRANSITION_PREV,
		TRANSITION_NEXT
	}
	                                              
	private const float TOKEN_SHADOW_FADE_IN_DURATION = 1.0f;
	private const float TOKEN_SHADOW_INTENSITY = 2.0f;

	[HideInInspector]
	public LevelInfo m_LevelInfo;

	public TokenNumber m_TokenNumber;

	public InfoPopupController m_InfoPopupController; 
	public GameObject m_CameraTrigger;

	[HideInInspector]
	public LevelInfoPopupController m_LevelInfoPopupController;

	private bool m_HidePopup;
	/// <summary>
	/// The setter shows or hides the popup object at once. OnTriggerEnter reads the flag so a
	/// hidden popup is not reopened.
	/// </summary>
	public bool HidePopup
	{
		get
		{
			return m_HidePopup;
		}
		set
		{
			m_HidePopup = value;
			m_InfoPopupController.gameObject.SetActive (!m_HidePopup);
		}
	}

	// Audio
	[Header("Fmod")]
	public FMODAsset m_TokenActiveAsset;
	public FMODAsset m_TokenLoopAsset;	
	public FMODAsset m_TokenStartAsset;
	
	/// <summary>
	/// Emitters are created on first play from their asset and reused afterward.
	/// </summary>
	private FMOD_StudioEventEmitter m_TokenActiveEmitter;
	private FMOD_StudioEventEmitter m_TokenLoopEmitter;
	private FMOD_StudioEventEmitter m_TokenStartEmitter;

	// Respawn Points
	[Header("Respawn Points")]
	public GameObject m_MainRespawnPoint;
	public GameObject m_SecondaryRespawnPoint;

	// Token Object
	[Header("Token Object")]
	public Animation m_Token;
	public bool m_IsRug;
	public AnimationClip m_ClipTokenActivate;
	public AnimationClip m_ClipTokenLoop;
	public AnimationClip m_ClipTokenDeactivate;
	public MeshRenderer m_TokenShadow;
	public GameObject m_TokenFX;
	public float m_TokenShadowStartTime;

	// Monster Object
	[Header("Monster Object")]
	public Animation m_Monster;
	public AnimationClip m_ClipMonsterActivate;
	public AnimationClip m_ClipMonsterLoop;

	// Unlock using Camera path
	[Header("Unlock using Camera path")]
	public bool m_TokenPathUnlockEnabled;
	public float m_TokenPositionOnPath;

	// Unlock using Particules
	[Header("Unlock using Particules")]
	public bool m_TokenParticleUnlockEnabled;
	public Animator m_TokenParticleAnimator;
	/// <summary>
	/// During activation with particle unlock, Update waits this many seconds before checking the
	/// animations.
	/// </summary>
	public float m_TokenParticleTimeDuration = 3.0f;
	private float m_TimeCounter;

	[HideInInspector]
	public Action m_AnimationCompleteCallback;

	/// <summary>
	/// True while the main character stands in the trigger.
	/// </summary>
	private bool m_Active = false;
	private bool m_IsRugActive = false;
	private bool m_IsPlayingActivate = false;
	/// <summary>
	/// Set by PlayActivate so PlayLoop leaves the shadow to the fade-in instead of setting it to
	/// full.
	/// </summary>
	private bool m_NewUnlockedLevel = false;

	/// <summary>
	/// Event id that SceneController listens for to load this token's level.
	/// </summary>
	public static readonly int LOAD_LEVEL_MESSAGE = MessagingManager.Hash("loadLevel");

	/// <summary>
	/// Stops any autoplay so nothing moves before activation or the loop is chosen.
	/// </summary>
	void Awake ()
	{
		if (m_Token != null) {
			m_Token.Stop ();
		}

		if (m_Monster != null) {
			m_Monster.Stop ();
		}
	}

	public void InitTokenController (LevelInfo level)
	{
		m_LevelInfo = level;
		m_LevelInfoPopupController = m_InfoPopupController as LevelInfoPopupController;
		if (m_LevelInfoPopupController != null) {
			m_LevelInfoPopupController.m_PlatformLevelInfo = level;
		}
		m_InfoPopupController.InitPopupInfo();
		PrewarmAnimations();
	}

	private void PrewarmAnimations ()
	{
		if (m_Token != null) {
			AnimationPrewarm.PrewarmAnimations(m_Token);
		}
		if (m_Monster != null) {
			AnimationPrewarm.PrewarmAnimations(m_Monster);
		}
	}

	void Update()
	{
		if (m_IsRug && m_IsRugActive) 
		{
			// While the character stays, once the activate clip passes its end the rug switches to
			// the loop clip.
			if (m_Active && m_Token.IsPlaying(m_ClipTokenActivate.name) && m_Token[m_ClipTokenActivate.name].normalizedTime > 1.0f) 
			{
				m_Token.Stop(m_ClipTokenActivate.name);
				m_Token.Play (m_ClipTokenLoop.name);
			}
			if (!m_Active)
			{
				//use Or cause i use the rug in both the unlock and alrleday unlock case
				if (m_Token[m_ClipTokenLoop.name].normalizedTime >= 1.0f || m_Token[m_ClipTokenActivate.name].normalizedTime >= 1.0f) 
				{
					RugDeactivate();
				}
			}
		}
		else
		{
			if (m_IsPlayingActivate) // First time in the level
			{
				// With particle unlock, the first m_TokenParticleTimeDuration seconds are only
				// counted.
				if (m_TokenParticleUnlockEnabled && m_TimeCounter < m_TokenParticleTimeDuration)
				{
					m_TimeCounter += Time.deltaTime;
				}
				else if ((m_Token == null || m_Monster == null) || (!m_Token.animation.isPlaying && !m_Monster.animation.isPlaying)) 
				{
					PlayActivateComplete ();
				}
			}
			else if (m_ClipMonsterLoop != null && m_Monster.IsPlaying(m_ClipMonsterLoop.name)) // Infinite monster/token animation
			{
				// Each time the monster loop passes its end, its time is reset to 0 and the loop
				// audio replays, so the sound restarts each cycle.
				if (m_Monster[m_ClipMonsterLoop.name].normalizedTime > 1) 
				{
					m_Monster[m_ClipMonsterLoop.name].normalizedTime = 0;
					PlayLoopTokenAudio();
				}
				
				if (m_ClipTokenLoop != null)
				{
					// Copies the monster's loop time into the token's loop clip to keep the two in
					// phase.
					m_Token[m_ClipTokenLoop.name].normalizedTime = m_Monster[m_ClipMonsterLoop.name].normalizedTime;
				}
			}
		}
	}

	public void PlayActivate ()
	{
		m_NewUnlockedLevel = true;

		// Rugs skip the unlock animations: the callback fires at once and PlayLoop returns early
		// for them.
		if (m_IsRug)
		{
			PlayActivateComplete();
		}
		else
		{
			if (m_ClipTokenActivate != null) 
			{
				m_ClipTokenActivate.wrapMode = WrapMode.Once;
				m_Token.clip = m_ClipTokenActivate;
				m_Token.Play ();
			}
			
			if (m_ClipMonsterActivate) 
			{
				m_ClipMonsterActivate.wrapMode = WrapMode.Once;
				m_Monster.clip = m_ClipMonsterActivate;
				m_Monster.Play ();
			}

			if (m_TokenParticleUnlockEnabled)
			{
				m_TokenParticleAnimator.SetTrigger ("Unlock");
			}
			// Set after the clips start; from the next frame Update watches for their end.
			m_IsPlayingActivate = true;
			ShowShadow ();
			PlayActiveTokenAudio ();
		}
	}

	private void PlayActivateComplete ()
	{
		m_IsPlayingActivate = false;
		m_AnimationCompleteCallback.Invoke();
		m_AnimationCompleteCallback = null;
		PlayLoop ();
	}

	private void RugActivate()
	{
		m_IsRugActive = true;
		m_Token.Play(m_ClipTokenActivate.name);
	}

	private void RugDeactivate()
	{
		m_IsRugActive = false;
		m_Token.Play (m_ClipTokenDeactivate.name);
	}

	private void ShowShadow ()
	{
		if (m_TokenShadow != null)
		{
			// Fades the shader's _Fading value from 0 to 2 over 1 s, after a delay of
			// m_TokenShadowStartTime, with ease-in sine.
			iTween.ValueTo (m_TokenShadow.gameObject, iTween.Hash (
				"from", 0, 
				"to", TOKEN_SHADOW_INTENSITY, 
				"time", TOKEN_SHADOW_FADE_IN_DURATION, 
				"delay", m_TokenShadowStartTime,
				"easetype", iTween.EaseType.easeInSine,
				"onupdate", "UpdateShadowIntensity",
				"onupdatetarget", this.gameObject));
		}
	}

	private void UpdateShadowIntensity (float value)
	{
		m_TokenShadow.material.SetFloat ("_Fading", value);
	}

	public void PlayLoop ()
	{
		if (m_IsRug)
		{
			return;
		}

		if (m_ClipTokenLoop != null) 
		{
			m_ClipTokenLoop.wrapMode = WrapMode.Loop;
			m_Token.clip = m_ClipTokenLoop;
			m_Token.Play();
		}
		if (m_ClipMonsterLoop != null) 
		{
			m_ClipMonsterLoop.wrapMode = WrapMode.Loop;
			m_Monster.clip = m_ClipMonsterLoop;
			m_Monster.Play();
		}
		
		if (m_CameraTrigger != null) 
		{
			m_CameraTrigger.SetActive(true);
		}

		// Tokens that were not just unlocked get the full shadow at once; a new unlock relies on
		// the fade from ShowShadow.
		if (!m_NewUnlockedLevel && m_TokenShadow)
		{
			UpdateShadowIntensity (TOKEN_SHADOW_INTENSITY);
		}

		if (m_TokenParticleUnlockEnabled)
		{
			// The particle object is hidden once the loop starts.
			m_TokenParticleAnimator.gameObject.SetActive(false);
		}

		PlayLoopTokenAudio ();
	}

	public void PlayLoopTokenAudio()
	{
		if (m_TokenLoopEmitter == null && m_TokenLoopAsset != null)
		{
			m_TokenLoopEmitter = AudioManager.CreateEmitter(gameObject, m_TokenLoopAsset);
		}
		if (null != m_TokenLoopEmitter)
		{
			AudioManager.Instance.PlaySfx(m_TokenLoopEmitter);
		}
	}

	public void PlayActiveTokenAudio ()
	{
		if (m_TokenActiveEmitter == null && m_TokenActiveAsset != null )
		{
			m_TokenActiveEmitter = AudioManager.CreateEmitter(gameObject, m_TokenActiveAsset);
		}
		if (null != m_TokenActiveEmitter)
		{
			AudioManager.Instance.PlaySfx(m_TokenActiveEmitter);
		}
	}

	private void PlayTokenStartAudio ()
	{
		if (m_TokenStartEmitter == null && m_TokenStartAsset != null)
		{
			m_TokenStartEmitter = AudioManager.CreateEmitter (gameObject, m_TokenStartAsset);
		}
		if (m_TokenStartEmitter != null)
		{
			AudioManager.Instance.PlaySfx (m_TokenStartEmitter);
		}
	}

	public void StopAnimation()
	{
		if (m_ClipTokenActivate != null) 
		{
			m_ClipTokenActivate.wrapMode = WrapMode.Once;
			m_Token.clip = m_ClipTokenActivate;
			// Play, Rewind, Sample, then Stop poses the object at the activate clip's first frame
			// and halts it there.
			m_Token.Play();
			m_Token.Rewind();
			m_Token.Sample();
			m_Token.Stop();
		}
		
		if (m_ClipMonsterActivate != null) 
		{
			m_ClipMonsterActivate.wrapMode = WrapMode.Once;
			m_Monster.clip = m_ClipMonsterActivate;
			m_Monster.Play();
			m_Monster.Rewind();
			m_Monster.Sample();
			m_Monster.Stop();
		}
	}

	public void TurnoffPopup () {
		m_InfoPopupController.gameObject.SetActive (false);
	}

	void OnTriggerEnter(Collider other)
	{
		OverworldCharacterController overworld = other.gameObject.GetComponent<OverworldCharacterController>();
		// Only the main character activates the token.
		if(overworld != null && overworld.m_MainCharacter)
		{
			m_Active = true;
			MapManager.Instance.SetCurrentActiveToken(m_TokenNumber);
            MessagingManager.Instance.DispatchEvent(DefaultChannels.AUDIO, AudioEvent.CHARACTER_MOVEMENT_ENDED, new AudioEvent (m_LevelInfo));

			// Locked levels still set the active token and send the audio event, but get no popup,
			// effects or start sound.
			if (m_LevelInfo != null && !m_LevelInfo.m_LevelState.Equals (LevelInfo.LevelState.LOCKED)) 
			{
				if (!m_HidePopup)
				{
					m_InfoPopupController.gameObject.SetActive (true);
				}
				// Level popups refresh playability from the area's cog count; other popups save
				// this token as the last visited instead.
				if (null != m_LevelInfoPopupController)
				{
					m_LevelInfoPopupController.UpdatePlayability (MapManager.Instance.GetCurrentAreaManager ().GetAreaCogsCount ());
				}
				else
				{
					MapManager.Instance.SaveLastVisitedToken (m_TokenNumber, MapManager.Instance.GetCurrentAreaManager ().m_AreaDescriptor.m_MapType);
				}
				if (m_TokenFX != null)
				{
					m_TokenFX.SetActive(true);
				}
				PlayTokenStartAudio();
			}
			
			// m_LevelInfo is read here without the null check above, so TRANSITION_NEXT tokens
			// need one. An unfinished level triggers the game end sequence.
			if (m_TokenNumber.Equals(TokenNumber.TRANSITION_NEXT) && !m_LevelInfo.m_LevelState.Equals (LevelInfo.LevelState.FINISHED))
			{
                MessagingManager.Instance.DispatchEvent (DefaultChannels.EXPLORER, ScriptedSequenceEvent.GAME_END_SEQUENCE, null);
			}

			if(m_IsRug)
			{
				RugActivate();
			}
		}
	}

	void OnTriggerExit(Collider other)
	{
        OverworldCharacterController overworld = other.gameObject.GetComponent<OverworldCharacterController>();
        if (overworld != null && overworld.m_MainCharacter)
		{
			m_Active = false;
			
			if (m_LevelInfo != null && !m_LevelInfo.m_LevelState.Equals (LevelInfo.LevelState.LOCKED)) 
			{
				m_InfoPopupController.HidePopup ();
				if (m_TokenFX != null)
				{
					m_TokenFX.SetActive(false);
				}
			}

			if (m_IsRug)
			{
				// Wraps the loop time into [0, 1) so Update waits for the current cycle to end.
				// Example: 3.4 becomes 0.4, and deactivation follows when it reaches 1.
				m_Token[m_ClipTokenLoop.name].normalizedTime %= 1;
			}
		}
	}
}
