/*
 * Switches the monster's ground sound on and off with its NavMeshAgent: the sound starts when the
 * velocity becomes non-zero and stops when it returns to zero. Update does nothing until Setup
 * supplies the agent and the sound controller. An AI TELEPORT message plays the ground sound and
 * schedules a stop 0.7 seconds later.
 */
using Audio;
using Messaging;
using Messaging.EventSystem;
using UnityEngine;

public class GroundSoundController : MonoBehaviour
{
    private NavMeshAgent m_MonsterNavMeshAgent;
    private MonsterSoundController m_MonsterSoundController;
    private bool m_Played;

    private void Awake()
    {
		MessagingManager.Instance.RegisterEvent(DefaultChannels.AI, AIEvents.TELEPORT, OnAITeleport);

	}

    public void Setup(NavMeshAgent navMeshAgent, MonsterSoundController monsterSoundController)
    {
        m_MonsterNavMeshAgent = navMeshAgent;
        m_MonsterSoundController = monsterSoundController;
    }

    /// <summary>
    /// Uses the controller passed to Setup, so it needs Setup to have run before any teleport
    /// message arrives.
    /// </summary>
    private void OnAITeleport(SimpleEvent evt)
    {
        m_MonsterSoundController.PlaySnakeGroundSound();
        // Invoke looks up StopGroundSound by name, so renaming that method would silently break
        // the delayed stop.
        Invoke("StopGroundSound", 0.7f);
    }

    private void StopGroundSound()
    {
        m_MonsterSoundController.StopSnakeGroundSound();
    }


    void Update()
    {
        if (m_MonsterNavMeshAgent != null
            && m_MonsterSoundController != null)
        {
            // m_Played makes the start and the stop each fire once per change of movement instead
            // of on every frame.
            if (m_MonsterNavMeshAgent.velocity.sqrMagnitude > 0
                && !m_Played)
            {
                m_Played = true;
                m_MonsterSoundController.PlaySnakeGroundSound();

            }
            else if (m_MonsterNavMeshAgent.velocity.sqrMagnitude == 0
                && m_Played)
            {
                m_Played = false;
                m_MonsterSoundController.StopSnakeGroundSound();

            }
        }
    }

    private void OnDestroy()
    {
		MessagingManager.Instance.UnregisterEvent(DefaultChannels.AI, AIEvents.TELEPORT, OnAITeleport);
	}
}
