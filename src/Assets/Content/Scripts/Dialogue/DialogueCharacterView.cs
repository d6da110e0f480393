using UnityEngine;

/// <summary>
/// A dialogue character's portrait: one object per expression, only the one asked for is shown.
/// </summary>
public class DialogueCharacterView : MonoBehaviour
{
	[System.Serializable]
	public class DialogueExpression
	{
		public DialogueContentView.Expression Type;
		public GameObject ExpressionObject;
	}

	public DialogueExpression[] m_Expressions;

	public void Show( DialogueContentView.Expression p_expression )
	{
		foreach( var expression in m_Expressions )
		{
			expression.ExpressionObject.SetActive( expression.Type == p_expression );
		}
	}
}
