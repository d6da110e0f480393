namespace Messaging.QueuedMessage
{
	// Queued on LOADING before the loading screen shows: what it shows for the level being loaded
	public class LoadingParametersMessage : SimpleMessage
	{
		public Loading.LoadingParameters parameters;
		public bool m_FirstTime;

		public LoadingParametersMessage(Loading.LoadingParameters loadingParameters, bool firstTime)
		{
			parameters = loadingParameters;
			m_FirstTime = firstTime;
		}
	}
}
