/*
 * Keeps a ranked list of at most six photos, highest score first. Each Add destroys the textures
 * of photos trimmed earlier, appends, re-sorts by score and trims the lowest entries into a
 * pending list. Photos removed by trimming keep their texture until the next Add or Clear destroys
 * it.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

public class PhotoListController
{
    private List<Photo> m_PhotoList;
    private List<Photo> m_DestroyPhotos;
    /// <summary>
    /// Counts every photo ever added, not the current list size, which is capped.
    /// </summary>
    private int m_PhotoCount;
    private static readonly int HARD_PHOTO_CAP = 6;

    public List<Photo> PhotoList { get { return m_PhotoList; } }
    public int PhotoCount { get { return m_PhotoCount; } }

    public PhotoListController()
    {
        m_PhotoList = new List<Photo>();
        m_DestroyPhotos = new List<Photo>();
        m_PhotoCount = 0;
    }

    public void Add(Photo photo)
    {
        if (photo != null)
        {
            // Textures trimmed by the previous Add are released first, before a new trim can queue
            // more.
            DestroyList();
            m_PhotoList.Add(photo);
            m_PhotoCount++;

            Sort();
            ManageList();
        }
    }

    public void Clear()
    {
        if (m_PhotoList == null)
        {
            return;
        }
        DestroyList();
        int count = m_PhotoList.Count;
        for (int x = 0; x < count; x++)
        {
            DestroyPhoto(m_PhotoList[x]);
        }
        m_PhotoList.Clear();
        // After Clear, PhotoList returns null and further Clear calls return immediately.
        m_PhotoList = null;
    }

    private void Sort()
    {
        if (m_PhotoList.Count == 0)
        {
            return;
        }
        List<Photo> ordered = new List<Photo>();
        // OrderByDescending is stable, so a new photo tying existing scores sorts after them and
        // is trimmed first.
        foreach (Photo item in m_PhotoList.OrderByDescending(x => x.m_PhotoScore))
        {
            ordered.Add(item);
        }
        m_PhotoList = ordered;
    }

    private void ManageList()
    {
        while (m_PhotoList.Count > HARD_PHOTO_CAP)
        {
            // The last entry has the lowest score because Sort ran just before.
            Photo toRemove = m_PhotoList[m_PhotoList.Count - 1];
            m_DestroyPhotos.Add(toRemove);
            m_PhotoList.Remove(toRemove);
        }
    }

    private void DestroyPhoto(Photo toKill)
    {
        // Releases the Texture2D object itself, not a GameObject.
        GameObject.Destroy(toKill.picture);
        toKill.picture = null;
    }

    private void DestroyList()
    {
        while (m_DestroyPhotos.Count > 0)
        {
            Photo targetPhoto = m_DestroyPhotos[0];
            DestroyPhoto(targetPhoto);
            m_DestroyPhotos.Remove(targetPhoto);
        }
    }
}
