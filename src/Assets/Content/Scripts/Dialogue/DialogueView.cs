/*
 * Routes a dialogue line to the left or right content view by its position and hides both views
 * together; every position other than Left goes to the right view.
 */
using UnityEngine;

public class DialogueView : MonoBehaviour 
{	
	[SerializeField]
	private DialogueContentView m_Left;
	[SerializeField]
	private DialogueContentView m_Right;

	public void ShowDialogue(DialogueContentView.DialoguePosition p_position, DialogueContentView.Expression p_expression, DialogueContentView.Character p_character, string p_speech = "", bool p_animateOnlyBallon = false)
	{
		if( p_position == DialogueContentView.DialoguePosition.Left )
		{
			m_Left.Show(p_character, p_expression, p_speech, p_animateOnlyBallon);
		}
		else 
		{
			m_Right.Show(p_character, p_expression, p_speech, p_animateOnlyBallon);
		}
	}

	public void HideDialogues()
	{
		m_Left.Hide();
		m_Right.Hide();
	}
}
