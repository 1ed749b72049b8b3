/*
 * Runs the oil derrick button, whose shared state lives in GameSession.Current. Pressing it while
 * OilLastPayment is not positive opens a confirmation dialog. If the player accepts and has 300000
 * money, or buys money through a second dialog, ActivateDerricks takes the money, records the turn
 * and animates the first of four quarter segments. Mine then fills one more segment for each turn
 * passed since OilLastPayment. Once all four are built, it starts the derrick animation and pays a
 * bonus for each elapsed turn. DestroyDerricks blows the segments away and resets progress and
 * payment.
 */
using System;
using Action = System.Action;
using UnityEngine;
using Alpha;
using uxLib;

public class OilButton : KSpriteButton {

    /// <summary>
    /// Both arrays hold four quarter sprites. _back is the gray track and _progress the red fill,
    /// with index i matching OilBuildProgress.
    /// </summary>
    private KSprite[] _back, _progress;
    private DerrickAnimator _animator;
    private bool _isReady = false;
    /// <summary>
    /// Offset of the floating money bonus from the button position.
    /// </summary>
    private static readonly Vector3 BONUS_OFFSET = new Vector3(0f, 40f, -0.2f);

    public bool IsShown { get; set; }

    public override KButton.KButtonState State {
        get {
            return _state;
        }
        set {
            _state = value;
        }
    }

    public override int SortingOrder {
        get {
            return base.SortingOrder;
        }
        set {
            base.SortingOrder = value;
            // Only the progress sprites follow the order and layer, and only after Load, because
            // their array slots stay null until then.
            if(_isLoaded) {
                foreach(KSprite progress in _progress) {
                    progress.SortingOrder = value;
                }
            }
        }
    }

    public override int Layer {
        get {
            return base.Layer;
        }
        set {
            base.Layer = value;
            if(_isLoaded) {
                foreach(KSprite progress in _progress) {
                    progress.Layer = value;
                }
            }
        }
    }

    private void Awake() {
        _back = new KSprite[4];
        _progress = new KSprite[4];
    }

    public override void Load() {

        CollectionPath = "Atlases/Gameplay/Gameplay";
        NormalSpritePath = "OilDerrick";
        ClickSfx = SoundManager.Instance.GetClip("Audio/SFX/ui_oilrig_click");

        OnPressed += (sender, e) => {
            // A positive OilLastPayment means the derricks are already paid for, so the press is
            // ignored.
            if(GameSession.Current.OilLastPayment > 0) {
                return;
            }

            SceneController.Instance.DialogsPool.ShowDialog(Dialogs.OilDerrickDialog((res => {
                if(!res.IsPositive) {
                    return;
                }
                // The 300000 check happens here; ActivateDerricks itself subtracts without
                // checking.
                if(GameSession.Current.Money < 300000) {
                    SceneController.Instance.DialogsPool.ShowDialog(Dialogs.BuyMoneyDialog((inappRes => {
                        if(!inappRes.IsPositive) {
                            return;
                        }
                        ActivateDerricks();
                    })));
                }
                else {
                    ActivateDerricks();
                }
            })));
        };

        for(int i = 0; i < _back.Length; i++) {
            _back[i] = new GameObject(i.ToString()).AddComponent<KSprite>();
            _back[i].transform.parent = gameObject.transform;
            _back[i].CollectionPath = "Atlases/Gameplay/Gameplay";
            _back[i].SpritePath = "OilDerrickProgress";
            _back[i].Color = Palette.MiddleGray;
            _back[i].transform.localPosition = GetProgressPosition(i) + new Vector3(0f, 0f, 0.01f);
            _back[i].transform.Rotate(0f, 0f, -90 * i);
        }

        for(int i = 0; i < _progress.Length; i++) {
            _progress[i] = new GameObject(i.ToString()).AddComponent<KSprite>();
            _progress[i].transform.parent = gameObject.transform;
            _progress[i].CollectionPath = "Atlases/Gameplay/Gameplay";
            _progress[i].SpritePath = "OilDerrickProgress";
            // Segments below OilBuildProgress are opaque red, and the rest are fully transparent
            // until animated in.
            _progress[i].Color = new Color(Palette.Red.r, Palette.Red.g, Palette.Red.b, i < GameSession.Current.OilBuildProgress ? 1 : 0);
            _progress[i].transform.localPosition = GetProgressPosition(i);
            _progress[i].transform.Rotate(0f, 0f, -90 * i);
            _progress[i].ActionsLocalMode = true;
        }

        base.Load();

        GameObject derrick = Instantiate(Resources.Load<GameObject>("Prefabs/DerrickButton"));
        derrick.transform.parent = transform;
        derrick.transform.localPosition = new Vector3(0f, 0f, -0.1f);
        _animator = derrick.GetComponent<DerrickAnimator>();
        // A progress above 3 means all four segments are built, so the derrick animates right
        // away.
        if(GameSession.Current.OilBuildProgress > 3) {
            _animator.StartAnimation();
        }
    }

    private Vector3 GetProgressPosition(int i, int offset = 3) {

        // Maps i = 0..3 to (+,+), (+,-), (-,-), (-,+) times offset, which walks the quadrants
        // clockwise from top right, matching the -90*i rotation.
        return new Vector3(offset * (i < 2 ? 1 : -1), offset * ((i > 0 && i < 3) ? -1 : 1), 0f);
    }

    private bool AnimateProgress(Action callBack = null) {
        // Returns false when all four segments are placed. Mine counts these returns as bonus
        // turns.
        if(GameSession.Current.OilBuildProgress > 3) {
            return false;
        }
        // The segment starts 30 units out at triple scale. After one second, three parallel
        // sequences bounce it to scale 1 and its resting position, run the callback, and fade it
        // to red.
        _progress[GameSession.Current.OilBuildProgress].transform.localPosition = GetProgressPosition(GameSession.Current.OilBuildProgress, 30);
        _progress[GameSession.Current.OilBuildProgress].transform.localScale = new Vector3(3f, 3f, 3f);
        _progress[GameSession.Current.OilBuildProgress].RunAction(new ActionSequence(
                new ActionDelay(1f),
                new ActionEaseBounceOut(new ActionScaleTo(1f, 0.5f))));
        _progress[GameSession.Current.OilBuildProgress].RunAction(new ActionSequence(
                new ActionDelay(1f),
                new ActionEaseBounceOut(new ActionPositionTo(GetProgressPosition(GameSession.Current.OilBuildProgress), 0.5f))));
        _progress[GameSession.Current.OilBuildProgress].RunAction(new ActionSequence(
            new ActionDelay(1f),
            new ActionCallFunc(arg => {
                if(callBack != null) {
                    callBack();
                }
            }),
            new ActionEaseBounceOut(new ActionColorTo(Palette.Red, 0.5f))));
        // Progress increments at once, before the delayed animation plays, so later calls in the
        // same frame target the next segment.
        GameSession.Current.OilBuildProgress++;
        return true;
    }

    private void ActivateDerricks() {
        GameSession.Current.Money -= 300000;
        GameSession.Current.OilLastPayment = GameSession.Current.Turns;
        AnimateProgress(() => SoundManager.Instance.PlaySfx("Audio/SFX/ui_oilrig_work"));
    }

    public void DestroyDerricks() {

        GameSession.Current.OilLastPayment = -1;
        _isReady = false;
        GameSession.Current.OilBuildProgress = 0;
        _animator.StopAnimation();

        for(int i = 0; i < _progress.Length; i++) {
            // Each callback captures its own copy of t rather than the shared loop variable.
            int t = i;
            // The segment is detached so it flies in world space. It is reparented, made
            // transparent and reset to its rest rotation and position when the staggered animation
            // finishes, with 0.2 s between segments.
            _progress[t].transform.parent = null;
            Animations.BlowRight(_progress[t], t * 0.2f, transform.position.z - 0.1f, () => {
                _progress[t].Color = new Color(Palette.Red.r, Palette.Red.g, Palette.Red.b, 0f);
                _progress[t].transform.parent = transform;
                _progress[t].transform.rotation = Quaternion.Euler(0f, 0f, -90 * t);
                _progress[t].transform.localPosition = GetProgressPosition(t);
            });
        }
    }

    public void Show() {
        IsShown = true;
        Animations.VerticalFlipIn(this, 0f, null);
    }

    public void Hide(Action callBack = null) {
        IsShown = false;
        Animations.VerticalFlipOut(this, 0f, false, callBack);
    }

    public void Mine() {
        // Nothing happens while the button is hidden or after DestroyDerricks has set
        // OilLastPayment to -1.
        if(!IsShown || GameSession.Current.OilLastPayment < 0) {
            return;
        }
        if(!_isReady) {
            // The loop runs Turns - OilLastPayment times. For example, with last payment 5, turn 8
            // and progress 2, it fills segments 2 and 3, and the third pass returns false for one
            // bonus.
            int needAnimationTurn = GameSession.Current.Turns - GameSession.Current.OilLastPayment + 1;
            GameSession.Current.OilLastPayment = GameSession.Current.Turns;
            int bonusCount = 0;
            while(needAnimationTurn > 1) {
                needAnimationTurn--;
                if(!AnimateProgress(() => {
                    // This check runs when the delayed callback fires, after all increments from
                    // this call. So the first callback to fire after progress reaches four does
                    // the completion work, and _isReady keeps it from repeating.
                    if(!_isReady && GameSession.Current.OilBuildProgress > 3) {
                        _animator.StartAnimation();
                        _isReady = true;
                        GameSession.Current.OilLastPayment = GameSession.Current.Turns;
                        Instantiate(Resources.Load<GameObject>("Particles/Puff")).transform.position = gameObject.transform.position;
                        SoundManager.Instance.PlaySfx("Audio/SFX/event_oil_filled");
                        Alpha.Player.RealPlayer.OilDerricks++;
                        AchievementProgress.IncreaseBy("OilKing", 1);
                        AchievementProgress.IncreaseBy("BlackGold", 1);
                    }
                    else {
                        SoundManager.Instance.PlaySfx("Audio/SFX/ui_oilrig_work");
                    }
                })) {
                    bonusCount++;
                }
            }
            if(bonusCount > 0) {
                MoneyBonus(bonusCount);
            }
        }
        else {
            // Once the derricks are ready, every turn since the last payment is paid at once, and
            // the payment turn is then brought up to date.
            if(GameSession.Current.Turns - GameSession.Current.OilLastPayment > 0) {
                MoneyBonus(GameSession.Current.Turns - GameSession.Current.OilLastPayment);
            }
            GameSession.Current.OilLastPayment = GameSession.Current.Turns;
        }
    }

    private void MoneyBonus(int multiplyer) {
        // The bonus scales linearly; three elapsed turns pay 3 × DERRICKS_BONUS.
        int bonus = GameConst.DERRICKS_BONUS * multiplyer;
        Help.ApplyMoneyBonus(bonus, transform, transform.position + BONUS_OFFSET, TextLabel.VerticalAlignment.Top, TextLabel.HorizontalAlignment.Center);
        Alpha.Player.RealPlayer.MoneyFromOil += bonus;
        AchievementProgress.IncreaseBy("EarthGold", bonus);
    }

    public override Color Color {
        get {
            return base.Color;
        }
        set {
            // Only alpha is taken from value; the button keeps its RGB.
            base.Color = new Color(base.Color.r, base.Color.g, base.Color.b, value.a);
        }
    }
}
