/*
 * Idle firework state that resets the firework on entry and, once a click is flagged on the
 * controller, clears the flag and switches to the countdown state.
 */
using UnityEngine;
using GenericStateMachine;

public class ReadyState : State
{
    private FireWorkController m_FireworkEntity;

    public ReadyState() { }

    public override void Enter(GameEntity entity)
    {
        m_FireworkEntity = (FireWorkController)entity;
        m_FireworkEntity.ResetFireWork();
    }

    public override void Update(GameEntity entity)
    {
        if (m_FireworkEntity.m_MouseClicked)
        {
            // Clearing the flag first stops the same click from being acted on again.
            m_FireworkEntity.m_MouseClicked = false;
            m_FireworkEntity.SetState(new CountDownState());
        }
    }

}
