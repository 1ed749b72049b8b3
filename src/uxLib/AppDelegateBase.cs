/*
 * Turns Unity's start, pause, resume and quit messages into virtual hooks that do nothing here,
 * for a subclass to override.
 */
using UnityEngine;

namespace uxLib
{
    /// <summary>
    /// The application's entry: init once at start, resign/become active on pause/resume, quit.
    /// </summary>
    public class AppDelegateBase : MonoBehaviour
    {
        void Start()
        {
            ApplicationInit();
        }

        void OnApplicationPause(bool paused)
        {
            // Unity sends true when the application goes to the background and false when it
            // returns, so each pause change calls exactly one hook.
            if (paused)
                ApplicationResignActive();
            else
                ApplicationBecomeActive();
        }

        void OnApplicationQuit()
        {
            ApplicationQuit();
        }

        protected internal virtual void ApplicationInit()
        {
        }

        protected internal virtual void ApplicationResignActive()
        {
        }

        protected internal virtual void ApplicationBecomeActive()
        {
        }

        protected internal virtual void ApplicationQuit()
        {
        }
    }
}
