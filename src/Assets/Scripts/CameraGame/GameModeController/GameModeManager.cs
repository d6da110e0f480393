/*
 * Builds and drives the game modes listed in a game mode descriptor and combines their answers for
 * the camera game manager. Init must run before any other call, since it creates the mode list
 * from the descriptor's rules in order. A rule or finish counts if any mode reports it, while a
 * picture is allowed only if every mode allows it. Film and pickup notifications go out as events
 * that the modes subscribe to, and GetResult assembles the end-of-game result with the valid
 * photos, their summed score and the cogs earned.
 */
using System.Collections.Generic;
using Achievements;
using Messaging;
using Messaging.EventSystem;

namespace CameraGame
{
    public class GameModeManager
    {
        private CameraGameManager m_CameraGameManager;
        public GameModeDescriptor m_CurrentDescriptor;
        private List<GameMode> m_GameModes;

        public GameModeManager()
        {

        }

        public void Init(GameModeDescriptor descriptor, CameraGameManager cameraGameManager)
        {
            m_CurrentDescriptor = descriptor;
            m_CameraGameManager = cameraGameManager;
            InitModes();
        }

        private void InitModes()
        {
            // A new Init builds a fresh list; modes from an earlier list are not ended here and
            // keep their subscriptions unless End ran first.
            m_GameModes = new List<GameMode>();
            foreach (GameModeRule rule in m_CurrentDescriptor.m_Rules)
            {
                GameMode mode = null;
                // Rule types without a case leave mode null and are skipped, so the list follows
                // the descriptor's rule order minus unknown types.
                switch (rule.m_GameType)
                {
                    case GameModeRule.GameType.NORMAL:
                        mode = new GameModeNormal(rule, m_CameraGameManager);
                        break;
                    case GameModeRule.GameType.ROYALE:
                        mode = new GameModeRoyale(rule, m_CameraGameManager);
                        break;
                    case GameModeRule.GameType.MASK:
                        mode = new GameModeMask(rule, m_CameraGameManager);
                        break;
                    case GameModeRule.GameType.ROUND:
                        mode = new GameModeRound(rule, m_CameraGameManager);
                        break;
                    case GameModeRule.GameType.CONDITIONAL_ZOOM:
                        mode = new GameModeConditionalZoom(rule, m_CameraGameManager);
                        break;
                    case GameModeRule.GameType.CONDITIONAL_BODY_PARTS:
                        mode = new GameModeConditionalBodyParts(rule, m_CameraGameManager);
                        break;
                    case GameModeRule.GameType.CONDITIONAL_ANIMATION:
                        mode = new GameModeConditionalAnimation(rule, m_CameraGameManager);
                        break;
                    case GameModeRule.GameType.TUTORIAL:
                        mode = new GameModeTutorial(rule, m_CameraGameManager);
                        break;
                    default:
                        break;
                }

                if (mode != null)
                {
                    m_GameModes.Add(mode);
                }
            }
        }

        public bool CheckRuleAccomplished()
        {
            // True at the first mode reporting accomplished; with no modes it is false.
            foreach (GameMode mode in m_GameModes)
            {
                if (mode.CheckRuleAccomplished())
                {
                    return true;
                }
            }

            return false;
        }

        public bool CheckGameFinished()
        {
            foreach (GameMode mode in m_GameModes)
            {
                if (mode.CheckGameFinished())
                {
                    return true;
                }
            }
            return false;
        }

        public bool CanPlayerTakePicture()
        {
            // Logical AND over modes: if a Normal mode has no film left the result is false
            // whatever the others say; with no modes it is true.
            foreach (GameMode mode in m_GameModes)
            {
                if (!mode.CanPlayerTakePicture())
                {
                    return false;
                }
            }

            return true;
        }

        public GameResult GetResult(List<Photo> photoList)
        {
            GameResult result = new GameResult();

            // TotalPictures comes from the last mode in the list only; with no modes the result
            // keeps its default value.
            GameMode lastMode = null;
            int modeCount = m_GameModes.Count;
            if (modeCount > 0)
            {
                lastMode = m_GameModes[modeCount - 1];
                result.m_TotalPictures = lastMode.TotalPictures;
            }

            result.m_ListPhotos = photoList;
            result.m_LevelInfo = m_CameraGameManager.m_LevelInfo;
            // Order matters: the score is summed over the valid photos, and the cogs are derived
            // from that score.
            result.m_ValidPhotos = GetValidPhotos(photoList);
            result.m_ValidPhotoScore = GetValidScore(result.m_ValidPhotos);
            result.m_Cog = GetCogs(result.m_ValidPhotoScore);

            return result;
        }

        private int GetValidScore(List<Photo> validPhotos)
        {
            int scoreSum = 0;
            foreach (Photo photo in validPhotos)
            {
                scoreSum += photo.m_PhotoScore;
            }
            return scoreSum;
        }

        private int GetCogs(int validScore)
        {
            if (m_CameraGameManager.m_LevelDescriptor.m_CogMinimumScores != null)
            {
                int cogs = 0;
                for (int i = 0; i < m_CameraGameManager.m_LevelDescriptor.m_CogMinimumScores.Count; i++)
                {
                    // The last matching index wins: with thresholds [100, 200, 300] and score 250,
                    // indexes 0 and 1 match and cogs is 2; a null threshold list gives 0.
                    if (validScore >= m_CameraGameManager.m_LevelDescriptor.m_CogMinimumScores[i])
                    {
                        cogs = i + 1;
                    }
                }
                return cogs;
            }
            return 0;
        }

        private List<Photo> GetValidPhotos(List<Photo> photoList)
        {
            // Copies the input so the caller's list is not the one handed to the modes; each mode
            // filters the previous mode's output, and an empty list skips the modes.
            List<Photo> validPhotos = new List<Photo>(photoList);
            if (validPhotos.Count > 0)
            {
                foreach (GameMode mode in m_GameModes)
                {
                    validPhotos = mode.ValidatePhotos(validPhotos);
                }
            }
            return validPhotos;
        }

        public void UpdateFilmCount()
        {
            // Normal and Royale modes subscribe to this event and recompute the film left.
            MessagingManager.Instance.DispatchEvent(DefaultChannels.GAME_MODE, GameModeEvent.UPDATE_FILME_COUNT, null);
        }

        public void PlayerObjectCollected()
        {
            MessagingManager.Instance.DispatchEvent(DefaultChannels.GAME_MODE, GameModeEvent.PLAYER_OBJECT_COLLECTED, null);
        }

        public void MonsterObjectCollected()
        {
            MessagingManager.Instance.DispatchEvent(DefaultChannels.GAME_MODE, GameModeEvent.MONSTER_OBJECT_COLLECTED, null);
        }

        public void PhotoTaken(GameResult result)
        {
            // Sent on the camera game channel, where the mask mode records the main AI state.
            MessagingManager.Instance.DispatchEvent(DefaultChannels.CAMERA_GAME, GameModeEvent.PHOTO_TAKEN_RESULT, new GameModeEvent(result));
        }

        public void Start()
        {
            // Lifecycle calls reach the modes in list order, the same order in which they were
            // built.
            foreach (GameMode mode in m_GameModes)
            {
                mode.Start();
            }
        }

        public void Update()
        {
            foreach (GameMode mode in m_GameModes)
            {
                mode.Update();
            }
        }

        public void End()
        {
            foreach (GameMode mode in m_GameModes)
            {
                mode.End();
            }
        }

        public void Reset()
        {
            foreach (GameMode mode in m_GameModes)
            {
                mode.Reset();
            }
        }
    }
}
