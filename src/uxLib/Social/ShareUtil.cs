/*
 * Opens the system share sheet through a native Android helper, reached by the ShareUtil instance
 * that GetInstance creates on first use.
 */
using UnityEngine;

namespace uxLib.Social
{
    /// <summary>
    /// The system share sheet: a text with an image.
    /// </summary>
    public class ShareUtil : uxUnityBridgeBehaviourSingleton<ShareUtil>
    {
        private const string bridgeName = "ShareUtil";

        public static ShareUtil Instance
        {
            get { return GetInstance<ShareUtil>(bridgeName); }
        }

        protected override void CreateNativeInstance()
        {
            _bridge.Ptr = new AndroidJavaObject("com.uxlib.social.ShareHelper");
        }

        protected override void DestroyNativeInstance()
        {
            _bridge.Ptr = null;
        }

        public void Share(string text, Texture2D image)
        {
            // The image goes across as PNG bytes, or as null when no image is given.
            _bridge.Ptr.Call("share", text, image != null ? image.EncodeToPNG() : null);
        }
    }
}
