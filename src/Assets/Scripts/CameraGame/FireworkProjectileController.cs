/*
 * Dispatches FIREWORK_EXPLOSION_ENDED on the camera game channel, with this object as the event's
 * argument, whenever AscendEnded is called.
 */
using UnityEngine;
using Messaging;
using Messaging.EventSystem;

public class FireWorkProjectileController : MonoBehaviour
{

	public void AscendEnded()
	{
		MessagingManager.Instance.DispatchEvent(DefaultChannels.CAMERA_GAME, CameraEvent.FIREWORK_EXPLOSION_ENDED, new SimpleEvent(this.gameObject));
	}

}
