/*
 * Groups a dialogue head, speech balloon, text and animator so callers can set a line and show or
 * hide them together.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class SpindleDialogue
{
    public GameObject m_SpingleHead;
    public GameObject m_SpingleBalloon;
    [SerializeField]
    public Text m_SpindleText;
    public Animator m_SpindleAnimator;
		
    public void SetText(string text)
    {
        m_SpindleText.text = text;
    }
    
    /// <summary>
    /// Plays the intro and activates every piece; HideElements reverses activation without any
    /// animation.
    /// </summary>
    public void ShowElements()
    {
        m_SpindleAnimator.Play("SpindleDialogueIntro");
        m_SpingleHead.SetActive(true);
        m_SpingleBalloon.SetActive(true);
        m_SpindleText.enabled = true;
    }

    public void HideElements()
    {
        m_SpingleHead.SetActive(false);
        m_SpingleBalloon.SetActive(false);
        m_SpindleText.enabled = false;
    }
}
