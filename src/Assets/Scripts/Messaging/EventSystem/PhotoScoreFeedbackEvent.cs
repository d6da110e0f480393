/*
 * Photo score feedback event carrying either a Photo or a PhotoScoreFeedback, with IDs to show,
 * remove and reset the feedback.
 */
using Messaging;

namespace Messaging.EventSystem
{
	/// <summary>
	/// SimpleEvent event;
	/// </summary>
	public class PhotoScoreFeedbackEvent : SimpleEvent 
	{
		public Photo m_Photo;
		public PhotoScoreFeedback m_Feedback;

		public static readonly int SHOW_FEEDBACK = MessagingManager.Hash( "photoscorefeedbackshow" );
		public static readonly int REMOVE_FEEDBACK = MessagingManager.Hash( "photoscorefeedbackremove" );
		public static readonly int RESET_FEEDBACK = MessagingManager.Hash( "photoscorefeedbackreset" );
		
		public PhotoScoreFeedbackEvent( Photo photo )
		{
			m_Photo = photo;
		}
		
		/// <summary>
		/// Sets only the feedback and leaves m_Photo null, so receivers must check which field was
		/// filled.
		/// </summary>
		public PhotoScoreFeedbackEvent( PhotoScoreFeedback feedback )
		{
			m_Feedback = feedback;
		}
	}
}
