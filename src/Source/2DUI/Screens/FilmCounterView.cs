/*
 * Shows the film count on the HUD. UpdateFilmAmount stores the count and fires the feedback
 * trigger, and also fires an alert trigger when the count is at or below AlertTime. Only
 * UpdateFilmLabel writes the label text, and the no-animation path calls it directly.
 */
using UnityEngine;
using UnityEngine.UI;
using UISystem.Screens;

public class FilmCounterView : MonoBehaviour
{
	
	[SerializeField]
	private Animator m_Animator;
	
	private int m_filmAmount = 0;
	
	[SerializeField]
	private Text m_filmAmountText;

	public int AlertTime;

    [SerializeField]
    private CameraModeScreen m_CameraModeScreen;
    
    public void UpdateFilmAmount(int p_amount)
	{
		m_filmAmount = p_amount;
		m_Animator.SetTrigger("PlayFilmFeedback");

		if(p_amount <= AlertTime)
		{
			m_Animator.SetTrigger("FilmAlert");
		}
	}

	public void UpdateFilmAmountWithoutAnimation(int p_amount)
	{
		m_filmAmount = p_amount;
		UpdateFilmLabel();
	}

	public void UpdateFilmLabel()
	{
		m_filmAmountText.text = m_filmAmount.ToString();
	}

    public void ShowZoomFinished()
    {
        m_CameraModeScreen.CameraHUDTutorialStep01Finished();
    }
}
