/*
 * Applies camera effects when a camera-mode trigger event names a target monster that the player
 * is looking at. HandleTrigger maps the event's trigger type to a shake, a punch, a tweened turn
 * or an instant rotation. For the random types it picks left or right with a coin flip. Every
 * effect first clears the incremental score in CameraGameManager, and turns and rotations change
 * yaw through the CameraController that is required on the same object.
 */
using UnityEngine;
using Messaging;
using Messaging.EventSystem;
using CameraGame;


[RequireComponent(typeof(CameraController))]
public class CameraShakeManager : MonoBehaviour
{
	[Header("Shake")]
	public float m_ShakeIntensity = 0.2f;
	public float m_ShakeDuration = 0.5f;
	
	[Header("Punch")]
	public float m_PunchIntensity = 1.0f;
	public float m_PunchDuration = 0.5f;
	
	[Header("Turn Right")]
	public float m_TurnRightMin = 2f;
	public float m_TurnRightMax = 5f;

    [Header("Turn Left")]
    public float m_TurnLeftMin = 2f;
    public float m_TurnLeftMax = 5f;

    [Header("Fast Rotate Right")]
    public float m_RotateAngleRightMin = 15f;
    public float m_RotateAngleRightMax = 30f;

    [Header("Fast Rotate Left")]
    public float m_RotateAngleLeftMin = -15f;
    public float m_RotateAngleLeftMax = -30f;

    CameraController m_CameraController;

	
	void Awake() {
		m_CameraController = GetComponent<CameraController>();
		
		MessagingManager.Instance.RegisterEvent(DefaultChannels.CAMERA_MODE_TRIGGERS, CameraModeNormalTriggerEvent.CAMERA_MODE_TRIGGER_EVENT, HandleTrigger);
	}
	
	void OnDestroy() {
		MessagingManager.Instance.UnregisterEvent(DefaultChannels.CAMERA_MODE_TRIGGERS, CameraModeNormalTriggerEvent.CAMERA_MODE_TRIGGER_EVENT, HandleTrigger);
	}

	void HandleTrigger(SimpleEvent e)
	{
		var evt = (CameraModeNormalTriggerEvent)e;
		if(evt.m_TargetMonster != null)
		{
			// Integer Random.Range excludes the upper bound, so rand is 0 or 1, an even split
			// between left and right.
			var rand = Random.Range(0, 2);

      if (MonsterManager.Instance.IsPlayerLookingAtMonster(evt.m_TargetMonster.gameObject))
      {
        switch (evt.m_TriggerType)
        {
          case TriggerObject.TriggerType.CAMERA_SHAKE:
            CameraShake();
            break;
          case TriggerObject.TriggerType.CAMERA_PUNCH:
            CameraPunch();
            break;
          case TriggerObject.TriggerType.CAMERA_TURN_RIGHT:
            CameraTurnRight();
            break;
          case TriggerObject.TriggerType.CAMERA_TURN_LEFT:
            CameraTurnLeft();
            break;
          case TriggerObject.TriggerType.CAMERA_TURN_RANDOM:
            if (rand == 0)
              CameraTurnLeft();
            else
              CameraTurnRight();
            break;
          case TriggerObject.TriggerType.CAMERA_ROTATE_RIGHT:
            CameraRotateRightAngle();
            break;
          case TriggerObject.TriggerType.CAMERA_ROTATE_LEFT:
            CameraRotateLeftAngle();
            break;
          case TriggerObject.TriggerType.CAMERA_ROTATE_RANDOM:
            if (rand == 0)
              CameraRotateLeftAngle();
            else
              CameraRotateRightAngle();
            break;
          default:
            break;
        }
      }
		}
	}

	void CameraShake ()
	{
		CameraGameManager.Instance.ClearIncrementalScore();
		// Stopping the named tween first keeps repeated triggers from stacking shakes; the punch
		// and the turns do the same under their own names.
		iTween.StopByName("CameraShake");

		// Shakes by up to m_ShakeIntensity on each axis for m_ShakeDuration seconds, regardless of
		// time scale.
		iTween.ShakePosition(this.gameObject, iTween.Hash(
			"name", "CameraShake",
			"amount", Vector3.one * m_ShakeIntensity,
			"time", m_ShakeDuration,
			"ignoretimescale", true
		));
	}

	void CameraPunch ()
	{
		CameraGameManager.Instance.ClearIncrementalScore();
		iTween.StopByName("CameraPunch");

		// The punch moves along the y axis only.
		iTween.PunchPosition(this.gameObject, iTween.Hash(
			"name", "CameraPunch",
			"amount", new Vector3(0, m_PunchIntensity, 0),
			"time", m_PunchDuration,
			"ignoretimescale", true
		));
	}

	void CameraTurnRight ()
	{
		CameraGameManager.Instance.ClearIncrementalScore();
		iTween.StopByName("CameraTurnRight");

		// Tweens a yaw value from 0 to a random 2..5 degrees (by default) over 0.5 seconds with
		// ease-out, and calls TweenRotation on each update.
		iTween.ValueTo(this.gameObject, iTween.Hash(
			"name", "CameraTurnRight",
			"from", Vector3.zero,
			"to", new Vector3(0.0f, Random.Range(m_TurnRightMin, m_TurnRightMax), 0.0f),
			"time", 0.5f,
			"easetype", iTween.EaseType.easeOutSine,
			"onupdate", "TweenRotation",
			"ignoretimescale", false
		));
	}

	void CameraTurnLeft ()
	{
		CameraGameManager.Instance.ClearIncrementalScore();
		iTween.StopByName("CameraTurnLeft");

		// Mirrors CameraTurnRight with a negated yaw, between -5 and -2 degrees by default, and
		// leaves ignoretimescale unset.
		iTween.ValueTo(this.gameObject, iTween.Hash(
			"name", "CameraTurnLeft",
			"from", Vector3.zero,
			"to", new Vector3(0.0f, -Random.Range(m_TurnLeftMin, m_TurnLeftMax), 0.0f),
			"time", 0.5f,
			"easetype", iTween.EaseType.easeOutSine,
			"onupdate", "TweenRotation"
		));
	}

  void CameraRotateRightAngle ()
  {
    CameraGameManager.Instance.ClearIncrementalScore();
    // Unlike the turns, rotations are applied at once through AddRotation with no tween; the
    // defaults give 15..30 degrees.
    Vector3 angle = new Vector3(0.0f, Random.Range(m_RotateAngleRightMin, m_RotateAngleRightMax), 0.0f);
    m_CameraController.AddRotation(angle);
  }

  void CameraRotateLeftAngle ()
  {
    CameraGameManager.Instance.ClearIncrementalScore();
    Vector3 angle = new Vector3(0.0f, Random.Range(m_RotateAngleLeftMin, m_RotateAngleLeftMax), 0.0f);
    m_CameraController.AddRotation(angle);
  }

	void TweenRotation(Vector3 value)
	{
		// On every update this receives the tween's current value, which grows from zero to the
		// target.
		m_CameraController.AddRotation(value);
	}
}
