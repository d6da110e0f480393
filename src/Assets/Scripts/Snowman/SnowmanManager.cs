/*
 * Runs the snowman hunt driven by camera-mode environment triggers. On ENVIRONMENT_CHANGE_START
 * the wave index advances and one snowman of that wave is picked at random to hold the yeti, whose
 * position is queued on the snowman game channel. On ENVIRONMENT_CHANGE_END all snowmen are hidden
 * with their tracks off, the monster is hidden, the current wave appears and the compass is turned
 * off. Breaking the right snowman brings the monster back and turns the compass on, and Update
 * passes taps on snowman colliders to the snowman hit.
 */
using UnityEngine;
using System.Collections.Generic;
using FindingMonstersSaveManager;

public class SnowmanManager : MonoBehaviour 
{
	[SerializeField]
	private MonsterController m_MonsterPlaying = null;

	[SerializeField]
	private List<SnowmanWave> 	m_Waves = null;
	private List<SnowmanController>	m_AllSnowmans = null;
	private int	m_SnowmanMask;

	/// <summary>
	/// Starts at -1 so the first START trigger selects wave 0; ActivateSnowmans indexes with it, so
	/// a START must come before an END.
	/// </summary>
	private int m_CurrentWave = -1;
	
	void Awake()
	{
		m_AllSnowmans = new List<SnowmanController>();
		// Bit for the snowman layer, so the tap raycast ignores other colliders.
		m_SnowmanMask = 1 << LayerMask.NameToLayer(Layers.Snowman);

		Messaging.MessagingManager.Instance.RegisterEvent(Messaging.DefaultChannels.CAMERA_MODE_TRIGGERS,
		                                                  Messaging.EventSystem.CameraModeNormalTriggerEvent.CAMERA_MODE_TRIGGER_EVENT,
		                                                  SpawnSnowmans);

		// A snowman listed in several waves is collected once, so it is subscribed and hidden
		// once.
		foreach(SnowmanWave wave in m_Waves)
		{
			foreach(SnowmanController snow in wave.m_SnowmansInWave)
			{
				if(!m_AllSnowmans.Contains(snow))
				{
					m_AllSnowmans.Add(snow);
				}
			}
		}

		foreach(SnowmanController snow in m_AllSnowmans)
		{
			if(snow.RightSnowmanBroken == null)
			{
				snow.RightSnowmanBroken += RightSnowmanDestroyed;
			}
		}
	}

	private void DestroyAllSnowmans()
	{
		foreach(SnowmanController snow in m_AllSnowmans)
		{
			if(snow.RightSnowmanBroken != null)
			{
				snow.HideSnowman();
			}
		}
	}

	private void SpawnSnowmans(Messaging.EventSystem.SimpleEvent evt)
	{
		var triggerEvt = (Messaging.EventSystem.CameraModeNormalTriggerEvent)evt;

		if(triggerEvt.m_TriggerType == TriggerObject.TriggerType.ENVIRONMENT_CHANGE_START)
		{
			NewSnowmanWave();
		}
		else if(triggerEvt.m_TriggerType == TriggerObject.TriggerType.ENVIRONMENT_CHANGE_END)
		{	
			ActivateSnowmans();
			Messaging.MessagingManager.Instance.DispatchEvent(Messaging.DefaultChannels.UI_EVENTS,
			                                          Messaging.EventSystem.UICameraEvent.CHANGE_COMPASS_STATUS,
			                                          new  Messaging.EventSystem.SimpleEvent(false));
		}
	}

	private void TurnoffTracks(){

		foreach (SnowmanWave wave in m_Waves) {
			
			foreach(SnowmanController snow in wave.m_SnowmansInWave){
				
				snow.SetTracks(false);
				
			}
		}


	}
	private void NewSnowmanWave()
	{
		m_CurrentWave++;
		// Clamps at the last wave: with 3 waves the index runs 0, 1, 2, 2, so the final wave
		// repeats.
		if(m_CurrentWave >= m_Waves.Count)
		{
			m_CurrentWave = m_Waves.Count - 1;
		}

		InitSnowmans();
	}

	private void InitSnowmans()
	{
		// Integer Range excludes the upper bound, so index falls in 0..Count-1 and, in a non-empty
		// wave, exactly one snowman gets m_IsYetiHere.
		int index = UnityEngine.Random.Range(0, m_Waves[m_CurrentWave].m_SnowmansInWave.Count);

		for(int i = 0; i < m_Waves[m_CurrentWave].m_SnowmansInWave.Count; ++i)
		{
			SnowmanController snow = m_Waves[m_CurrentWave].m_SnowmansInWave[i];
			snow.m_IsYetiHere = i == index;

			if (snow.m_IsYetiHere) {

				Messaging.MessagingManager.Instance.ClearChannel(Messaging.DefaultChannels.SNOWMAN_GAME);
				Messaging.MessagingManager.Instance.QueueMessage(
																 Messaging.DefaultChannels.SNOWMAN_GAME,
																 new Messaging.EventSystem.SnowmanGameEvent(snow.transform.position));

			}
		}
	}

	private void ActivateSnowmans()
	{
		// Every snowman of every wave is hidden and its tracks turned off first; then only the
		// current wave is shown.
		DestroyAllSnowmans();
		TurnoffTracks();
		m_MonsterPlaying.HideMonster();
		foreach (SnowmanController snow in m_Waves[m_CurrentWave].m_SnowmansInWave) 
		{
			snow.ShowSnowman();
		}
	}

	private void RightSnowmanDestroyed()
	{
		m_MonsterPlaying.ShowMonster();
		Messaging.MessagingManager.Instance.DispatchEvent(Messaging.DefaultChannels.UI_EVENTS, 
		                                          Messaging.EventSystem.UICameraEvent.CHANGE_COMPASS_STATUS, 
		                                          new  Messaging.EventSystem.SimpleEvent(true));
	}
		
	void Update () 
	{
		CheckSnowmanTap();
	}

	private void CheckSnowmanTap() {
		if ( Input.GetMouseButtonUp(0) && !UISystem.UIManager.Instance.IsOverUIElement()) 
		{
			// Without a main camera no ray can be built, so the tap is ignored.
			if(CameraController.Instance.mainCamera == null)
			{
				return;
			}
			
			Ray ray = CameraController.Instance.mainCamera.ScreenPointToRay(Input.mousePosition);
			
			RaycastHit hit = new RaycastHit();
			
			if(Physics.Raycast(ray, out hit, 1000000f, m_SnowmanMask))
			{
				SnowmanController snow = hit.collider.gameObject.GetComponent<SnowmanController>();
				
				if(snow != null)
				{
					snow.RegisterSnowmanTap();
				}
			}
		} 
	}

	private void OnDestroy()
	{
		Messaging.MessagingManager.Instance.UnregisterEvent(Messaging.DefaultChannels.CAMERA_MODE_TRIGGERS,
		                                  Messaging.EventSystem.CameraModeNormalTriggerEvent.CAMERA_MODE_TRIGGER_EVENT,
		                                  SpawnSnowmans);
		// Removing the handler from a snowman that never received it leaves that snowman's event
		// unchanged.
		if(m_AllSnowmans != null)
		{
			foreach(SnowmanController snow in m_AllSnowmans)
			{
				snow.RightSnowmanBroken -= RightSnowmanDestroyed;
			}
		}
	}
}
