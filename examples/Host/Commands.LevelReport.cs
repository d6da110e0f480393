using System.Collections.Generic;
using UnityEngine;

namespace Host
{
	// What the host reports of a level, after each frame:
	//   [view] <monster> on|off camera        whether the camera sees the monster (what fires its camera triggers)
	//   [ai] <monster>: <state>, group <group>  the monster's AI entered another state
	//   [zoom] in|out, field of view <degrees>  the camera zoomed (a pinch)
	public partial class Commands
	{
		readonly Dictionary<AIController, string> m_AIStates = new Dictionary<AIController, string>();
		readonly Dictionary<MonsterController, bool> m_OnCamera = new Dictionary<MonsterController, bool>();
		CameraController m_ZoomCamera;
		bool m_Zoomed;

		void ReportLevel()
		{
			foreach (MonsterController monster in Object.FindObjectsOfType<MonsterController>())
			{
				bool seen = (bool)Field(monster, "mLastPlayerLookingStatus");
				if (m_OnCamera.TryGetValue(monster, out bool was) && was != seen) m_Out.WriteLine("[view] " + monster.name + (seen ? " on" : " off") + " camera");
				m_OnCamera[monster] = seen;
			}
			foreach (AIController ai in Object.FindObjectsOfType<AIController>())
			{
				MonsterAIGroup group = (MonsterAIGroup)Field(ai, "m_CurrentGroup");
				string state = ai.CurrentState == null ? null : ai.CurrentState.name + ", group " + group.groupDescriptor.name;
				if (state != null && (!m_AIStates.TryGetValue(ai, out string last) || last != state)) m_Out.WriteLine("[ai] " + ai.name + ": " + state);
				m_AIStates[ai] = state;
			}

			CameraController camera = CameraController.Instance;
			if (camera != null && camera == m_ZoomCamera && camera.IsZoomed != m_Zoomed)
			{
				m_Out.WriteLine("[zoom] " + (camera.IsZoomed ? "in" : "out") + ", field of view " + camera.mainCamera.fieldOfView);
			}
			m_ZoomCamera = camera;
			m_Zoomed = camera != null && camera.IsZoomed;
		}
	}
}
