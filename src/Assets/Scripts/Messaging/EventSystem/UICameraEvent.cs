/*
 * Camera-mode UI event with IDs for film count, shutter, timer, zoom, pinch, HUD status queries,
 * the back button, the compass and item activation. Its payload is a zoom value, a film count, a
 * notification string and a game time pair. Each constructor sets one of these; the time pair has
 * no constructor and must be assigned after construction.
 */
using UnityEngine;

using Messaging;
using Messaging.EventSystem;

namespace Messaging.EventSystem
{
	public class UICameraEvent : SimpleEvent 
	{
		public static readonly int EXIT_CAMERA_GAME = MessagingManager.Hash( "exitcameramode" );
		public static readonly int SHOW_END_GAME_NOTIFICATION = MessagingManager.Hash( "showendgamenotification" );
		/// <summary>
		/// Built from the same "updatefilmcount" string as GameModeEvent.UPDATE_FILME_COUNT.
		/// </summary>
		public static readonly int UPDATE_FILM_COUNT = MessagingManager.Hash( "updatefilmcount" );
		public static readonly int UPDATE_FILM_COUNT_NO_ANIMATION = MessagingManager.Hash( "updatefilmcountnoanimation" );
		public static readonly int CAMERA_SHUTTER_CLICK = MessagingManager.Hash( "camerashutterclick" );
		public static readonly int CAMERA_CANT_SHUTTER_CLICK = MessagingManager.Hash( "cameracantshutterclick" );
		public static readonly int UPDATE_GAME_TIME_SLIDER = MessagingManager.Hash( "updategametimeslider" );
		public static readonly int ON_ZOOM_CHANGED = MessagingManager.Hash( "onzoomchanged" );
		public static readonly int ON_PINTCH = MessagingManager.Hash( "onpintch" );
		public static readonly int GET_HUD_STATUS = MessagingManager.Hash( "gethudstatus" );
		public static readonly int RESPOND_HUD_STATUS = MessagingManager.Hash( "respondhudstatus" );
		public static readonly int ON_BACK_BUTTON_PRESSED = MessagingManager.Hash( "onbackbuttonpressed" );
		public static readonly int CHANGE_COMPASS_STATUS = MessagingManager.Hash( "changeCompassStatus" );
		public static readonly int ITEM_SELFIE_ACTIVATED = MessagingManager.Hash( "itemselfieactivated" );
		public static readonly int ITEM_FIREWORKS_ACTIVATED = MessagingManager.Hash( "itemfireworksactivated" );
		public static readonly int ITEM_POGO_ACTIVATED = MessagingManager.Hash( "itempogoactivated" );
		public static readonly int ITEM_CANCELED = MessagingManager.Hash( "itemcanceled" );
		public static readonly int HIDE_ITEM_UI = MessagingManager.Hash( "hide_item_ui" );
		public static readonly int HURRY_TIMER = MessagingManager.Hash( "hurry_timer" );
		public static readonly int FINISHED_ENCYCLOPEDIA_BOOK_OUTRO_ANIMATION = MessagingManager.Hash( "finishedencyclopediabookoutroanimation" );
		
		public float zoomValue;
		public int filmCount;
		public string notification;

		/// <summary>
		/// Set by no constructor, so both stay 0 unless assigned on the instance before it is sent.
		/// </summary>
		public float gameTimeValue, gameTimeTotal;

		/// <summary>
		/// An int argument such as 3 picks the int overload and sets filmCount, while 0.5f picks
		/// this one; the other field then stays 0.
		/// </summary>
		public UICameraEvent( float zoomValue )
		{
			this.zoomValue = zoomValue;
		}

		public UICameraEvent( int filmCount )
		{
			this.filmCount = filmCount;
		}
		
		public UICameraEvent( string notification )
		{
			this.notification = notification;
		}
		
		/// <summary>
		/// Leaves every payload field at its default, for IDs that carry no data.
		/// </summary>
		public UICameraEvent(){}
	}		
}
