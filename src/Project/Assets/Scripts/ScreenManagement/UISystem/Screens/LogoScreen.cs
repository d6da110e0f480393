/*
 * Screen with no behaviour of its own beyond BaseScreen; Update is empty.
 */
using UnityEngine;
using UnityEngine.UI;
using FindingMonstersSaveManager;
using UISystem.Views;
using Audio;

namespace UISystem.Screens
{
    public class LogoScreen : BaseScreen
    {
	    public LogoScreen ()
	    {
	    }

        void Update() 
	    {

	    }
    }
}
