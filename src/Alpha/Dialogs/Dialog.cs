using System.Collections;
using UnityEngine;

namespace Alpha
{
    /// <summary>
    /// A dialog shown through SceneController.DialogsPool. The pool calls AnimateIn; a subclass animates in and then
    /// calls base.AnimateIn (touch back on, back key taken). Closing starts with OnCloseHandler(answer): the
    /// subclass's handler animates out and then calls base.AnimateOut (touch back on, CallBack, the dialog goes away
    /// and the pool shows the next one).
    /// </summary>
    public class Dialog : MonoBehaviour, IBackCatcher
    {
        public enum BackAction
        {
            Yes,
            No
        }

        /// <summary>
        /// Runs with the answer when the dialog starts to close
        /// </summary>
        public DialogHandler OnCloseHandler;

        /// <summary>
        /// Runs when the dialog object is destroyed
        /// </summary>
        public System.Action DestroyAction;

        /// <summary>
        /// The answer the back key closes the dialog with
        /// </summary>
        public BackAction DefaultBackAction = BackAction.No;

        public bool isClosing;

        private bool _isShown;

        private System.Action _callBack;

        /// <summary>
        /// Runs once, when the dialog has animated out (or when a subclass calls it first)
        /// </summary>
        public System.Action CallBack
        {
            get { return _callBack == null ? null : new System.Action(RunCallBack); }
            set { _callBack = value; }
        }

        private void RunCallBack()
        {
            var callBack = _callBack;
            _callBack = null;
            if (callBack != null)
                callBack();
        }

        public virtual System.Action OnBackButtonPressed
        {
            get
            {
                if (!_isShown || isClosing)
                    return null;
                return OnBack;
            }
        }

        public void InvokeClosing(bool isPositive)
        {
            OnCloseHandler(isPositive ? DialogArgs.Yes : DialogArgs.No);
        }

        public virtual void AnimateIn()
        {
            _isShown = true;
            SceneController.Instance.TouchEnabled = true;
        }

        protected virtual void AnimateOut()
        {
            SceneController.Instance.TouchEnabled = true;
            if (CallBack != null)
                CallBack();
            Destroy(gameObject);
        }

        /// <summary>
        /// Takes the blur off the scene behind after a delay
        /// </summary>
        public void DropBlur(float delay)
        {
            StartCoroutine(DropBlurAsync(delay));
        }

        private IEnumerator DropBlurAsync(float delay)
        {
            yield return new WaitForSeconds(delay);
            SceneController.Instance.DialogsPool.DropBlur();
        }

        private void Awake()
        {
            OnCloseHandler += OnClosing;
        }

        private void OnClosing(DialogArgs e)
        {
            isClosing = true;
        }

        private void OnBack()
        {
            InvokeClosing(DefaultBackAction == BackAction.Yes);
        }

        private void OnDestroy()
        {
            if (DestroyAction != null)
                DestroyAction();
            if (SceneController.IsShuttingDown)
                return;
            BackButtonHelper.Instance.Free(this);
            SceneController.Instance.DialogsPool.Remove(this);
        }
    }
}
