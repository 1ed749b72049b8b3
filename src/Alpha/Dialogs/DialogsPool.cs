/*
 * Keeps dialogs on screen one at a time. ShowDialog either shows a dialog at once or hides it in a
 * first-in, first-out queue. Remove, reached when the current dialog is destroyed, brings up the
 * next living one. Showing a dialog creates the blur object if it is missing and turns touch off
 * until the dialog's AnimateIn turns it back on.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Alpha
{
    /// <summary>
    /// Shows one dialog at a time over a blurred scene; a dialog shown meanwhile waits, hidden, for its turn
    /// </summary>
    public class DialogsPool
    {
        private readonly Queue<Dialog> _waiting = new Queue<Dialog>();
        private Dialog _current;
        private GameObject _blur;

        public void ShowDialog(Dialog dialog)
        {
            if (_current != null)
            {
                dialog.gameObject.SetActive(false);
                _waiting.Enqueue(dialog);
                return;
            }
            Show(dialog);
        }

        private void Show(Dialog dialog)
        {
            _current = dialog;
            tk2dCamera camera = SceneController.Instance.tk2dCamera;
            // Centres the dialog on the camera's native resolution and keeps its own depth:
            // 1024×768 puts it at (512, 384).
            dialog.transform.position = new Vector3(camera.nativeResolutionWidth / 2, camera.nativeResolutionHeight / 2, dialog.transform.position.z);
            dialog.gameObject.SetActive(true);
            if (_blur == null)
                _blur = new GameObject("Blur");
            SceneController.Instance.TouchEnabled = false;
            BackButtonHelper.Instance.Add(dialog);
            dialog.AnimateIn();
        }

        /// <summary>
        /// A dialog went away: the next waiting one comes up
        /// </summary>
        internal void Remove(Dialog dialog)
        {
            // Waiting dialogs that are destroyed while hidden also end up here and are ignored.
            // Unity's null check on destroyed objects then skips them when they are dequeued.
            if (!ReferenceEquals(dialog, _current))
                return;
            _current = null;
            while (_waiting.Count > 0)
            {
                Dialog next = _waiting.Dequeue();
                if (next != null)
                {
                    Show(next);
                    return;
                }
            }
            // The blur goes only once no living dialog is left to show.
            DropBlur();
        }

        internal void DropBlur()
        {
            if (_blur != null)
                Object.Destroy(_blur);
            _blur = null;
        }
    }
}
