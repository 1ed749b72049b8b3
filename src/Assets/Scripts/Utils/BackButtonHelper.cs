/*
 * A singleton that passes each Escape press to the most recently added IBackCatcher. Catchers join
 * with Add and leave with Free. Entries whose Unity object has been destroyed are dropped, and the
 * next one is tried.
 */
using Alpha;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class BackButtonHelper : MonoBehaviour {
    // singleton
    private static BackButtonHelper _instance;
    public static BackButtonHelper Instance {
        get {
            if (_instance == null) {
                _instance = new GameObject("BackButtonHelper").AddComponent<BackButtonHelper>();
            }
            return _instance;
        }
    }

    private List<IBackCatcher> _catchers;

    /// <summary>
    /// AddComponent runs Awake immediately, so the list exists before Instance returns.
    /// </summary>
    void Awake() {
        _catchers = new List<IBackCatcher>();
    }
    void Update() {
        if (Input.GetKeyDown(KeyCode.Escape))
            InvokeNextCatcher();
    }

    public void Add(IBackCatcher catcher) {
        _catchers.Add(catcher);
    }

    public void Free(IBackCatcher catcher) {
        _catchers.Remove(catcher);
    }

    // call last element (can remove, perform action and ignore others actions)
    public void InvokeNextCatcher() {
        // simple invoker
        if (_catchers.Count == 0)
            return;

        IBackCatcher item = _catchers.Last();
        // item can be null after unity destroy (if not removed)
        if (item == null || item is Object && (Object)item == null) {
            _catchers.Remove(item);
            InvokeNextCatcher();
        }
        else {
            // A null action swallows the key, and earlier catchers are not tried.
            if (item.OnBackButtonPressed == null)
                return;
            item.OnBackButtonPressed();
        }
    }
}
