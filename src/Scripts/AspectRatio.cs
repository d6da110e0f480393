/*
 * Computes an aspect ratio as the longer side over the shorter, caching the screen's value on
 * first request.
 */
using UnityEngine;

public class AspectRatio : MonoBehaviour
{	
	static float _aspectRatio = 0;
	public static float GetAspectRatioScreen()
	{
		if(_aspectRatio == 0)
		{
			_aspectRatio = GetAspectRatioValue(Screen.width, Screen.height);
		}
		return _aspectRatio;
	}
	//Always get value bigger than 1
	public static float GetAspectRatioValue(float x, float y)
	{
		// Example: 1080 and 1920 give 1920/1080, about 1.78; equal sides give 1.
		if(x > y)
			return x / y;
		else
			return y / x;
	}

    public static float GetAspectRatioValue(Vector2 vec)
    {
        return GetAspectRatioValue(vec.x, vec.y);
    }
	
}
