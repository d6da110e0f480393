/*
 * Component exposing a public ClickHandler method whose body performs no action.
 */
using UnityEngine;

public class MovieButtonView : MonoBehaviour 
{		
	public void ClickHandler()
	{
	}
}
