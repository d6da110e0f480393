/*
 * Assembles the dialogue screen's object tree under a DialogueScreen root: the DialogueController
 * is pointed at the DialogueView, and each of the view's two sides is filled by DialogueSide with
 * one portrait per speaker and one child node per expression.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UISystem.Screens;

namespace Host
{
	public static partial class Boot
	{
		// The dialogue screen: a speech balloon on each side, each with the three speakers' portraits, one object per expression.
		// The prefab's full-screen button shows the next line (the host calls DialogueController.Next).
		static GameObject BuildDialogueScreen()
		{
			DialogueScreen screen = Root<DialogueScreen>("DialogueScreen");
			DialogueController controller = screen.gameObject.AddComponent<DialogueController>();
			DialogueView view = Child<DialogueView>("DialogueView", screen.transform);
			// The controller reaches the balloons only through this view, so it must be set before
			// either side is built.
			controller.m_DialogView = view;
			StandIn.SetField(view, "m_Left", DialogueSide("Left", DialogueContentView.DialoguePosition.Left, view.transform));
			StandIn.SetField(view, "m_Right", DialogueSide("Right", DialogueContentView.DialoguePosition.Right, view.transform));
			return screen.gameObject;
		}

		static DialogueContentView DialogueSide(string name, DialogueContentView.DialoguePosition position, Transform parent)
		{
			DialogueContentView side = Child<DialogueContentView>(name, parent);
			side.m_Position = position;
			side.m_Animator = side.gameObject.AddComponent<Animator>();
			side.m_SpeechText = Child<Text>("Speech", side.transform);
			// The arrays are sized from the enums and filled in Enum.GetValues order, so a new
			// speaker or expression value gets its own object here with no other change.
			Array speakers = Enum.GetValues(typeof(DialogueContentView.Character)), expressions = Enum.GetValues(typeof(DialogueContentView.Expression));
			side.m_Characters = new DialogueContentView.DialogueCharacter[speakers.Length];
			for (int i = 0; i < speakers.Length; i++)
			{
				DialogueContentView.Character speaker = (DialogueContentView.Character)speakers.GetValue(i);
				DialogueCharacterView portrait = Child<DialogueCharacterView>(speaker.ToString(), side.transform);
				portrait.m_Expressions = new DialogueCharacterView.DialogueExpression[expressions.Length];
				for (int e = 0; e < expressions.Length; e++)
				{
					DialogueContentView.Expression expression = (DialogueContentView.Expression)expressions.GetValue(e);
					// Each node is named after its expression and tagged with its Type;
					// Commands.ReportStory reads the Type of whichever node is active as the
					// speaker's face.
					portrait.m_Expressions[e] = new DialogueCharacterView.DialogueExpression { Type = expression, ExpressionObject = Node(expression.ToString(), portrait.transform) };
				}
				// CharObject's activeSelf is what marks this speaker as the one shown on this
				// side.
				side.m_Characters[i] = new DialogueContentView.DialogueCharacter { Type = speaker, CharObject = portrait.gameObject };
			}
			return side;
		}
	}
}
