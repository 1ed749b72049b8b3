// Stands in for com.uxlib.ads.appodeal.AppodealHelper, the Appodeal side of uxLib: ads are loaded once started, each ad shown is recorded, a video counts as watched to the end unless a test set VideoWatched to false.
using System.Collections.Generic;
using com.unity3d.player;
using UnityEngine;

namespace com.uxlib.ads.appodeal
{
    public class AppodealHelper
    {
        public static readonly List<string> Shown = new List<string>();
        public static bool VideoWatched = true;

        readonly string _unityObject;
        bool _started;

        public AppodealHelper(string unityObject)
        {
            _unityObject = unityObject;
        }

        public void start()
        {
            _started = true;
        }

        public bool isLoaded(string adType)
        {
            return _started;
        }

        public void show(string adType)
        {
            Shown.Add(adType);
            Debug.Log("Appodeal: " + adType + " shown" + (VideoWatched ? string.Empty : ", closed before the end"));
            UnityPlayer.UnitySendMessage(_unityObject, "OnAdClosed", VideoWatched ? "1" : "0");
        }
    }
}
