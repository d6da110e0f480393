/*
 * Asset with all the data for one level: names and texts, timing, game mode and environment,
 * tutorial pages, monster art, cog scores, loading, dare list, dialogue and audio. It inherits its
 * unlock rules from ProgressionItemDescriptor.
 */
using UnityEngine;
using System.Collections.Generic;
using Loading;
using FindingMonstersSaveManager;
using Achievements;

public class LevelDescriptor : ProgressionItemDescriptor
{
    [Header("Basic Level Description")]
	public string m_LevelName; 
	public string m_LevelDisplayName;
	public string m_LevelDescription;
	public string m_LeaderboardID;
	public bool	  m_SpecialLevel;
	public bool   m_GateLevel = false;
	/// <summary>
	/// ExplorerGameState skips TUTORIAL, TRANSITION_NEXT and TRANSITION_PREV tokens when it queues
	/// unlock cutscenes and when it picks the last unlocked level.
	/// </summary>
	public TokenController.TokenNumber m_TokenNumberOnScene;

    [Header("Path Unlock")]
	public LevelPathDescriptor m_PathUnlock;

    [Header("Time")]
	public int    m_GameTime;
	public int    m_HurryTime;

    [Header("Game Specification")]
	public CutsceneDescriptor         m_TiedCutscene		= null;  
	public GameModeDescriptor         m_GameMode;
    public CameraGame.EnvironmentDescriptor m_Environment = null;
    public bool   m_HideMonsterCompass = false;

    [Header("In Game Tutorial")]
    public string m_TutorialTitle; 
	public List<HelpContent> m_TutorialSpriteSequences; // If its a tutorial level

    [Header("Monster")]
	public Sprite 	m_MonsterThumbnail;		//used on the level node (on small selfie)
    public Sprite   m_LevelPhoto;            //used on the level popup (on the central phone)
	public string 	m_MonsterTitle;			
	public string  	m_MonsterText;
    public bool     m_Whoopsie;

    [Header("Cog")]
    public List<int>     m_CogMinimumScores;
    public bool          m_CogsCollapsed;

    [Header("Loading")]
    public LoadingParameters    m_LoadingParameters = null;

    [Header("Dare List")]
    public DareListSet          m_DareListSet = null;

    [Header("Dialogues")]
    public DialogueDescriptor   m_Dialogues = null;

    [Header("Audio")]
    public LevelAudioInfosDescriptor	 m_LevelAudioInfoDescriptor		 = null;

	public float m_OffSetFromCameraLookTarget = 0.0f;
    public bool  m_CanUseSelfie               = true;
}
