/*
 * Plays a footstep whenever the object's height crosses down through m_FootEmitterDelimiter, by
 * comparing this frame's y with the y stored on the previous frame. The emitter is built from the
 * serialized asset in Start and rebuilt on demand if it is missing.
 */
using Audio;
using UnityEngine;

public class FootSoundEmitter : MonoBehaviour
{
    private FMOD_StudioEventEmitter footSoundEmitter;

    [SerializeField]
    private FMODAsset asset;

    [SerializeField]
    private float m_FootEmitterDelimiter = 0.4f;

    private float previousPosition;

    void Start()
    {
        footSoundEmitter = AudioManager.CreateEmitter(gameObject, asset);
    }

	public void PlayFootSound()
    {
        if (footSoundEmitter == null)
        {
            footSoundEmitter = AudioManager.CreateEmitter(gameObject, asset);
        }

		if (asset != null)
		{
			AudioManager.Instance.PlaySfx(footSoundEmitter);
		}
	}

    void Update()
    {
        float currentPosition = transform.position.y;

        // Only a downward crossing plays a step: with a limit of 0.4, y going from 0.5 to 0.3
        // plays once, and staying at 0.3 plays nothing more.
        if (previousPosition > m_FootEmitterDelimiter
            && currentPosition <= m_FootEmitterDelimiter)
        {
            PlayFootSound();
        }

        previousPosition = currentPosition;
    }
}
