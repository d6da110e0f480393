/*
 * A spawn point that instantiates its film item as a child at its origin, facing the main camera,
 * and exposes the item's film component through CurrentFilm. It listens for camera game state
 * changes; on exit it destroys its film, clears CurrentFilm so the spawner reads as empty, and
 * unregisters its handlers.
 */
using UnityEngine;
using Messaging;
using Messaging.EventSystem;

namespace Inventory
{
	public class FilmSpawnerController : MonoBehaviour
	{
		const    string                FILM_TAG    = "CollectibleItem";

		[SerializeField]
		private CollectableFilmDescriptor  m_Film;
		private InteractiveObjects.InteractiveObjectFilm  m_CurrentFilm;

        public InteractiveObjects.InteractiveObjectFilm CurrentFilm
        {
            get { return m_CurrentFilm; }
            set { m_CurrentFilm = value; }
        }
		

		public             bool m_FirstSpawner;

		GameObject         mFilmObject;
		
		/// <summary>
		/// Each call instantiates a new item and overwrites mFilmObject and m_CurrentFilm. Clearing
		/// m_FirstSpawner means the priority from FilmManager's shuffle only applies to a spawner's
		/// first film.
		/// </summary>
		public void        Init () 
		{
			mFilmObject = Instantiate (m_Film.m_Item);

			mFilmObject.transform.parent = transform;
			mFilmObject.transform.localPosition = Vector3.zero;
            // Turns the item toward the camera once, at spawn time.
            mFilmObject.transform.LookAt(CameraController.Instance.mainCamera.transform);

			// If the prefab lacks this component, GetComponent returns null and the Init call
			// below throws.
			m_CurrentFilm = mFilmObject.GetComponent < InteractiveObjects.InteractiveObjectFilm > ();
            m_CurrentFilm.Init();
			m_FirstSpawner = false;
		}
		#region Messaging
		
		void Start()
		{
			MessagingManager.Instance.RegisterEvent(DefaultChannels.CAMERA_GAME, SimpleEvent.ENTER_STATE, OnEnterState );
			MessagingManager.Instance.RegisterEvent(DefaultChannels.CAMERA_GAME, SimpleEvent.EXIT_STATE, OnExitState );
		}

		void Update()
		{
			
		}

		void OnEnterState(SimpleEvent evt)
		{
			
		}
		
		/// <summary>
		/// Destroying the film and nulling the reference makes this spawner count as empty for
		/// FilmManager's next setup.
		/// </summary>
		void OnExitState(SimpleEvent evt)
		{
			if(m_CurrentFilm != null)
			{
				Destroy(m_CurrentFilm.gameObject);
				m_CurrentFilm = null;
			}

            //UnregisterMessage
			MessagingManager.Instance.UnregisterEvent(DefaultChannels.CAMERA_GAME, SimpleEvent.ENTER_STATE, OnEnterState );
			MessagingManager.Instance.UnregisterEvent(DefaultChannels.CAMERA_GAME, SimpleEvent.EXIT_STATE, OnExitState );
		}

		/// <summary>
		/// Unregisters again in case the object is destroyed without an exit-state event.
		/// </summary>
		void OnDestroy()
		{
			MessagingManager.Instance.UnregisterEvent(DefaultChannels.CAMERA_GAME, SimpleEvent.ENTER_STATE, OnEnterState );
			MessagingManager.Instance.UnregisterEvent(DefaultChannels.CAMERA_GAME, SimpleEvent.EXIT_STATE, OnExitState );
		}
		#endregion
		
		/// <summary>
		/// Returns early when no film is present; otherwise it asks the film to enter its destroy
		/// state rather than destroying it here.
		/// </summary>
		void KillItem()
		{
			if(m_CurrentFilm == null)
				return;
			
			m_CurrentFilm.DestroyState();
		}
	}
}
