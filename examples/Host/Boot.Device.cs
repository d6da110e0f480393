using UnityEngine;

namespace Host
{
	// The boot scene's device parts, as its prefabs set them: the rate and share popups switched on (with the picture a share
	// sends, blank), the title's idle videos, and the testers' cheats (InDeviceCheats: off as shipped, on with --cheats)
	public static partial class Boot
	{
		public const string IdleVideoWithSoundPath = "World/Cutscenes/Video_Idle";
		public const string IdleVideoNoSoundPath = "World/Cutscenes/Video_Idle_NoSound";

		// Program's --cheats option
		public static bool UseCheats;

		static void BuildDevice(Transform gameManager)
		{
			RateMeManager rateMe = gameManager.GetComponentInChildren<RateMeManager>();
			StandIn.SetField(rateMe, "m_Activated", true);
			rateMe.m_ShareMeNowPhoto = new Texture2D(512, 512);

			CutsceneManager cutscenes = gameManager.GetComponentInChildren<CutsceneManager>();
			StandIn.SetField(cutscenes, "m_IdleVideoWithSound", new VideoInfo { m_CutsceneDescriptor = Resources.Load<CutsceneDescriptor>(IdleVideoWithSoundPath) });
			StandIn.SetField(cutscenes, "m_IdleVideoNoSound", new VideoInfo { m_CutsceneDescriptor = Resources.Load<CutsceneDescriptor>(IdleVideoNoSoundPath) });

			StandIn.SetField(Child<InDeviceCheats>("InDeviceCheats", gameManager), "m_UseCheats", UseCheats);
		}
	}
}
