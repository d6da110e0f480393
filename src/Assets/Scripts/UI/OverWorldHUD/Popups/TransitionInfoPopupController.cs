/*
 * Popup for moving to another world. When initialized, the serialized m_UnlockedWorld flag picks
 * between showing the travel button and the coming-soon button, and LoadLightHouseScene asks
 * MapManager to load the ending cutscene.
 */
using Messaging;
using UISystem;
using UISystem.Screens;
using UnityEngine;
using UnityEngine.UI;

public class TransitionInfoPopupController : InfoPopupController
{
    [SerializeField]
    private bool m_UnlockedWorld;

    [SerializeField]
    public GameObject m_CommingSoonButton;

    [SerializeField]
    public GameObject m_TravelButton;

    public override void InitPopupInfo() {
        base.InitPopupInfo();

        if(m_UnlockedWorld) {
            m_CommingSoonButton.SetActive(false);
            m_TravelButton.SetActive(true);
        } else {
            m_CommingSoonButton.SetActive(true);
            m_TravelButton.SetActive(false);
        }
    }

    public void LoadLightHouseScene ()
    {
        MapManager.Instance.LoadCutsceneEnding();
    }
}
