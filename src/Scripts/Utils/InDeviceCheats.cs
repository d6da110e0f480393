/*
 * Draws an on-device debug GUI, shown only when m_UseCheats is set and a current area exists. It
 * lets the user pick a token, then load its level, warp characters to its platform, or mark every
 * level in the area as scored and playable.
 */
using UnityEngine;

public class InDeviceCheats : MonoBehaviour {
    [SerializeField]
    private bool m_UseCheats;

    private TokenController.TokenNumber m_CurrentToken;

    private void OnGUI() {
        if (m_UseCheats && MapManager.Instance != null && MapManager.Instance.GetCurrentAreaManager() != null) {
            // One button per token value below COUNT, stacked 50 pixels apart starting at y 0; the
            // selected token is drawn gray, the rest green.
            for (int i = 0; i < (int)TokenController.TokenNumber.COUNT; i++) {
                if (m_CurrentToken == (TokenController.TokenNumber) i) {
                    GUI.color = Color.gray;
                } else {
                    GUI.color = Color.green;
                }

                if (GUI.Button(new Rect(50, 50 * (i), 100, 30), ((TokenController.TokenNumber) i).ToString())) {
                    m_CurrentToken = (TokenController.TokenNumber) i;
                }
            }

            // The action buttons appear only once a token other than NONE is picked.
            if (m_CurrentToken != TokenController.TokenNumber.NONE) {
                if (GUI.Button(new Rect(200, 10, 100, 30),"LoadLevel")) {
                    StartLevel();
                }
            }

            if (m_CurrentToken != TokenController.TokenNumber.NONE) {
                if (GUI.Button(new Rect(350, 10, 100, 100), "Teleport")) {
                    Teleport();
                }
            }

            if (m_CurrentToken != TokenController.TokenNumber.NONE) {
                if (GUI.Button(new Rect(500, 10, 100, 100), "Unlock All")) {
                    UnlockAllLevels();
                }
            }
        }
    }

    private void StartLevel() {
        LevelInfo levelInfo = MapManager.Instance.GetPlatformOfType(m_CurrentToken).m_LevelInfo;

        // Records the token name under LevelLastVisited in the save slot before dispatching the
        // load message.
        FindingMonstersSaveManager.SaveManager.Instance.SaveString("LevelLastVisited", m_CurrentToken.ToString(), FindingMonstersSaveManager.SaveManager.SaveType.SLOT, -1);
        Messaging.MessagingManager.Instance.DispatchEvent(
            Messaging.DefaultChannels.EXPLORER,
            TokenController.LOAD_LEVEL_MESSAGE,
            new Messaging.EventSystem.LoadLevelEvent(levelInfo));
    }

    private void Teleport() {
        TokenController platform = MapManager.Instance.GetPlatformOfType(m_CurrentToken);
        Messaging.MessagingManager.Instance.DispatchEvent(
            Messaging.DefaultChannels.EXPLORER,
            OverworldNavigationEvent.WARP_CHARACTERS, new OverworldNavigationEvent(platform));
    }

    private void UnlockAllLevels() {
        System.Collections.Generic.List<LevelInfo> levels = MapManager.Instance.GetCurrentAreaManager().m_AreaLevelInfos;
        foreach (LevelInfo info in levels) {
            // Sets each score one above the level's last minimum score, so minimums 10, 20, 30
            // give 31; levels with no minimums keep their score but still change state.
            if (info.LvlDescriptor.m_CogMinimumScores.Count > 0)
                info.m_Score = info.LvlDescriptor.m_CogMinimumScores[info.LvlDescriptor.m_CogMinimumScores.Count - 1] + 1;
            info.m_LevelState = LevelInfo.LevelState.ANIMATED_AND_NOT_PLAYED;
        }

        MapManager.Instance.GetCurrentAreaManager().SaveLevelInfos();
        MapManager.Instance.LoadCurrentMap();
    }
}
