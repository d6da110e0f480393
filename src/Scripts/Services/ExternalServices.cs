/*
 * Starts third-party services at launch unless the static ENABLED flag is false; the only service
 * started is CrittercismAndroid, which gets the app id constant.
 */
using UnityEngine;

namespace OverGame
{
	public class ThirdPartyServices
	{
		//Global flag to disable third party services	
		public static readonly bool ENABLED = true;

        // Crittercism
		public static readonly string CRITTERCISM_APP_ID = "YOUR_CRITTERCISM_APP_ID";	

		public ThirdPartyServices()
		{
		}	

		public static void InitAllServices()
		{
			if (ENABLED == false)
			{
				return;
			}
			
			InitCrittercism();
		}
		
		private static void InitCrittercism()
		{
			CrittercismAndroid.Init(CRITTERCISM_APP_ID);
		}
	}
}
