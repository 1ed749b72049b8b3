/*
 * The base translator only destroys the old scene root and marks itself complete. The linear
 * variant first slides both roots sideways by one screen width, then runs the base step when the
 * new root's slide ends.
 */
using Alpha;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneTranslator
{
    public AsyncOperation SceneLoading;
    public GameObject OldScene;
    public GameObject NewScene;

    public bool OperationComplete = false;

    /// <summary>
    /// The manager polls OperationComplete. Clearing SceneLoading stops its load checks.
    /// </summary>
    public virtual void AnimateTranslation()
    {
        UnityEngine.Object.Destroy(OldScene);
        SceneLoading = null;
        OperationComplete = true;
    }
}

public class LinearSceneTranslator : SceneTranslator
{
    public enum Type { Left, Right, }

    Type _type;

    public LinearSceneTranslator(Type type)
    {
        _type = type;
    }

    public override void AnimateTranslation()
    {
        // With a screen width of 1000, Left gives -1000. The new root starts at +1000 and slides
        // to 0, while the old root slides to -1000.
        float offset = (_type == Type.Left) ? -Help.TargetScreenSize.x : Help.TargetScreenSize.x;
        NewScene.transform.Translate(-offset, 0, 0);
        new ActionTransformTarget(OldScene.transform)
            .RunAction(new ActionEaseExponentialInOut(
            new ActionPositionBy(new Vector3(offset, 0, 0), 0.5f)));

        new ActionTransformTarget(NewScene.transform)
            .RunAction(
            new ActionSequence(
                new ActionEaseExponentialInOut(
                    new ActionPositionBy(new Vector3(offset, 0, 0), 0.5f)),
                new ActionCallFunc(
                    (fu) =>
                    {
                        base.AnimateTranslation();
                    })));
    }
}
