/*
 * A BaseScreen that only holds a loading object set in the inspector.
 */
using UnityEngine;

namespace UISystem.Screens
{
  public class SplashScreen : BaseScreen
  {
    public GameObject loading;

  }
}
