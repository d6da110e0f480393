/*
 * Flash event carrying two callbacks, one to take the picture and one to run after the photo
 * preview.
 */
using UnityEngine;

using Messaging;
using Messaging.EventSystem;

using System;

namespace Messaging.EventSystem 
{
	public class UIFlashCameraEvent : SimpleEvent 
	{
		public static readonly int FLASH_CAMERA = MessagingManager.Hash( "flashcamera" );
			
		public Action m_TakePictureAction;
		public Action m_AfterPhotoPreview;
		
		public UIFlashCameraEvent( Action takePictureAction, Action afterPhotoPreview)
		{
			m_TakePictureAction = takePictureAction;
			m_AfterPhotoPreview = afterPhotoPreview;
		}
			
		/// <summary>
		/// Leaves both actions null, and invoking a null Action throws, so receivers must check
		/// first.
		/// </summary>
		public UIFlashCameraEvent(){}
	}
}
