/*
 * Singleton that places film pickups on a set of spawner points and answers monster queries about
 * them. SetupFilms stores the settings and fills the initial spawners. SpawnFilm snapshots monster
 * positions as spheres and, after the respawn cooldown, fills one spawner chosen by
 * GetViableSpawner. GetViableSpawner prefers empty spawners outside every sphere and falls back in
 * stages. GetAvailableFilms and HasAvailableFilm filter the current films by their state and by
 * whether the monster can reach them.
 */
using UnityEngine;
using System.Collections.Generic;

using Messaging;
using Messaging.EventSystem;
using System;

public class FilmManager : MonoBehaviour
{
	public static FilmManager               mInstance;
    
	[SerializeField]
	private List < Inventory.FilmSpawnerController >        m_FilmSpawners;
    private LevelDescriptor m_CurrentLevelDescriptor;

    private CameraEvent     cameraEvent;

    private int             m_FilmNumber;
    private float           m_RespawnCooldown;

    /// <summary>
    /// Radius in world units of the sphere around each monster; spawners inside it are avoided when
    /// possible.
    /// </summary>
    public static readonly float MONSTER_CLOUD_RADIUS = 12.0f;

    //A cloud is a sphere defined by a center (m_Center) and a radious (m_Radius)
    private struct SphereCloud
    {
        public Vector3 m_Center;        //Center of the sphere (Game world coordinates)
        public float m_Radius;          //Radius of the sphere (Game world units)
    };
    /// <summary>
    /// Replaced by an empty list in SetupFilms and by a fresh snapshot in UpdateMonsterClouds.
    /// </summary>
    private List <SphereCloud> m_MonsterClouds = null;      //List of spheres defined as a cloud around monsters for selecting a spawner avoiding the monsters proximity

    //Return the number of taps to catch that the player has to do
    [HideInInspector]
    public int m_PlayerTapsToCatch;

	void Awake()
	{
		mInstance = this;
	}
    
    /// <summary>
    /// The cloud list is emptied before populating, so monster proximity plays no part in the
    /// initial placement.
    /// </summary>
    public void SetupFilms(int filmNumber, int playerTapsToCatch, float respwanCooldown)
    {
        m_FilmNumber        = filmNumber;
        m_PlayerTapsToCatch = playerTapsToCatch;
        m_RespawnCooldown   = respwanCooldown;

        m_MonsterClouds = new List<SphereCloud>();

        PopulateInitialSpawners(m_FilmNumber);
    }
		
    /// <summary>
    /// Accepts films in the idle or interacting state that the monster can reach, in spawner list
    /// order.
    /// </summary>
    public List<InteractiveObjects.InteractiveObjectFilm>   GetAvailableFilms(MonsterController currentMonster)
    {
        List < InteractiveObjects.InteractiveObjectFilm > films = new List<InteractiveObjects.InteractiveObjectFilm>();

        foreach (Inventory.FilmSpawnerController spawner in m_FilmSpawners)
        {
            if (null != spawner.CurrentFilm)
            {
                InteractiveObjects.InteractiveObjectFilm film = spawner.CurrentFilm;
                
                if((film.GetCurrentState() is InteractiveObjects.FilmIdleState || film.GetCurrentState() is InteractiveObjects.FilmInteractingState) &&
                    currentMonster.IsPointReachableForMonster((film.transform.position)))
                {
                    films.Add(film);
                }

            }
        }

        return films;
    }


    /// <summary>
    /// Stricter than GetAvailableFilms: only idle films count, and it stops at the first reachable
    /// one.
    /// </summary>
    public bool HasAvailableFilm(MonsterController currentMonster)
    {
        foreach (Inventory.FilmSpawnerController spawner in m_FilmSpawners)
        {
            if(null != spawner.CurrentFilm)
            {
                InteractiveObjects.InteractiveObjectFilm film = spawner.CurrentFilm;

                if ((film.GetCurrentState() is InteractiveObjects.FilmIdleState && currentMonster.IsPointReachableForMonster((film.transform.position))))
                {
                    return true;
                }

            }
        }

        return false;
    }

    public bool  IsSpawnerInsideAnyMonsterCloud(Inventory.FilmSpawnerController spawner)
    {
        if (m_MonsterClouds != null)
        {
            foreach (SphereCloud cloud in m_MonsterClouds)
            {
                // Inclusive test; a spawner exactly 12 units from a monster counts as inside.
                Vector3 dist = cloud.m_Center - spawner.transform.position;
                if (dist.magnitude <= cloud.m_Radius)
                    return true;
            }
        }

        return false;
    }

	/// <summary>
	/// Picks in three tiers: empty spawners outside all clouds, then any empty spawner, then every
	/// spawner. Example: with 5 spawners, 2 inside clouds and 1 holding a film, the 2 remaining
	/// become candidates. The candidates are shuffled and the first is returned; an empty
	/// m_FilmSpawners makes the index throw.
	/// </summary>
	public Inventory.FilmSpawnerController GetViableSpawner()
	{
		List < Inventory.FilmSpawnerController > availableSpawners = new List < Inventory.FilmSpawnerController > ();

		for(int i = 0; i < m_FilmSpawners.Count; i++)
		{
			Inventory.FilmSpawnerController currentSpawner = m_FilmSpawners[i];
	
            //First check if the spawner is inside a monster cloud. If it is, then try next point
            if (IsSpawnerInsideAnyMonsterCloud(currentSpawner))
                continue;

            //If it's free of monsters then check if it's available to be used
			if(currentSpawner.CurrentFilm != null)
				continue;		

			availableSpawners.Add(m_FilmSpawners[i]);
		}

        //In case all the points are in monster clouds
        if (availableSpawners.Count == 0)
        {
            for (int i = 0; i < m_FilmSpawners.Count; i++)
            {
                Inventory.FilmSpawnerController currentSpawner = m_FilmSpawners[i];
                if (currentSpawner.CurrentFilm == null)
                    availableSpawners.Add(m_FilmSpawners[i]);
            }

            //And in case every spawner holds a film
            if (availableSpawners.Count == 0)
                availableSpawners.AddRange(m_FilmSpawners);
        }

        // The shuffle puts spawners flagged m_FirstSpawner ahead of the rest, so index 0 is one of
        // them when any is a candidate.
        ShuffleSpawners(availableSpawners);

		return availableSpawners[0];
	}

	private void PopulateInitialSpawners(int quantity)
	{
		// A quantity larger than the spawner count logs a warning and spawns nothing at all.
		if(quantity > m_FilmSpawners.Count)
		{
			Debug.LogWarning("### Film Manager -> The film quantity should be equal or less than spawners avaible");
			return;
		}
		
        // Each Init fills the spawner's CurrentFilm, so the next GetViableSpawner call skips it;
        // Init also clears m_FirstSpawner.
        for (int i = 0; i < quantity; i++)
        {
            GetViableSpawner().Init();
        }
	}

	/// <summary>
	/// First pass is a Fisher–Yates shuffle: the int overload of Random.Range excludes its max, so
	/// each index i swaps with one in i..Count-1. The second pass moves flagged spawners to the
	/// front.
	/// </summary>
	private void ShuffleSpawners(List<Inventory.FilmSpawnerController> spawnerList)
	{
		for (int i = 0; i < spawnerList.Count; i++) 
		{
			Inventory.FilmSpawnerController temp = spawnerList[i];
			int randomIndex = UnityEngine.Random.Range(i, spawnerList.Count);
			spawnerList[i] = spawnerList[randomIndex];
			spawnerList[randomIndex] = temp;
		}

		//Si hay un spawner de primera carga, lo reordenará para que aparezca primero
		for(int i = 0; i < spawnerList.Count; i++)
		{
			Inventory.FilmSpawnerController currentSpawner = spawnerList[i];
			
			if(currentSpawner.m_FirstSpawner)
				continue;
			
			// The search starts at i and swaps the first flagged spawner found into position i.
			// Example: [A, F, B] with F flagged becomes [F, A, B]; at i = 1 no flagged entry
			// remains, so nothing more moves.
			for(int j = i; j < spawnerList.Count; j++)
			{
				Inventory.FilmSpawnerController favoriteSpawner = spawnerList[j];
				
				if(favoriteSpawner.m_FirstSpawner)
				{
					Inventory.FilmSpawnerController temp = spawnerList[i];
					spawnerList[i] = spawnerList[j];
					spawnerList[j] = temp;
					break;
				}
			}
		}
	}

    /// <summary>
    /// Takes a snapshot of each main AI's monster position at call time; the spheres do not follow
    /// later movement.
    /// </summary>
    private void UpdateMonsterClouds()
    {
        m_MonsterClouds = new List<SphereCloud>();

        foreach (AIController ai in MonsterManager.Instance.m_MainAIs)
        {
            SphereCloud cloud = new SphereCloud();

            cloud.m_Center = ai.m_MonsterController.gameObject.transform.position;
            cloud.m_Radius = MONSTER_CLOUD_RADIUS;

            m_MonsterClouds.Add(cloud);
        }
    }

    /// <summary>
    /// Draws the current clouds as wire spheres in the editor.
    /// </summary>
    private void OnDrawGizmos()
    {
        if (m_MonsterClouds != null)
        {
            foreach (SphereCloud cloud in m_MonsterClouds)
            {
                Gizmos.DrawWireSphere(cloud.m_Center, cloud.m_Radius);
            }
        }
    }
    
    public void  SpawnFilm()
    {
        UpdateMonsterClouds();
        // The clouds are captured now, not when the film appears after the cooldown. Invoke finds
        // the method by its name string, so renaming InstantlySpawnFilm breaks this call without a
        // compile error.
        Invoke("InstantlySpawnFilm", m_RespawnCooldown);
    }
	
	/// <summary>
	/// Spawns with no delay, reusing whatever cloud snapshot was last taken, then announces the
	/// spawn as a camera-mode trigger.
	/// </summary>
	public void  InstantlySpawnFilm()
	{
		GetViableSpawner().Init();
        MessagingManager.Instance.DispatchEvent(DefaultChannels.CAMERA_MODE_TRIGGERS, CameraModeNormalTriggerEvent.CAMERA_MODE_TRIGGER_EVENT, new CameraModeNormalTriggerEvent(TriggerObject.TriggerType.ROYALE_SPAWN_FILM));
	}
}
