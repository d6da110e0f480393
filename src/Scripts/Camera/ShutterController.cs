using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// The camera's shutter (on the shutter prefab under the main camera). StartShutter closes it, takes the picture
/// while it is closed (ShutterDoTakePicture, called once and then cleared, as the screen adds the picture of each
/// shot to it), opens it again and tells ShutterFinished.
/// It runs in unscaled time: the camera screen stops the game (timeScale 0) during the shot.
/// </summary>
public class ShutterController : MonoBehaviour
{
	public Action ShutterDoTakePicture;
	public Action ShutterFinished;

	[SerializeField]
	private float m_CloseDuration = 0.1f;
	[SerializeField]
	private float m_OpenDuration = 0.2f;

	public void StartShutter()
	{
		StartCoroutine(Shutter());
	}

	IEnumerator Shutter()
	{
		yield return StartCoroutine(Util.UnpausedWaitForSeconds(m_CloseDuration));

		Action takePicture = ShutterDoTakePicture;
		ShutterDoTakePicture = null;
		if (takePicture != null)
		{
			takePicture();
		}

		yield return StartCoroutine(Util.UnpausedWaitForSeconds(m_OpenDuration));

		if (ShutterFinished != null)
		{
			ShutterFinished();
		}
	}
}
