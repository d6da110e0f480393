/*
 * Plain container for a round's outcome, holding photo lists, level info and score counters, with
 * no behavior or checks of its own.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CameraGame
{
    public class GameResult
    {
        public List<Photo> m_ValidPhotos;
        public List<Photo> m_ListPhotos;
        public LevelInfo m_LevelInfo;
        public int m_Cog;
        public int m_ValidPhotoScore;
        public int m_TotalPictures;

        public GameResult()
        { }
    }
}
