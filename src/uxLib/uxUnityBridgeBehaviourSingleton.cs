using UnityEngine;

namespace uxLib
{
    /// <summary>
    /// The native side of a bridge.
    /// </summary>
    public class uxUnityBridge
    {
        public AndroidJavaObject Ptr;
    }

    /// <summary>
    /// A service singleton talking to its native side. Its object is named after the bridge,
    /// so the native answers reach it through UnitySendMessage.
    /// </summary>
    public abstract class uxUnityBridgeBehaviourSingleton<T> : MonoBehaviour where T : uxUnityBridgeBehaviourSingleton<T>
    {
        private static T _instance;

        protected readonly uxUnityBridge _bridge = new uxUnityBridge();

        protected static T GetInstance<TImpl>(string bridgeName) where TImpl : T
        {
            if (_instance == null)
            {
                var go = new GameObject(bridgeName);
                go.transform.parent = uxFoundation.Instance.transform;
                _instance = go.AddComponent<TImpl>();
                _instance.CreateNativeInstance();
            }
            return _instance;
        }

        protected abstract void CreateNativeInstance();

        protected abstract void DestroyNativeInstance();

        protected virtual void OnDestroy()
        {
            DestroyNativeInstance();
        }
    }
}
