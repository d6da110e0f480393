using UnityEngine;

namespace UISystem
{
	// A screen that UIManager creates from its prefab and drives: Init once, then BeforeShow/OnShow around showing it
	// and BeforeHide/OnHide around hiding it. Each screen overrides the steps it needs.
	public class BaseScreen : MonoBehaviour
	{
		// Set by UIManager once Init has run
		public bool initialized;

		public virtual void Init()
		{
		}

		public virtual void BeforeShow()
		{
		}

		public virtual void OnShow()
		{
		}

		public virtual void BeforeHide()
		{
		}

		public virtual void OnHide()
		{
		}
	}
}

// Imported by LogoScreen and PopupMonsterScreen; nothing of theirs lives there
namespace UISystem.Views
{
}

namespace UISystem.MonoBehaviors
{
}
