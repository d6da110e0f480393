/*
 * Saves a level's photos as JPG files according to the player's auto-save setting. Save picks all
 * photos or only the top-scoring one and records the choice in analytics. It then starts the
 * write-permission flow, and Write runs only if that flow reports the permission granted.
 */
using System;
using System.Collections.Generic;
using System.IO;
using CameraGame;
using FindingMonstersSaveManager;
using Messaging;
using UnityEngine;

namespace UISystem.Screens
{
    /// <summary>
    /// The settings' auto-save choice (AutoSavePhotosSetting: all, the best, none): at a level's result the photos it names are
    /// saved as JPG files in the device's pictures folder, once the player has given the game the write permission.
    /// </summary>
    public static class AutoSavePhotos
    {
        public static string PicturesFolder
        {
            get { return Path.Combine(Application.persistentDataPath, "Pictures"); }
        }

        public static void Save(GameResult result)
        {
            // A setting that was never saved reads as NONE, so nothing is written until the player
            // picks an option.
            SettingsScreen.SavePhotos setting = (SettingsScreen.SavePhotos)SaveManager.Instance.LoadInt(SaveTokensSettings.AUTO_SAVE_PHOTOS, (int)SettingsScreen.SavePhotos.NONE, SaveManager.SaveType.GLOBAL);
            if (setting == SettingsScreen.SavePhotos.NONE)
                return;

            // The list is copied, so sorting and trimming for BEST leave the result's own list
            // untouched.
            List<Photo> photos = new List<Photo>(result.m_ListPhotos);
            if (setting == SettingsScreen.SavePhotos.BEST && photos.Count > 0)
            {
                photos.Sort((a, b) => b.m_PhotoScore.CompareTo(a.m_PhotoScore));
                // Keeps only the highest score: scores 40, 90, 70 sort to 90, 70, 40, and 90 is
                // kept.
                photos.RemoveRange(1, photos.Count - 1);
            }

            string level = result.m_LevelInfo.LvlDescriptor.name;
            AnalyticsHelper.Instance.HitEvent(setting == SettingsScreen.SavePhotos.ALL ? AnalyticsEvent.AUTO_SAVE_PHOTOS_ALL : AnalyticsEvent.AUTO_SAVE_PHOTOS_BEST, level);

            // Photos are written only inside this callback, and only when granted is true.
            PermissionHandler.Instance.WritePermissionFlowFinished = granted =>
            {
                if (granted)
                    Write(photos, level);
            };
            PermissionHandler.Instance.StartWritePermissionRequest();
        }

        private static void Write(List<Photo> photos, string level)
        {
            Directory.CreateDirectory(PicturesFolder);
            // One timestamp covers the whole batch, and the index suffix keeps the names apart as
            // _1.jpg, _2.jpg and so on.
            string time = DateTime.Now.ToString("yyyyMMdd_HHmmss");
            for (int i = 0; i < photos.Count; i++)
            {
                string file = Path.Combine(PicturesFolder, "FindingMonsters_" + time + "_" + (i + 1) + ".jpg");
                File.WriteAllBytes(file, photos[i].picture.EncodeToJPG());
                Debug.Log("Photo saved: " + file);
                AnalyticsHelper.Instance.HitEvent(AnalyticsEvent.PHOTO_SAVING, level);
            }
        }
    }
}
