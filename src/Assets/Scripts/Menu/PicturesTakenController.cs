using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// The pictures taken in the level, on the score screen: each picture with its score, and the tags and prizes of the
// first one, the picture the score screen shows first.
public class PicturesTakenController : MonoBehaviour
{
	[System.Serializable]
	public class PictureItem
	{
		public GameObject Item;
		public RawImage Picture;
		public Text ScoreText;
	}

	public ScoreScreenPrizesView m_PrizesView;

	[SerializeField] private PhotoTagsController m_PhotoTagsController;
	[SerializeField] private PictureItem[] m_Pictures;

	public void Setup(List<Photo> photos)
	{
		for (int i = 0; i < m_Pictures.Length; i++)
		{
			// Slots past the photo count are hidden, and photos past the slot count are not shown.
			bool taken = i < photos.Count;
			m_Pictures[i].Item.SetActive(taken);

			if (taken)
			{
				m_Pictures[i].Picture.texture = photos[i].picture;
				m_Pictures[i].ScoreText.text = photos[i].m_PhotoScore.ToString();
			}
		}

		// Precondition: photos has at least one entry, because photos[0] on an empty list throws.
		m_PhotoTagsController.UpdateTags(photos[0], m_PrizesView);
	}

	//Levels without score show the pictures only
	public void HidePicturesScore()
	{
		foreach (PictureItem picture in m_Pictures)
		{
			picture.ScoreText.gameObject.SetActive(false);
		}
	}
}
