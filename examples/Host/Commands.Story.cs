using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
	// What the map's story shows, after each frame:
	//   [anim] <object>: <clip>             a clip the characters (but walking or standing), Spindle, the rug or a cutscene's objects play
	//   [dialogue] <speaker> (<face>): text  a line of a dialogue
	//   [spindle] text                       Spindle's balloon in a level
	//   [popup] <mask>                       an unlocked mask's popup
	//   [credits] <role>: names              the ending's credits
	public partial class Commands
	{
		readonly Dictionary<Object, string> m_Shown = new Dictionary<Object, string>();

		void ReportStory()
		{
			List<Animation> animations = new List<Animation>();
			foreach (OverworldCharacterAnimationController character in Object.FindObjectsOfType<OverworldCharacterAnimationController>()) animations.Add(character.animation);
			foreach (OverworldCharacterIntro intro in Object.FindObjectsOfType<OverworldCharacterIntro>()) animations.Add(intro.m_SpindleAnimController);
			foreach (OverworldCharacterEnding ending in Object.FindObjectsOfType<OverworldCharacterEnding>()) animations.AddRange(new[] { ending.m_SpindleAnimController, ending.m_RugAnimController });
			foreach (CutsceneTimelineController timeline in Object.FindObjectsOfType<CutsceneTimelineController>())
			{
				foreach (CutsceneAct act in timeline.m_Acts) foreach (CutsceneAnimationClipPair pair in act.m_ClipsToPlay) if (pair.m_Animation != null) animations.Add(pair.m_Animation);
			}
			foreach (Animation animation in animations)
			{
				string playing = "";
				foreach (AnimationState state in animation) if (state.enabled) playing += (playing.Length > 0 ? ", " : "") + state.name;
				m_Shown.TryGetValue(animation, out string before);
				if (Walking(before) && Walking(playing)) m_Shown[animation] = playing;   // walking about and standing still go unsaid
				else Show(animation, animation.gameObject.activeInHierarchy ? playing : "", "[anim] " + animation.name + ": " + playing);
			}

			foreach (DialogueContentView side in Object.FindObjectsOfType<DialogueContentView>())
			{
				foreach (DialogueContentView.DialogueCharacter speaker in side.m_Characters)
				{
					if (!speaker.CharObject.activeSelf) continue;
					string face = "";
					foreach (DialogueCharacterView.DialogueExpression expression in speaker.CharObject.GetComponent<DialogueCharacterView>().m_Expressions) if (expression.ExpressionObject.activeSelf) face = expression.Type.ToString();
					Show(side, speaker.Type + face + side.m_SpeechText.text, "[dialogue] " + speaker.Type + " (" + face + "): " + side.m_SpeechText.text);
				}
			}

			foreach (UISystem.Screens.CameraModeScreen screen in Object.FindObjectsOfType<UISystem.Screens.CameraModeScreen>())
			{
				Text spindle = ((SpindleDialogue)Field(screen, "m_SpindleDialogue")).m_SpindleText;
				Show(spindle, spindle.enabled ? spindle.text : "", "[spindle] " + spindle.text);
			}
			foreach (MaskPopupView popup in Object.FindObjectsOfType<MaskPopupView>()) Show(popup, "shown", "[popup] " + ((MaskUnlockableDescriptor)Field(popup, "m_Mask"))?.m_UnlockableName);
			foreach (EndingCreditsScreenView credits in Object.FindObjectsOfType<EndingCreditsScreenView>())
			{
				string role = ((Text)Field(credits, "m_TextRole")).text, names = ((Text)Field(credits, "m_TextNames")).text;
				Show(credits, role + names, "[credits] " + role + ": " + names.Replace("\n", ", "));
			}
		}

		static bool Walking(string clip)
		{
			return string.IsNullOrEmpty(clip) || clip.EndsWith("_" + OverworldCharacterAnimationController.DefaultAnimation.Idle) || clip.EndsWith("_" + OverworldCharacterAnimationController.DefaultAnimation.Walk);
		}

		// Prints the line when what the object shows changed to something
		void Show(Object shown, string state, string line)
		{
			m_Shown.TryGetValue(shown, out string before);
			m_Shown[shown] = state;
			if (state != before && !string.IsNullOrEmpty(state)) m_Out.WriteLine(line);
		}
	}
}
