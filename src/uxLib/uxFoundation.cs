/*
 * Lazily creates a single uxFoundation object that persists across scene loads; the bridge
 * singletons are parented under it.
 */
using UnityEngine;

namespace uxLib
{
    /// <summary>
    /// The persistent object the library's service objects hang under.
    /// </summary>
    public class uxFoundation : MonoBehaviour
    {
        private static uxFoundation _instance;

        public static uxFoundation Instance
        {
            get
            {
                // Unity's null check is also true once the object has been destroyed, so a new one
                // is made in that case.
                if (_instance == null)
                {
                    var go = new GameObject("uxFoundation");
                    DontDestroyOnLoad(go);
                    _instance = go.AddComponent<uxFoundation>();
                }
                return _instance;
            }
        }
    }
}
