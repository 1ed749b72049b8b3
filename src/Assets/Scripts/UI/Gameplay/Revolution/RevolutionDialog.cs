/*
 * Shows the full-screen revolution popup: a red back holding an icon, title, description and why
 * button, with the RevolutionEffects prefab animation placed in front. Show creates the object and
 * calls Load. Load builds the widgets, records each one in _targets with the flip axis it uses,
 * hooks up a screen-wide tap to close, and counts the revolution for the player and the Anarchy
 * achievement. AnimateIn flips everything in and starts a timer that closes the dialog after
 * SECONDS_ALIVE seconds. A tap, the timer or the why dialog all close through OnClose, which hides
 * the effects, waits one second and runs AnimateOut, and that ends in Help.EndGame(false).
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Alpha;
using TouchScript.Gestures;
using UnityEngine;

public class RevolutionDialog : Dialog
{
    public const int OFFSET = 25;

    public readonly Vector3 SIZE = new Vector3(425, 380, 0);

    public float SECONDS_ALIVE = 4f;
    private RectMesh _back;
    private StackPanel _panel;
    private KSprite _icon;
    private KSprite _smoke;
    private KMesh _titleBack;
    private KText _title;
    private KText _text;
    private KSpriteButton _whyButton;
    private RevolutionReason _reason;
    private RevolutionAnimation _effects;
    private bool _playSfx;
    private bool _isEffectClosing;
    /// <summary>
    /// Handle to the running AutoCloseAsync, kept so that OnClose and LoadReasonsMessage can stop
    /// it. It is set only inside AnimateIn's back-flip callback.
    /// </summary>
    private IEnumerator _closingCoroutine;
    /// <summary>
    /// Widgets in animation order. True means the widget starts collapsed on x and flips in
    /// vertically; false means it starts collapsed on y and flips in horizontally. Load adds five:
    /// the icon (true), the smoke, title back and text (false), and the why button (true).
    /// </summary>
    private Dictionary<IActionTarget, bool> _targets;

    public static RevolutionDialog Show(
        bool playSfx,
        RevolutionReason reason,
        System.Action callBack = null
    )
    {
        var revMsg = new GameObject("RevolutionMessage").AddComponent<RevolutionDialog>();
        revMsg._playSfx = playSfx;
        revMsg._reason = reason;
        revMsg.CallBack = callBack;
        revMsg.Load();
        return revMsg;
    }

    public void Load()
    {
        OnCloseHandler += OnClose;
        _targets = new Dictionary<IActionTarget, bool>();
        _back = gameObject.AddComponent<RectMesh>();
        _back.SortingOrder = 1;
        gameObject.layer = 8;
        _back.Build(SIZE, Color.red);
        _panel = new GameObject("Panel").AddComponent<StackPanel>();
        _panel.transform.parent = transform;
        _panel.transform.localPosition = new Vector3(0, 50, -1);
        _panel.Offset = OFFSET;
        _panel.SortingOrder = 1;
        _panel.gameObject.layer = 8;

        _icon = new GameObject("Icon").AddComponent<KSprite>();
        _icon.CollectionPath = "Atlases/Revolution/Revolution";
        _icon.SpritePath = "Icon";
        _icon.Color = Color.red;
        _icon.Load();
        _panel.AddChild(_icon);
        _targets.Add(_icon, true);

        _smoke = new GameObject("Smoke").AddComponent<KSprite>();
        _smoke.transform.parent = _back.transform;
        _smoke.SortingOrder = 1;
        _smoke.Layer = 8;
        _smoke.CollectionPath = "Atlases/Revolution/Revolution";
        _smoke.SpritePath = "Smoke";
        _smoke.Color = Color.red;
        _smoke.Load();
        _targets.Add(_smoke, false);

        _titleBack = new GameObject("TitleBack").AddComponent<KMesh>();
        _titleBack.Load(new Vector3(SIZE.x - 20, 110, 0), Color.black);
        _panel.AddChild(_titleBack);
        _targets.Add(_titleBack, false);

        _title = new GameObject("Title").AddComponent<KText>();
        _title.transform.parent = _titleBack.transform;
        _title.transform.localPosition = new Vector3(0f, 0f, -0.01f);
        _title.SortingOrder = 1;
        _title.gameObject.layer = 8;
        _title.FontPath = "Fonts/Rodchenko";
        _title.FontSize = 40;
        _title.Color = Color.white;
        _title.Text = LangLibrary.GetText("Action.Revolution");
        _title.MaxWidth = 350f;
        _title.Load();

        _text = new GameObject("Text").AddComponent<KText>();
        _text.FontPath = "Fonts/MyriadPro";
        _text.FontSize = 30;
        _text.Color = Color.white;
        _text.Text = LangLibrary.GetText("Revolution.Description");
        _text.MaxWidth = SIZE.x * 0.85f;
        _text.Load();
        _panel.AddChild(_text);
        _targets.Add(_text, false);

        _whyButton = new GameObject("WhyButton").AddComponent<KSpriteButton>();
        _whyButton.CollectionPath = "Atlases/Revolution/Revolution";
        _whyButton.NormalSpritePath = "WhyButton";
        _whyButton.NormalColor = Color.white;
        _whyButton.Load();
        _whyButton.OnPressed += LoadReasonsMessage;
        _panel.AddChild(_whyButton);
        _targets.Add(_whyButton, true);
        _panel.Sort();

        // Set after _panel.Sort so the icon is already in its final place. The smoke is parented
        // to the back, not the panel, so the sort does not move it. Subtracting a negative z puts
        // it 0.01 further along z than the icon.
        _smoke.transform.position = _icon.transform.position - new Vector3(0, 0, -0.01f);

        _effects = Instantiate(
                Resources.Load<GameObject>("Prefabs/RevolutionEffects")
            )
            .GetComponent<RevolutionAnimation>();
        _effects.transform.parent = transform;
        _effects.transform.localPosition = new Vector3(0, 0, -0.5f);

        // The collider is sized to Help.TargetScreenSize so the tap gesture catches taps across
        // the screen. A tap that ends while isClosing is false asks for a close with
        // DialogArgs.No.
        var collider = gameObject.AddComponent<BoxCollider2D>();
        collider.size = Help.TargetScreenSize;
        gameObject
            .AddComponent<TapGesture>()
            .StateChanged += (sender, e) =>
        {
            if (
                e.State == Gesture.GestureState.Ended
                && isClosing == false
            )
            {
                OnCloseHandler(DialogArgs.No);
            }
        };

        // Counted on every Load, so each dialog shown adds one to both totals.
        AchievementProgress.IncreaseBy("Anarchy", 1);
        Player.RealPlayer.Revolutions++;
    }

    /// <summary>
    /// Stops the auto-close timer and sets isClosing so taps on this dialog are ignored while the
    /// why dialog is open. When the why dialog finishes, its callback clears isClosing and then
    /// closes this dialog through OnCloseHandler.
    /// </summary>
    private void LoadReasonsMessage(object sender, System.EventArgs e)
    {
        if (isClosing)
            return;
        StopCoroutine(_closingCoroutine);
        isClosing = true;

        var why = new GameObject("Why").AddComponent<RevolutionWhyDialog>();
        why.Load(
            _reason,
            () =>
            {
                isClosing = false;
                OnCloseHandler(DialogArgs.No);
            }
        );
    }

    /// <summary>
    /// The back flips in first, and the targets follow only in its callback, each 0.1 seconds after
    /// the one before; with five targets the delays are 0, 0.1, 0.2, 0.3 and 0.4. Only the last
    /// target's flip carries the callback that calls base.AnimateIn.
    /// </summary>
    public override void AnimateIn()
    {
        foreach (var target in _targets)
        {
            if (target.Value)
            {
                target.Key.Scale = new Vector3(0f, 1f, 1f);
            }
            else
            {
                target.Key.Scale = new Vector3(1f, 0f, 1f);
            }
        }

        if (_playSfx)
        {
            SoundManager.Instance.PlaySfx(
                SoundManager.Instance.GetClip("Audio/SFX/event_revolt"),
                true
            );
        }
        Animations.VerticalFlipIn(
            new ActionTransformTarget(_back.transform),
            null,
            () =>
            {
                float delay = 0;
                float offset = 0.1f;
                for (int i = 0; i < _targets.Count; i++)
                {
                    if (_targets.ElementAt(i).Value)
                    {
                        if (i == _targets.Count - 1)
                        {
                            Animations.VerticalFlipIn(
                                _targets.ElementAt(i).Key,
                                delay,
                                () =>
                                {
                                    base.AnimateIn();
                                }
                            );
                        }
                        else
                        {
                            Animations.VerticalFlipIn(_targets.ElementAt(i).Key, delay, null);
                        }
                    }
                    else
                    {
                        if (i == _targets.Count - 1)
                        {
                            Animations.HorizontalFlipIn(
                                _targets.ElementAt(i).Key,
                                delay,
                                () =>
                                {
                                    base.AnimateIn();
                                },
                                1f
                            );
                        }
                        else
                        {
                            Animations.HorizontalFlipIn(
                                _targets.ElementAt(i).Key,
                                delay,
                                null,
                                1f
                            );
                        }
                    }
                    delay += offset;
                }
                // The timer starts as soon as the target flips are scheduled, not when they
                // finish, so SECONDS_ALIVE counts from the end of the back flip.
                _closingCoroutine = AutoCloseAsync();
                StartCoroutine(_closingCoroutine);
            }
        );
    }

    /// <summary>
    /// The first target gets the longest delay, Count × 0.1, and each one after it gets 0.1 less;
    /// with five targets that is 0.5, 0.4, 0.3, 0.2 and 0.1, leaving delay at 0.
    /// </summary>
    protected override void AnimateOut()
    {
        SceneController.Instance.TouchEnabled = false;
        float offset = 0.1f;
        float delay = _targets.Count * offset;
        foreach (var target in _targets)
        {
            if (target.Value)
            {
                Animations.VerticalFlipOut(target.Key, delay, false, null);
            }
            else
            {
                Animations.HorizontalFlipOut(target.Key, delay, null);
            }
            delay -= offset;
        }

        // delay + offset is 0.1 whatever the target count. The back flips out with no delay, and
        // its callback ends the game before the base AnimateOut runs.
        DropBlur(delay + offset);
        Animations.VerticalFlipOut(
            new ActionTransformTarget(_back.transform),
            delay,
            false,
            () =>
            {
                Help.EndGame(false);
                base.AnimateOut();
            }
        );
    }

    /// <summary>
    /// Stops the timer so it cannot ask for a second close, then starts the close sequence.
    /// </summary>
    private void OnClose(DialogArgs e)
    {
        StopCoroutine(_closingCoroutine);
        StartCoroutine(CloseAsync());
    }

    /// <summary>
    /// The flag keeps the effects' Hide from running more than once when several close requests
    /// arrive.
    /// </summary>
    private void HideEffects()
    {
        if (_isEffectClosing)
        {
            return;
        }
        _isEffectClosing = true;
        _effects.Hide();
    }

    private IEnumerator CloseAsync()
    {
        HideEffects();
        // The effect pieces start leaving between 0.3 and 0.7 seconds into this one-second wait.
        yield return new WaitForSeconds(1f);
        AnimateOut();
    }

    private IEnumerator AutoCloseAsync()
    {
        yield return new WaitForSeconds(SECONDS_ALIVE);
        OnCloseHandler(DialogArgs.No);
    }
}
