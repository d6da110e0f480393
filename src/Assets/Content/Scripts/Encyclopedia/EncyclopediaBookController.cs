/*
 * Forwards book notifications to the encyclopedia screen: it turns pages forward or back, shows
 * content after the intro and moves the book after the outro. It also plays the matching book
 * sound effects through the audio manager. Each handler takes no arguments and keeps no state.
 */
using UISystem.Screens;
using UnityEngine;

public class EncyclopediaBookController : MonoBehaviour
{
    public EncyclopediaScreen encyclopediaScreen;

    public void OnNextPage()
    {
        encyclopediaScreen.OnNextPage();
    }

    public void OnPreviousPage()
    {
        encyclopediaScreen.OnPreviousPage();
    }
    
    public void OnIntroEnd()
    {
        encyclopediaScreen.ShowContent();
    }

    public void OnOutroEnd()
    {
        encyclopediaScreen.BookOutroMove();
    }
    
    public void PlayBookClosing()
    {
        Audio.AudioManager.Instance.PlaySfx(Audio.AudioFMODEvents.SFX.BOOK_CLOSING);
    }

    public void PlayOpenBookSound()
    {        
        Audio.AudioManager.Instance.PlaySfx(Audio.AudioFMODEvents.SFX.OPEN_BOOK);
    }

    public void TurningPagesSound()
    {
        Audio.AudioManager.Instance.PlaySfx(Audio.AudioFMODEvents.SFX.TURNING_LOT_OF_PAGES);
    }

    public void TurningSinglePageSound()
    {        
        Audio.AudioManager.Instance.PlaySfx(Audio.AudioFMODEvents.SFX.SINGLE_PAGE_TURNING);
    }
}
