using System.Collections.Generic;
using CameraGame;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
	// What the player sees of a level's events, reported when it changes: the storm's phase, the lens (dirty, being wiped,
	// clear), the snowmen shown (* the one that shivers), the monster hidden or shown, the firework's state, the selfie, the
	// camera off its pivot (a shake, a punch, the selfie), the feedback balloon's animation, the item the monster throws and
	// the grades over the last photo
	public partial class Commands
	{
		string m_Storm, m_Lens, m_Snowmen, m_Monster, m_Firework, m_Selfie, m_Camera, m_Balloon, m_Thrown, m_Grades;

		void ReportEvents()
		{
			EnvironmentController storm = Object.FindObjectOfType<EnvironmentController>();
			Seen(ref m_Storm, storm != null && Field(storm, "m_EnvironmentDescriptor") != null ? Field(storm, "m_EnvironmentState").ToString() : null, "storm");

			CameraController camera = CameraController.Instance;
			bool level = camera != null && storm != null;
			Seen(ref m_Lens, !level ? null : camera.m_CameraDirtyEffect == null ? "clear" : (bool)Field(camera, "m_ScreenDirty") ? "dirty" : "being wiped", "lens");
			Seen(ref m_Camera, !level ? null : camera.transform.localPosition.magnitude > 0.01f ? "off its pivot" : "on its pivot", "camera");
			SelfieController selfie = level ? camera.GetComponent<SelfieController>() : null;
			Seen(ref m_Selfie, selfie == null ? null : selfie.m_SelfieModeEnabled ? "on" : "off", "selfie");

			List<string> snowmen = new List<string>();
			foreach (SnowmanController snowman in Object.FindObjectsOfType<SnowmanController>())
			{
				if (snowman.renderer.enabled) snowmen.Add(snowman.name + ((Object)Field(snowman, "m_ShiverEffectInstance") != null ? "*" : ""));
			}
			snowmen.Sort();
			Seen(ref m_Snowmen, level ? (snowmen.Count > 0 ? string.Join(", ", snowmen) : "none") : null, "snowmen");

			FireWorkController firework = Object.FindObjectOfType<FireWorkController>();
			Seen(ref m_Firework, firework != null ? firework.GetCurrentState().GetType().Name : null, "firework");

			MonsterFeedbackController feedback = Object.FindObjectOfType<MonsterFeedbackController>();
			Seen(ref m_Monster, feedback == null ? null : feedback.GetComponentInChildren<SkinnedMeshRenderer>().enabled ? "shown" : "hidden", "monster");
			string thrown = null, balloon = null;
			if (feedback != null)
			{
				AIController ai = feedback.GetComponent<AIController>();
				int items = 0;
				foreach (GameObject go in Object.FindObjectsOfType<GameObject>())
				{
					if (ai.m_MonsterAi.m_ThrowItem != null && go.name == ai.m_MonsterAi.m_ThrowItem.name + "(Clone)") items++;
				}
				thrown = items.ToString();
				Animator animator = feedback.GetComponentInChildren<Animator>();
				foreach (string trigger in new[] { "Spawn", "Hit", "Timeout" })
				{
					if (animator != null && animator.GetBool(trigger)) balloon = trigger;
				}
			}
			if (thrown != null && m_Thrown != null && int.Parse(thrown) > int.Parse(m_Thrown)) m_Out.WriteLine("[monster] threw " + feedback.GetComponent<AIController>().m_MonsterAi.m_ThrowItem.name);
			m_Thrown = thrown;
			if (balloon != null && balloon != m_Balloon) m_Out.WriteLine("[balloon] " + balloon);
			m_Balloon = balloon;

			PhotoScoreFeedbackManager grades = Object.FindObjectOfType<PhotoScoreFeedbackManager>();
			List<string> texts = new List<string>();
			if (grades != null)
			{
				foreach (Text text in grades.GetComponentsInChildren<Text>()) texts.Add(text.text);
			}
			Seen(ref m_Grades, grades != null ? string.Join(", ", texts) : null, "grades");
		}

		// A change of what was seen, not the first sight of it (nor its going with the scene)
		void Seen(ref string last, string now, string what)
		{
			if (last != null && now != null && last != now && now.Length > 0) m_Out.WriteLine("[" + what + "] " + now);
			last = now;
		}
	}
}
