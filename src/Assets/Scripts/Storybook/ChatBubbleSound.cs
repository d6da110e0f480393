/*
 * Plays the chat popup sound effect through the audio manager when called.
 */
using UnityEngine;

public class ChatBubbleSound : MonoBehaviour 
{
	public void PlayChatSound()
	{
		Audio.AudioManager.Instance.PlaySfx(Audio.AudioFMODEvents.SFX.CHAT_POPUP);
	}
}
