/*
 * Plays a character's sound effects through AudioManager, with one emitter each for footsteps,
 * token cheer, token fail, a three-part intro and a two-part ending. Awake copies the event asset
 * of each emitter assigned in the Inspector into its paired asset field. Each Play method creates
 * an emitter from that stored asset when its emitter slot is empty. It then plays the emitter only
 * if both the emitter and its asset are non-null. The intro calls hand over from one part to the
 * next by stopping the previous emitter, so they are meant to run in the order start, loop, end.
 */
using Audio;
using UnityEngine;

public class CharacterSoundController : MonoBehaviour 
{
    [SerializeField]
    private FMOD_StudioEventEmitter m_FootSoundEmitter;
    /// <summary>
    /// Filled in Awake from the serialized emitter; it stays null when no emitter is assigned, and
    /// the same holds for every asset field below.
    /// </summary>
    private FMODAsset m_FootSoundAsset;

    [SerializeField]
    private FMOD_StudioEventEmitter m_TokenCheerEmitter;
    private FMODAsset m_TokenCheerAsset;

    [SerializeField]
    private FMOD_StudioEventEmitter m_TokenFailEmitter;
    private FMODAsset m_TokenFailAsset;

    [SerializeField]
    private FMOD_StudioEventEmitter m_IntroEmitterStart;
    private FMODAsset m_IntroStartAsset;

    [SerializeField]
    private FMOD_StudioEventEmitter m_IntroEmitterLoop;
    private FMODAsset m_IntroLoopAsset;

    [SerializeField]
    private FMOD_StudioEventEmitter m_IntroEmitterEnd;
    private FMODAsset m_IntroEndAsset;

    [SerializeField]
    private FMOD_StudioEventEmitter m_EndingEmitterExit;
    private FMODAsset m_EndingExitAsset;

    [SerializeField]
    private FMOD_StudioEventEmitter m_EndingEmitterLoop;
    private FMODAsset m_EndingLoopAsset;

	public void Awake()
	{
        // Awake runs before any Play call, so the lazy creation in the Play methods has an asset
        // to build from; each pair is independent, so the order of these calls does not matter.
        ExtractAssetSound(ref m_FootSoundAsset, ref m_FootSoundEmitter);
        ExtractAssetSound(ref m_TokenCheerAsset, ref m_TokenCheerEmitter);
        ExtractAssetSound(ref m_TokenFailAsset, ref m_TokenFailEmitter);

        ExtractAssetSound(ref m_IntroStartAsset, ref m_IntroEmitterStart);
        ExtractAssetSound(ref m_IntroLoopAsset, ref m_IntroEmitterLoop);
        ExtractAssetSound(ref m_IntroEndAsset, ref m_IntroEmitterEnd);

        ExtractAssetSound(ref m_EndingExitAsset, ref m_EndingEmitterExit);
        ExtractAssetSound(ref m_EndingLoopAsset, ref m_EndingEmitterLoop);
    }

    /// <summary>
    /// Only asset is written, even though both are passed by ref; when the emitter slot is empty
    /// the asset keeps its previous value.
    /// </summary>
    private void ExtractAssetSound(ref FMODAsset asset, ref FMOD_StudioEventEmitter emitter)
    {
        if (emitter != null)
        {
            asset = emitter.asset;
        }
    }

	public void PlayFootStep()
	{
        // Unity's null comparison also treats a destroyed emitter as null, so an emitter removed
        // since Awake is rebuilt from the stored asset.
        if (m_FootSoundEmitter == null)
        {
            m_FootSoundEmitter = AudioManager.CreateEmitter(gameObject, m_FootSoundAsset);
        }

        // Skips playback when creation produced no emitter, or an emitter with no event asset.
        if (null != m_FootSoundEmitter
            && null != m_FootSoundEmitter.asset)
        {
            AudioManager.Instance.PlaySfx(m_FootSoundEmitter);
        }
	}

    public void PlayTokenDiscoveryAudio()
    {
        if (m_TokenCheerEmitter == null)
        {
            m_TokenCheerEmitter = AudioManager.CreateEmitter(gameObject, m_TokenCheerAsset);
        }

        if (null != m_TokenCheerEmitter
            && null != m_TokenCheerEmitter.asset)
        {
            AudioManager.Instance.PlaySfx(m_TokenCheerEmitter);
        }
    }

    public void PlayTokenFailAudio()
    {
        if (m_TokenFailEmitter == null)
        {
            m_TokenFailEmitter = AudioManager.CreateEmitter(gameObject, m_TokenFailAsset);
        }

        if (null != m_TokenFailEmitter
            && null != m_TokenFailEmitter.asset)
        {
            AudioManager.Instance.PlaySfx(m_TokenFailEmitter);
        }
    }

    public void PlayAnimationIntroStart()
    {
        if (m_IntroEmitterStart == null)
        {
            m_IntroEmitterStart = AudioManager.CreateEmitter(gameObject, m_IntroStartAsset);
        }

        if (null != m_IntroEmitterStart
            && null != m_IntroEmitterStart.asset)
        {
            AudioManager.Instance.PlaySfx(m_IntroEmitterStart);
        }
    }

    public void PlayAnimationIntroLoop()
    {
        if (m_IntroEmitterLoop == null)
        {
            m_IntroEmitterLoop = AudioManager.CreateEmitter(gameObject, m_IntroLoopAsset);
        }

        if (null != m_IntroEmitterLoop
            && null != m_IntroEmitterLoop.asset)
        {
            // Ends the intro start sound before the loop begins; this needs m_IntroEmitterStart to
            // be assigned in the Inspector or created by an earlier PlayAnimationIntroStart call.
            m_IntroEmitterStart.Stop();
            AudioManager.Instance.PlaySfx(m_IntroEmitterLoop);
        }
    }

    public void PlayAnimationIntroEnd()
    {
        if (m_IntroEmitterEnd == null)
        {
            m_IntroEmitterEnd = AudioManager.CreateEmitter(gameObject, m_IntroEndAsset);
        }

        if (null != m_IntroEmitterEnd
            && null != m_IntroEmitterEnd.asset)
        {
            // Hands over from the loop to the end sound; this needs m_IntroEmitterLoop to have
            // been set by PlayAnimationIntroLoop or in the Inspector.
            m_IntroEmitterLoop.Stop();
            AudioManager.Instance.PlaySfx(m_IntroEmitterEnd);
        }
    }

    public void PlayAnimationEndingExit()
    {
        if (m_EndingEmitterExit == null)
        {
            m_EndingEmitterExit = AudioManager.CreateEmitter(gameObject, m_EndingExitAsset);
        }

        if (null != m_EndingEmitterExit
            && null != m_EndingEmitterExit.asset)
        {
            // Stops any earlier playback of this same emitter before starting it again.
            m_EndingEmitterExit.Stop();
            AudioManager.Instance.PlaySfx(m_EndingEmitterExit);
        }
    }

    public void PlayAnimationEndingLoop()
    {
        if (m_EndingEmitterLoop == null)
        {
            m_EndingEmitterLoop = AudioManager.CreateEmitter(gameObject, m_EndingLoopAsset);
        }

        if (null != m_EndingEmitterLoop
            && null != m_EndingEmitterLoop.asset)
        {
            // Stops the loop emitter's own earlier playback before starting it again, the same as
            // the exit sound.
            m_EndingEmitterLoop.Stop();
            AudioManager.Instance.PlaySfx(m_EndingEmitterLoop);
        }
    }
}
