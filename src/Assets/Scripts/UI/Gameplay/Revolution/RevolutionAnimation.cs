/*
 * Drives a nine-piece sprite animation made of child objects named R1 to R4 and L1 to L5. Start
 * wraps each child tk2dSprite in an action target and rotates every piece about z into a resting
 * angle with an elastic-out ease, in staggered waves so same-numbered R and L pieces move
 * together. Hide plays a reverse wave that rotates the pieces out to other angles with an
 * elastic-in ease. OnDestroy stops every running action. Hide reads the targets that Start
 * creates, so it must only be called after Start has run.
 */
using Alpha;
using UnityEngine;

public class RevolutionAnimation : UnityObject
{
    /// <summary>
    /// Wrapped child sprites; an R and an L piece with the same digit share their delay in both
    /// Start and Hide, and L5 always moves on its own.
    /// </summary>
    private ActionTk2dBaseSpriteTarget R1;
    private ActionTk2dBaseSpriteTarget L1;
    private ActionTk2dBaseSpriteTarget R2;
    private ActionTk2dBaseSpriteTarget L2;
    private ActionTk2dBaseSpriteTarget R3;
    private ActionTk2dBaseSpriteTarget L3;
    private ActionTk2dBaseSpriteTarget R4;
    private ActionTk2dBaseSpriteTarget L4;
    private ActionTk2dBaseSpriteTarget L5;

    /// <summary>
    /// Children are looked up by exact name with FindChild, so a renamed or missing child in the
    /// prefab gives a null transform and an exception here.
    /// </summary>
    private void Start()
    {
        R1 = new ActionTk2dBaseSpriteTarget(
            transform.FindChild("R1").GetComponent<tk2dSprite>());
        L1 = new ActionTk2dBaseSpriteTarget(
            transform.FindChild("L1").GetComponent<tk2dSprite>());
        R2 = new ActionTk2dBaseSpriteTarget(
            transform.FindChild("R2").GetComponent<tk2dSprite>());
        L2 = new ActionTk2dBaseSpriteTarget(
            transform.FindChild("L2").GetComponent<tk2dSprite>());
        R3 = new ActionTk2dBaseSpriteTarget(
            transform.FindChild("R3").GetComponent<tk2dSprite>());
        L3 = new ActionTk2dBaseSpriteTarget(
            transform.FindChild("L3").GetComponent<tk2dSprite>());
        R4 = new ActionTk2dBaseSpriteTarget(transform.FindChild("R4").GetComponent<tk2dSprite>());
        L4 = new ActionTk2dBaseSpriteTarget(
            transform.FindChild("L4").GetComponent<tk2dSprite>());
        L5 = new ActionTk2dBaseSpriteTarget(transform.FindChild("L5").GetComponent<tk2dSprite>());

        // Each piece waits for its delay and then rotates to its target z angle over 0.5 seconds.
        // Delays step by 0.1 from 0.3 for R1/L1 to 0.7 for L5, so the whole entrance ends at about
        // 0.7 + 0.5 = 1.2 seconds.
        R1.RunAction(
            new ActionSequence(
                new ActionDelay(0.3f),
                new ActionEaseElasticOut(new ActionRotateTo(new Vector3(0, 0, -110), 0.5f), 0.7853982f)
            )
        );
        L1.RunAction(
            new ActionSequence(
                new ActionDelay(0.3f),
                new ActionEaseElasticOut(new ActionRotateTo(new Vector3(0, 0, 0), 0.5f), 0.7853982f)
            )
        );
        R2.RunAction(
            new ActionSequence(
                new ActionDelay(0.4f),
                new ActionEaseElasticOut(new ActionRotateTo(new Vector3(0, 0, 113), 0.5f), 0.7853982f)
            )
        );
        L2.RunAction(
            new ActionSequence(
                new ActionDelay(0.4f),
                new ActionEaseElasticOut(new ActionRotateTo(new Vector3(0, 0, 88), 0.5f), 0.7853982f)
            )
        );
        R3.RunAction(
            new ActionSequence(
                new ActionDelay(0.5f),
                new ActionEaseElasticOut(new ActionRotateTo(new Vector3(0, 0, 0), 0.5f), 0.7853982f)
            )
        );
        L3.RunAction(
            new ActionSequence(
                new ActionDelay(0.5f),
                new ActionEaseElasticOut(new ActionRotateTo(new Vector3(0, 0, -143), 0.5f), 0.7853982f)
            )
        );
        R4.RunAction(
            new ActionSequence(
                new ActionDelay(0.6f),
                new ActionEaseElasticOut(new ActionRotateTo(new Vector3(0, 0, 0), 0.5f), 0.7853982f)
            )
        );
        L4.RunAction(
            new ActionSequence(
                new ActionDelay(0.6f),
                new ActionEaseElasticOut(new ActionRotateTo(new Vector3(0, 0, 0), 0.5f), 0.7853982f)
            )
        );
        L5.RunAction(
            new ActionSequence(
                new ActionDelay(0.7f),
                new ActionEaseElasticOut(new ActionRotateTo(new Vector3(0, 0, 0), 0.5f), 0.7853982f)
            )
        );
    }

    /// <summary>
    /// Runs the exit in the opposite order to Start: L5 leaves first at 0.3 seconds and R1/L1 leave
    /// last at 0.7 seconds. Each piece rotates to a new z angle over 0.5 seconds with an elastic-in
    /// ease, using Start's ease parameter with its sign flipped.
    /// </summary>
    public void Hide()
    {
        L5.RunAction(
            new ActionSequence(
                new ActionDelay(0.3f),
                new ActionEaseElasticIn(new ActionRotateTo(new Vector3(0, 0, 69), 0.5f), -0.7853982f)
            )
        );
        R4.RunAction(
            new ActionSequence(
                new ActionDelay(0.4f),
                new ActionEaseElasticIn(new ActionRotateTo(new Vector3(0, 0, 56), 0.5f), -0.7853982f)
            )
        );
        L4.RunAction(
            new ActionSequence(
                new ActionDelay(0.4f),
                new ActionEaseElasticIn(
                    new ActionRotateTo(new Vector3(0, 0, 308), 0.5f),
                    -0.7853982f
                )
            )
        );
        R3.RunAction(
            new ActionSequence(
                new ActionDelay(0.5f),
                new ActionEaseElasticIn(new ActionRotateTo(new Vector3(0, 0, 67), 0.5f), -0.7853982f)
            )
        );
        L3.RunAction(
            new ActionSequence(
                new ActionDelay(0.5f),
                new ActionEaseElasticIn(
                    new ActionRotateTo(new Vector3(0, 0, 309), 0.5f),
                    -0.7853982f
                )
            )
        );
        R2.RunAction(
            new ActionSequence(
                new ActionDelay(0.6f),
                new ActionEaseElasticIn(
                    new ActionRotateTo(new Vector3(0, 0, 341), 0.5f),
                    -0.7853982f
                )
            )
        );
        L2.RunAction(
            new ActionSequence(
                new ActionDelay(0.6f),
                new ActionEaseElasticIn(
                    new ActionRotateTo(new Vector3(0, 0, 357), 0.5f),
                    -0.7853982f
                )
            )
        );
        R1.RunAction(
            new ActionSequence(
                new ActionDelay(0.7f),
                new ActionEaseElasticIn(new ActionRotateTo(new Vector3(0, 0, 2), 0.5f), -0.7853982f)
            )
        );
        L1.RunAction(
            new ActionSequence(
                new ActionDelay(0.7f),
                new ActionEaseElasticIn(
                    new ActionRotateTo(new Vector3(0, 0, 127), 0.5f),
                    -0.7853982f
                )
            )
        );
    }

    /// <summary>
    /// Stops the actions on all nine pieces so that no queued delay or rotation from Start or Hide
    /// keeps running on these targets after the object is destroyed.
    /// </summary>
    private void OnDestroy()
    {
        R1.StopAllActions();
        L1.StopAllActions();
        R2.StopAllActions();
        L2.StopAllActions();
        R3.StopAllActions();
        L3.StopAllActions();
        R4.StopAllActions();
        L4.StopAllActions();
        L5.StopAllActions();
    }
}
