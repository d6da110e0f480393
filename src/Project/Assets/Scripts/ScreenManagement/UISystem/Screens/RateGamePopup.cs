/*
 * Each of the three rating choices tells RateMeManager and then plays the outro. DisablePopup
 * hides the popup and then runs the close callback, if one was set.
 */
namespace UISystem.Screens
{
	using UnityEngine;
	using System;

	public class RateGamePopup : BaseScreen
	{
		[SerializeField] private Animator m_Animator;

		//Callback to call when closing the popup
		[HideInInspector] public Action m_CloseCallback;

		public void RateGame()
		{
			RateMeManager.Instance.RateMeNow();
			m_Animator.SetTrigger("PlayOutro");
		}

		public void Later()
		{
			RateMeManager.Instance.LaterRate();
			m_Animator.SetTrigger("PlayOutro");
		}

		public void Never()
		{
			RateMeManager.Instance.NeverRate();
			m_Animator.SetTrigger("PlayOutro");
		}

		private void Update()
		{
			// The Escape key, which is the Android back button, counts as Later.
			if (Input.GetKeyDown(KeyCode.Escape))
			{
				Later();
			}
		}

		public void DisablePopup()
		{
			gameObject.SetActive(false);

			//Check if we are passing a close callback
			if (m_CloseCallback != null)
				m_CloseCallback.Invoke();
		}
	}
}
