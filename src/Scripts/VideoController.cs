/*
 * Plays a cutscene's named movie full screen on a black background through Unity's Handheld API
 * and returns that call's result.
 */
using UnityEngine;

public static class VideoPlayer {

	public static bool PlayVideo(CutsceneDescriptor cutScene, FullScreenMovieControlMode fullScreenMovieControlMode = FullScreenMovieControlMode.CancelOnInput) {

		return Handheld.PlayFullScreenMovie(cutScene.m_CutsceneName, Color.black, fullScreenMovieControlMode);
	}
}
