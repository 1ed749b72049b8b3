/*
 * Wraps a native Flurry helper reached through the bridge singleton. StartSdk starts it only when
 * the Flurry settings exist and are enabled. Until then every logging call does nothing, so
 * StartSdk must be called first.
 */
using UnityEngine;

namespace uxLib.Analytics
{
    /// <summary>
    /// Flurry analytics: events with parameters given as name, value pairs; timed events.
    /// </summary>
    public class uxFlurry : uxUnityBridgeBehaviourSingleton<uxFlurry>
    {
        private const string bridgeName = "uxFlurry";

        public static uxFlurry Instance
        {
            get { return GetInstance<uxFlurry>(bridgeName); }
        }

        private bool _enabled;

        protected override void CreateNativeInstance()
        {
            _bridge.Ptr = new AndroidJavaObject("com.uxlib.flurry.FlurryHelper");
        }

        protected override void DestroyNativeInstance()
        {
            _bridge.Ptr = null;
        }

        public void StartSdk()
        {
            var settings = uxAssembly.Instance.Flurry;
            if (settings == null || !settings.Enabled)
            {
                Debug.Log("uxFlurry is disabled");
                return;
            }

            _bridge.Ptr.Call("start");
            _enabled = true;
        }

        /// <summary>
        /// parameters are flat name, value pairs, for example "level", "3".
        /// </summary>
        public void LogEvent(string eventName, params string[] parameters)
        {
            if (_enabled)
                _bridge.Ptr.Call("logEvent", eventName, parameters, false);
        }

        public void BeginTimedEvent(string eventName, params string[] parameters)
        {
            // Timed events go through the same native logEvent call as plain ones, with the last
            // argument true; EndTimedEvent closes one by name.
            if (_enabled)
                _bridge.Ptr.Call("logEvent", eventName, parameters, true);
        }

        public void EndTimedEvent(string eventName, params string[] parameters)
        {
            if (_enabled)
                _bridge.Ptr.Call("endTimedEvent", eventName, parameters);
        }
    }
}
