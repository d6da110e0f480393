/*
 * Describes analytics events as serializable key records, keeps a list of them in an asset, and
 * lets a component send an event through the messaging helper singleton.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

namespace AnalyticsModule
{
    [Serializable]
    public class AnalyticsEventInfo
    {
        [AnalyticsEventHelper]
        public string key;
        public string category;
        public string label;
        public bool enabled = true;

        /// <summary>
        /// Sets only key and enabled; category and label stay null.
        /// </summary>
        public static AnalyticsEventInfo Create(string key, bool enabled)
        {
            return new AnalyticsEventInfo { key = key, enabled = enabled };
        }
    }

    [Serializable]
    public class AnalyticsEventCollection : ScriptableObject
    {
        public List<AnalyticsEventInfo> collection = new List<AnalyticsEventInfo>();
    }

    public class AnalyticsHitComponent : MonoBehaviour
    {
        public string kindOfEvent;

        /// <summary>
        /// Passes kindOfEvent as it is set, together with the given parameter and value, to
        /// HitEvent on each call.
        /// </summary>
        public void Fire(string parameter, long eventValue)
        {
            Messaging.AnalyticsHelper.Instance.HitEvent(kindOfEvent, parameter, eventValue);
        }
    }
}

/// <summary>
/// Marker attribute with no members; it only tags fields such as key.
/// </summary>
public class AnalyticsEventHelper : PropertyAttribute
{

}
