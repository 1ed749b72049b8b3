/*
 * Loops a two-part animation on the child sprites named Rotor and Bucket: the rotor eases between
 * 25 and -10 degrees about z while the bucket stretches to 1.8 in y and back, each cycle lasting 4
 * seconds. StartAnimation runs both loops. StopAnimation only sets a flag that the rotor's
 * sequence reads at the end of each cycle, so the stop is deferred. When the flag is seen, both
 * loops are replaced by single actions that ease back to rest.
 */
using UnityEngine;
using Alpha;

public class DerrickAnimator : MonoBehaviour {
    tk2dSprite _rotor;
    tk2dSprite _bucket;

    ActionTk2dBaseSpriteTarget _rotorTarget;
    ActionTk2dBaseSpriteTarget _bucketTarget;

    bool _stop;

    void Awake() {
        _rotor = transform.FindChild("Rotor").GetComponent<tk2dSprite>();
        _bucket = transform.FindChild("Bucket").GetComponent<tk2dSprite>();
        _rotorTarget = new ActionTk2dBaseSpriteTarget(_rotor);
        _bucketTarget = new ActionTk2dBaseSpriteTarget(_bucket);
    }

    void OnDestroy() {
        _rotorTarget.StopAllActions();
        _bucketTarget.StopAllActions();
    }

    public void StartAnimation() {
        _rotorTarget.RunAction(
            new ActionRepeatForever(
                new ActionSequence(
                    new ActionEaseSinInOut(new ActionRotateTo(new Vector3(0, 0, 25), 2f)),
                    new ActionEaseSinInOut(new ActionRotateTo(new Vector3(0, 0, -10), 2f)),

                    new ActionCallFunc((target)=> {
                            // Reached once per 4-second cycle with the rotor at -10, so a stop
                            // request waits up to one full cycle.
                            if (!_stop)
                                return;
                            _stop = false;
                            _rotorTarget.StopAllActions();
                            _rotorTarget.RunAction(new ActionEaseSinInOut(new ActionRotateTo(new Vector3(0, 0, 0), 2f)));

                            _bucketTarget.StopAllActions();
                            _bucketTarget.RunAction(new ActionScaleTo(new Vector3(1, 1, 1), 2f));
                        })
                    )
                )
            );

        _bucketTarget.RunAction(
            new ActionRepeatForever(
                new ActionSequence(
                    new ActionScaleTo(new Vector3(1f, 1.8f, 1), 2f),
                    new ActionScaleTo(new Vector3(1f, 1, 1), 2f)
                ))
            );
    }

    public void StopAnimation() {
        _stop = true;
    }
}
