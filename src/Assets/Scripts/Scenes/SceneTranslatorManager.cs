/*
 * This lazily attached singleton drives one scene switch at a time. SwitchScene stores the
 * translator and starts an additive load. Each Update waits for the load to finish, then locates
 * the new root and starts the animation with touch disabled. When the translator reports
 * completion, Update re-enables touch, merges the two loaded scenes and runs the queued callbacks
 * once. TransitionInProgress stays true until the frame after completion.
 */
using Alpha;
using System;
using Action = System.Action;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneTranslatorManager : MonoBehaviour
{
    private const string ROOT_NAME = "SceneRoot";

    private static SceneTranslatorManager _instance = null;
    public static SceneTranslatorManager Instance
    {
        get
        {
            if (null == _instance)
            {
                _instance = Alpha.SceneController.Instance.gameObject.AddComponent<SceneTranslatorManager>();
            }
            return _instance;
        }
    }

    SceneTranslator _translator;
    bool _animationInProgress;
    bool _transitionInProgress;
    Action _callback;

    public virtual void SwitchScene(string name, SceneTranslator translator)
    {
        _translator = translator;
        // This lookup runs before the new scene loads, so Find returns the current root. Later,
        // that root tells the two same-named roots apart.
        _translator.OldScene = GameObject.Find(ROOT_NAME);
        _translator.SceneLoading = SceneManager.LoadSceneAsync(name, LoadSceneMode.Additive);
        _transitionInProgress = true;
    }

    private void TranslateScenes()
    {
        SceneController.Instance.TouchEnabled = false;

        Transform[] transforms = FindObjectsOfType<Transform>();

        for (int i = 0; i < transforms.Length; i++)
        {
            // Both scenes have a root with this name, and the one that is not the old root is
            // taken as new. If several match, the last one wins.
            if (transforms[i].name == ROOT_NAME && transforms[i].gameObject != _translator.OldScene)
            {
                _translator.NewScene = transforms[i].gameObject;
            }
        }
        _translator.AnimateTranslation();
    }

    void Update()
    {
        if (null == _translator)
        {
            _animationInProgress = false;
            _transitionInProgress = false;
            return;
        }

        if (_translator.OperationComplete)
        {
            SceneController.Instance.TouchEnabled = true;
            _translator = null;
            // Moves the objects of the second loaded scene into the first, so only one scene
            // remains.
            SceneManager.MergeScenes(SceneManager.GetSceneAt(0), SceneManager.GetSceneAt(1));
            if (null != _callback)
            {
                _callback();
                // The callback is cleared after it runs, so it fires once per switch.
                _callback = null;
            }
        }
        else
        {
            if (null == _translator.SceneLoading) return;

            // The flag keeps TranslateScenes from running again on later frames while the
            // animation plays. It is reset only once _translator is null.
            if (_translator.SceneLoading.isDone && !_animationInProgress)
            {
                _animationInProgress = true;
                TranslateScenes();
            }
        }
    }

    public bool TransitionInProgress { get { return _transitionInProgress; } }
    public bool AnimationInProgress { get { return _animationInProgress; } }

    public void AddCallback(Action callback)
    {
        // Callbacks combine as a multicast delegate, so several can wait for the next completion.
        _callback += callback;
    }
}
