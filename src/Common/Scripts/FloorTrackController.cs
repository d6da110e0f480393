/*
 * Entity that shows or hides its footstep objects by switching states; SnowmanController calls
 * these.
 */
using UnityEngine;

public class FloorTrackController : GenericStateMachine.GameEntity
{
    public GameObject m_FootstepsRoot;

    public void ActivateFootsteps()
    {
        SetState(new SnowTracksActiveState());
    }

    public void DeactivateFootsteps()
    {
        SetState(new SnowTracksHiddenState());
    }
}
