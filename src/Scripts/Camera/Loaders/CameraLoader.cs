/*
 * Instantiates the map, monster and camera manager prefabs, in that order, when the loader starts.
 */
using UnityEngine;

namespace CameraMode
{
	public class CameraLoader : MonoBehaviour
	{
		public GameObject mapPrefab;
		public GameObject monsterPrefab;
		public GameObject cameraManagerPrefab;

		private void Start()
		{
			InitMap();
			InitMonster();
			InitCamera();
		}

		private void InitMap()
		{
			Instantiate(mapPrefab);
		}

		private void InitMonster()
		{
			Instantiate(monsterPrefab);
		}

		private void InitCamera()
		{
			Instantiate(cameraManagerPrefab);
		}
	}
}
