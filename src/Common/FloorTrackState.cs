/*
 * Holds the two states FloorTrackController switches between. Entering the active state turns the
 * m_FootstepsRoot object on, and entering the hidden state turns it off. Neither state does any
 * per-frame work.
 */
using UnityEngine;

public class SnowTracksActiveState : GenericStateMachine.State
{
    private FloorTrackController m_tracksController;

    public override void Enter(GenericStateMachine.GameEntity entity)
    {
        // Expects the entity to be a FloorTrackController with m_FootstepsRoot assigned.
        m_tracksController = (FloorTrackController)entity;
        m_tracksController.m_FootstepsRoot.SetActive(true);
    }

    public override void Update(GenericStateMachine.GameEntity entity)
    {
        //nothing to do.
    }

    public override void Exit(GenericStateMachine.GameEntity entity)
    {

    }
}

public class SnowTracksHiddenState : GenericStateMachine.State
{
    private FloorTrackController m_tracksController;

    public override void Enter(GenericStateMachine.GameEntity entity)
    {
        m_tracksController = (FloorTrackController)entity;
        m_tracksController.m_FootstepsRoot.SetActive(false);
    }
}
