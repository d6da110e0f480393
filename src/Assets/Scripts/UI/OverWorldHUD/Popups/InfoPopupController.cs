/*
 * Base for world-space popups on the overworld map. Each frame the popup turns to face the
 * overworld camera, and its travel methods move between areas and play the enter sound. HidePopup
 * fires the animator's PlayOutro trigger, while DisablePopup deactivates the object separately.
 */
using UnityEngine;
using UnityEngine.UI;

using Messaging;
using UISystem;
using UISystem.Screens;

public class InfoPopupController : MonoBehaviour
{
    [SerializeField]
    private Animator m_Animator;

    public virtual void InitPopupInfo(){

    }

    public void TravelToNextArea ()
    {
        MapManager.Instance.TravelToNextArea();
        Audio.AudioManager.Instance.PlaySfx(Audio.AudioFMODEvents.SFX.ENTER_LEVEL);
    }

    public void TravelToPreviousArea ()
    {
        MapManager.Instance.TravelToPreviousArea();
        Audio.AudioManager.Instance.PlaySfx(Audio.AudioFMODEvents.SFX.ENTER_LEVEL);
    }

    public void Update ()
    {
        transform.LookAt (CameraControllerOverworld.instance.camera.transform.position);
    }

    public void HidePopup ()
    {
        m_Animator.SetTrigger ("PlayOutro");
    }
    public void DisablePopup ()
    {
        gameObject.SetActive (false);
    }
}
