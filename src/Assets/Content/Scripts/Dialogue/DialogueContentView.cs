/*
 * Shows one side of a dialogue. It activates only the portrait whose Type matches the speaker,
 * sets that portrait's expression, puts the localized line in the balloon and starts the intro
 * animation for its side. The ShowSpeech balloon trigger is raised at once when only the balloon
 * should animate, or later when IntroEnd is called; both paths skip it when the line is empty.
 */
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;

public class DialogueContentView : MonoBehaviour
{
	public enum DialoguePosition
	{
		Left,
		Right
	}

	public enum Character
	{
		Liam,
		Tess,
		Spindle		
	}

	public enum Expression
	{
		Happy,
		Laughing,
		Surprised,
		Concerned
	}

	[System.Serializable]
	public class DialogueCharacter
	{
		public Character Type;
		public GameObject CharObject;
	}

	public DialoguePosition m_Position;
	public DialogueCharacter[] m_Characters;
	public Text m_SpeechText;	

	public Animator m_Animator;

	private bool m_IsTalking;

	public void Show( Character p_character, Expression p_expression, string p_speech = "", bool p_PlayOnlyBallonAnimation = false )
	{
		InputManagerUtil.UnlockTouchInput();

		foreach( var character in m_Characters )
		{
			if( character.Type == p_character )
			{
				var view = character.CharObject.GetComponent<DialogueCharacterView>();

				view.Show( p_expression );

				character.CharObject.SetActive(true);
			}
			else
			{
				character.CharObject.SetActive(false);
			}
		}

		string traduction = LocalizationManager.GetTermTranslation( p_speech, false );
		// When the lookup gives an empty string, the text passed in is shown as it was written.
		m_SpeechText.text = (traduction != string.Empty) ? traduction : p_speech;

		gameObject.SetActive(true);

		// An empty line keeps the balloon down, because both ShowSpeech paths check this flag.
		m_IsTalking = p_speech != string.Empty;

		m_Animator.StopPlayback();

		if( p_PlayOnlyBallonAnimation )
		{
			if (m_IsTalking)
			{
				m_Animator.SetTrigger("ShowSpeech");
			}
		}
		else if( m_Position.Equals(DialoguePosition.Left) )
		{
			m_Animator.SetTrigger("IntroLeft");
		}
		else
			m_Animator.SetTrigger("IntroRight");	
	}

	public void Hide()
	{
		foreach (var character in m_Characters)
		{
			character.CharObject.SetActive(false);
		}

		gameObject.SetActive(false);
	}

	public void IntroEnd()
	{
		if (m_IsTalking)
		{
			m_Animator.SetTrigger("ShowSpeech");
		}
	}
}
