/*
 * Holds the two states SnowmanController switches between. Each state caches the entity on Enter
 * and toggles its renderer and collider. The active state counts taps through the controller's
 * SnowmanTapped action and counts down a timer only while the yeti is present. It calls
 * BreakSnowman when either the taps or the timer run out.
 */
using UnityEngine;

/// <summary>
/// Snowman is visible and can be tapped until it breaks or times out.
/// </summary>
public class SnowmanActiveState : GenericStateMachine.State
{
    private SnowmanController m_SnowmanEntity;
    private int m_NumberOfTapsToDestroy;
    private float m_StateTimer;

    public override void Enter(GenericStateMachine.GameEntity entity)
    {
        m_SnowmanEntity = (SnowmanController)entity;
        m_SnowmanEntity.renderer.enabled = true;
        m_SnowmanEntity.collider.enabled = true;

        // Example with defaults: 3 s timeout and 1 s per tap. After 1 s the timer reads 2, and two
        // taps raise it to 4.
        m_StateTimer = m_SnowmanEntity.m_Timeout;
        m_NumberOfTapsToDestroy = m_SnowmanEntity.m_TapsToBreak;

        m_SnowmanEntity.SnowmanTapped += SnowmanTapped;
    }

    public override void Update(GenericStateMachine.GameEntity entity)
    {
        base.Update(entity);

        if (m_SnowmanEntity.m_IsYetiHere)
        {
            m_StateTimer -= Time.deltaTime;

            // BreakSnowman(true) dispatches the timeout trigger, then hides the snowman by
            // switching to the hidden state.
            if (m_StateTimer <= 0.0f)
            {
                m_SnowmanEntity.BreakSnowman(true);
            }
        }
    }

    public void SnowmanTapped()
    {
        --m_NumberOfTapsToDestroy;
        m_StateTimer += m_SnowmanEntity.m_SecondsAddedPerTap;

        // With the default of 3, the third tap breaks the snowman with timeout false.
        if (m_NumberOfTapsToDestroy <= 0)
        {
            m_SnowmanEntity.BreakSnowman(false);
        }
    }

    public override void Exit(GenericStateMachine.GameEntity entity)
    {
        base.Exit(entity);

        // Unsubscribed so a replaced state no longer receives taps.
        m_SnowmanEntity.SnowmanTapped -= SnowmanTapped;
    }
}

/// <summary>
/// Snowman is hidden, so it will not be rendered and will not be collidable.
/// </summary>
public class SnowmanHiddenState : GenericStateMachine.State
{
    private SnowmanController m_SnowmanEntity;
    
    public override void Enter(GenericStateMachine.GameEntity entity)
    {
        m_SnowmanEntity = (SnowmanController)entity;
        m_SnowmanEntity.renderer.enabled = false;
        m_SnowmanEntity.collider.enabled = false;
    }
}
