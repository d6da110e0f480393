/*
 * Relays animation events: the outro-finished event goes on to the explorer screen, and the intro
 * event does nothing.
 */
using UISystem;
using UnityEngine;
using UISystem.Screens;

public class EncyclopediaButtonAnimatorController : MonoBehaviour
{
    [SerializeField]
    private ExplorerScreen m_ExplorerScreen;

    #region Animation callbacks

    public void OutroAnimationFinished ()
    {
        m_ExplorerScreen.OutroAnimationFinished();
    }

    public void IntroAnimationFinished ()
    {

    }

	#endregion
}
