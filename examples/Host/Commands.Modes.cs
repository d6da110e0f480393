using System.Collections.Generic;
using InteractiveObjects;
using UnityEngine;

namespace Host
{
	// What the player sees of a royale level: each film on the screen, at the point to tap (again when the camera has moved it
	// by more than a few pixels), and the score bar's films (the slots the player's films and the monster's fill)
	public partial class Commands
	{
		readonly Dictionary<InteractiveObjectFilm, Vector2> m_ShownFilms = new Dictionary<InteractiveObjectFilm, Vector2>();
		string m_RoyaleBar;

		void ReportModes()
		{
			foreach (InteractiveObjectFilm film in new List<InteractiveObjectFilm>(m_ShownFilms.Keys))
			{
				if (film == null || !film.m_InteractionObject.activeInHierarchy) m_ShownFilms.Remove(film);
			}
			foreach (InteractiveObjectFilm film in Object.FindObjectsOfType<InteractiveObjectFilm>())
			{
				Vector3 view = Camera.main.WorldToViewportPoint(film.transform.position);
				Vector2 point = new Vector2(Mathf.RoundToInt(view.x * Screen.width), Mathf.RoundToInt(view.y * Screen.height));
				bool onScreen = film.m_InteractionObject.activeInHierarchy && view.z > 0f && view.x > 0f && view.x < 1f && view.y > 0f && view.y < 1f;
				if (!onScreen) m_ShownFilms.Remove(film);
				else if (!m_ShownFilms.TryGetValue(film, out Vector2 shown) || (shown - point).magnitude > 20f)
				{
					m_ShownFilms[film] = point;
					m_Out.WriteLine("[film] at " + point.x + " " + point.y);
				}
			}

			int player = 0, monster = 0;
			RoyaleCollectibleItemSlot[] slots = Object.FindObjectsOfType<RoyaleCollectibleItemSlot>();
			foreach (RoyaleCollectibleItemSlot slot in slots)
			{
				if (slot.m_Player.enabled) player++;
				if (slot.m_Monster.enabled) monster++;
			}
			if (slots.Length > 0) Changed(ref m_RoyaleBar, "you " + player + ", monster " + monster, "films");
		}
	}
}
