using System.Collections;
using TouchScript;
using UnityEngine;

namespace Alpha
{
    /// <summary>
    /// The scene's controller: runs the actions, keeps the dialogs pool, turns touch on and off
    /// </summary>
    public class SceneController : MonoBehaviour
    {
        private static SceneController _instance;

        private tk2dCamera _tk2dCamera;

        public static SceneController Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = FindObjectOfType<SceneController>();
                    if (_instance == null)
                        _instance = new GameObject("SceneController").AddComponent<SceneController>();
                }
                return _instance;
            }
        }

        /// <summary>
        /// True once the controller is going away (application quit or destroyed): nobody should reach Instance then
        /// </summary>
        public static bool IsShuttingDown { get; private set; }

        public ActionManager ActionManager { get; private set; }

        public DialogsPool DialogsPool { get; private set; }

        /// <summary>
        /// The tk2d camera lays the game out in pixels: one world unit is one pixel
        /// </summary>
        public float PixelsPerMeter
        {
            get { return 1; }
        }

        /// <summary>
        /// While false, taps don't reach the game
        /// </summary>
        public bool TouchEnabled
        {
            get { return TouchManager.Enabled; }
            set { TouchManager.Enabled = value; }
        }

        public tk2dCamera tk2dCamera
        {
            get
            {
                if (_tk2dCamera == null)
                {
                    _tk2dCamera = FindObjectOfType<tk2dCamera>();
                    if (_tk2dCamera == null)
                        _tk2dCamera = new GameObject("tk2dCamera").AddComponent<tk2dCamera>();
                }
                return _tk2dCamera;
            }
        }

        /// <summary>
        /// Answers on the next frame with a picture of that part of the view (blank: nothing is drawn here)
        /// </summary>
        public void TakeScreenshot(ViewType view, Rect rect, System.Action<Texture2D> callBack)
        {
            StartCoroutine(Screenshot(rect, callBack));
        }

        private IEnumerator Screenshot(Rect rect, System.Action<Texture2D> callBack)
        {
            yield return null;
            callBack(new Texture2D((int)rect.width, (int)rect.height));
        }

        private void Awake()
        {
            _instance = this;
            IsShuttingDown = false;
            ActionManager = new ActionManager();
            DialogsPool = new DialogsPool();
        }

        private void Update()
        {
            ActionManager.Update(Time.deltaTime);
        }

        private void OnApplicationQuit()
        {
            IsShuttingDown = true;
        }

        private void OnDestroy()
        {
            IsShuttingDown = true;
        }
    }
}
