using System;
using UnityEngine;

namespace uxLib.Ads
{
    public enum uxAppodealAdType
    {
        Interstitial,
        SkippableVideo,
        RewardedVideo
    }

    /// <summary>
    /// Appodeal ads: interstitials and videos, shown when loaded; a video reports whether it was watched to the end.
    /// </summary>
    public class uxAppodeal : uxUnityBridgeBehaviourSingleton<uxAppodeal>
    {
        private const string bridgeName = "uxAppodeal";

        public static uxAppodeal Instance
        {
            get { return GetInstance<uxAppodeal>(bridgeName); }
        }

        private bool _enabled;
        private Action<bool> _onClosed;

        protected override void CreateNativeInstance()
        {
            _bridge.Ptr = new AndroidJavaObject("com.uxlib.ads.appodeal.AppodealHelper", bridgeName);
        }

        protected override void DestroyNativeInstance()
        {
            _bridge.Ptr = null;
        }

        public void StartSdk()
        {
            var settings = uxAssembly.Instance.Appodeal;
            if (settings == null || !settings.Enabled)
            {
                Debug.Log("uxAppodeal is disabled");
                return;
            }

            _bridge.Ptr.Call("start");
            _enabled = true;
        }

        public bool IsLoaded(uxAppodealAdType type)
        {
            return _enabled && _bridge.Ptr.Call<bool>("isLoaded", type.ToString());
        }

        /// <summary>
        /// Shows an ad of that type; onClosed gets whether it was watched to the end (false at once when none is loaded).
        /// </summary>
        public void Show(uxAppodealAdType type, Action<bool> onClosed = null)
        {
            if (!IsLoaded(type))
            {
                if (onClosed != null)
                    onClosed(false);
                return;
            }

            _onClosed = onClosed;
            _bridge.Ptr.Call("show", type.ToString());
        }

        #region Callbacks

        void OnAdClosed(string msg)
        {
            var onClosed = _onClosed;
            _onClosed = null;
            if (onClosed != null)
                onClosed(msg == "1");
        }

        #endregion
    }
}
