using UnityEngine;

/// <summary>
/// Base asset for one rule; subclasses add the settings for each GameType.
/// </summary>
[System.Serializable]
public class GameModeRule : ScriptableObject
{    
    public enum GameType
    {
        NORMAL,     //  Classic game 12 photos (6 per monster morning and afternoon)
        ROYALE,     //  Condition based on tapping, limited number of photos.
        MASK,       //  Gather 5 points on the match state.
        ROUND, //  After 3 2 status changes.
        CONDITIONAL_ZOOM, //  Criticals on zoom
        CONDITIONAL_BODY_PARTS, //  Critical gathering body parts
        CONDITIONAL_ANIMATION,  //  Critical at an specific animation frame
        TUTORIAL,  //  Game mode for the first time the player plays the camera.
    }

    /// <summary>
    /// Static, so it is shared by every rule and not saved in the assets.
    /// </summary>
    public static int BONUS_SCORE = 200;

    public GameType m_GameType;
}
