/*
 * Shows a timed banner for a game target. Two background stripes slide in, an icon and the
 * target's name appear, and after a short hold everything slides out again. Create picks what to
 * show and builds the pieces. AnimateIn runs the entry and schedules Destroy through the header's
 * action sequence. Destroy's exit ends either in a callback stored by Close or in CloseAsync,
 * which uses the target's Id to choose the next screen.
 */
using System;
using System.Collections;
using Alpha;
using UnityEngine;
using uxLib;

public class Splash : KGUI
{
    private KSprite _topBack;
    private KSprite _bottomBack;
    private KSprite _icon;
    private KText _header;
    private Target _target;
    private string _sfxPath;
    private bool _animateIcon;
    /// <summary>
    /// Set by Close. When present, it runs instead of the CloseAsync follow-up once the exit slide
    /// finishes.
    /// </summary>
    private System.Action _replacement;

    public void Create(Target target, KSprite icon = null)
    {
        _target = target;
        Target curTarget;

        // This is an exact type check, so a subclass of Faction takes the plain branch. A faction
        // whose active disorder is not an Attempt and has no turns left is shown as that disorder,
        // with the disorder's name, icon and sound. Otherwise the faction itself is shown.
        if (target.GetType() == typeof(Faction))
        {
            Faction fa = target as Faction;
            if (fa.ActiveDisorder != null && (fa.ActiveDisorder.Type != Disorder.Types.Attempt && fa.ActiveDisorder.TurnsLeft <= 0))
            {
                curTarget = fa.ActiveDisorder;
                _sfxPath = fa.ActiveDisorder.SfxPath;
            }
            else
            {
                curTarget = fa;
                _sfxPath = fa.SfxPath;
            }
        }
        else
        {
            curTarget = target;
            _sfxPath = target.SfxPath;
        }
        // Only an icon created here is stamped in. A caller-supplied icon keeps its current look.
        _animateIcon = icon == null;
        _topBack = new GameObject("TopBack").AddComponent<KSprite>();
        _topBack.transform.parent = transform;
        _topBack.transform.localScale = new Vector3(Help.TargetScreenScale.x, 1f,1f);
        _topBack.CollectionPath = "Atlases/Audience/Audience";
        _topBack.SpritePath = "AudienceDialogTop";
        // Both stripes start off-screen and AnimateIn slides them into place. For example, with
        // scale.x at 1.5 the top stripe starts at x -1365 and ends at x 124.5.
        _topBack.transform.localPosition = new Vector3(-910f* Help.TargetScreenScale.x, -216, 0);

        _bottomBack = new GameObject("BottomBack").AddComponent<KSprite>();
        _bottomBack.transform.parent = transform;
        _bottomBack.transform.localScale = new Vector3(Help.TargetScreenScale.x, 1f, 1f);
        _bottomBack.CollectionPath = "Atlases/Audience/Audience";
        _bottomBack.SpritePath = "AudienceDialogBottom";
        _bottomBack.transform.localPosition = new Vector3(945f* Help.TargetScreenScale.x, 135, -0.1f);

        if (icon == null)
        {
            _icon = new GameObject("Icon").AddComponent<KSprite>();
            _icon.transform.parent = transform;
            _icon.CollectionPath = "Atlases/BigIcons/BigIcons";
            _icon.SpritePath = curTarget.KeyName;
            // The icon starts transparent and at zero scale. The Stamp call in AnimateIn is what
            // brings it on screen.
            _icon.Color = new Color(1f, 1f, 1f, 0f);
            _icon.transform.localPosition = new Vector3(0f, 26, -0.2f);
            _icon.transform.localScale = new Vector3(0, 0f, 0f);
        }
        else
        {
            _icon = icon;
            _icon.transform.parent = transform;
            // Moves the supplied icon 5.5 along its local negative z from where it already is,
            // instead of placing it at a fixed position.
            _icon.transform.Translate(0, 0, -5.5f);
        }


        _header = new GameObject("Header").AddComponent<KText>();
        _header.transform.parent = transform;
        _header.FontPath = "Fonts/Rodchenko";
        _header.HorizontalAlignment = TextLabel.HorizontalAlignment.Center;
        _header.VerticalAlignment = TextLabel.VerticalAlignment.Center;
        _header.FontSize = 58;
        _header.Text = curTarget.Name;
        _header.Color = new Color(1f, 1f, 1f, 0f);
        _header.transform.localPosition = new Vector3(0, -136, -0.3f);

        // Registers this splash as the root control before the entry animation starts.
        Gameplay.Instance.TurnsUp();
        Gameplay.Instance.RootControl = this;

        AnimateIn();
        
    }

    private void AnimateIn()
    {
        _topBack.ActionsLocalMode = true;
        _topBack.RunAction(new ActionEaseExponentialOut(
        new ActionPositionTo(83f* Help.TargetScreenScale.x, 40, 0, 0.8f)));

        _bottomBack.ActionsLocalMode = true;
        _bottomBack.RunAction(new ActionEaseExponentialOut(
        new ActionPositionTo(-92f* Help.TargetScreenScale.x, -130, -0.1f, 0.8f)));

        if (_animateIcon)
            Animations.Stamp(_icon, null);
        
        // The header's sequence also acts as the splash timer: a 0.5 s wait, a 0.5 s fade-in, a 1
        // s hold, and then Destroy starts the exit about 2 s after AnimateIn.
        _header.RunAction(
            new ActionSequence(
                new ActionDelay(0.5f),
                new ActionColorTo(new Color(1f, 1f, 1f, 1f), 0.5f),
                new ActionDelay(1f),
                new ActionCallFunc(arg => Destroy())
                ));

        // A target-specific clip is preferred. A null or empty path falls back to the generic
        // stripe-in sound.
        if (!string.IsNullOrEmpty(_sfxPath))
        {
            SoundManager.Instance.PlaySfx(SoundManager.Instance.GetClip(_sfxPath), true);
        }
        else
            SoundManager.Instance.PlaySfx("Audio/SFX/ui_stripes_in");
    }

    /// <summary>
    /// Builds a question control under the gameplay root and loads it with the original target, not
    /// with the disorder that may have been shown in the banner.
    /// </summary>
    private void LoadNextQuestion(Target target)
    {
        QuestionControl qc = new GameObject("Question").AddComponent<QuestionControl>();
        qc.transform.parent = Gameplay.Instance.transform;
        qc.Load(target);
    }

    /// <summary>
    /// Runs the exit animation. Follow-up work hangs off the bottom stripe's sequence, and both
    /// stripes use the same 0.8 s slide.
    /// </summary>
    private void Destroy()
    {
        Animations.Void(_icon);
        _header.RunAction(new ActionColorTo(new Color(1f, 1f, 1f, 0f), 0.3f));

        _topBack.RunAction(new ActionEaseExponentialIn(new ActionPositionTo(918f* Help.TargetScreenScale.x, 309, 0, 0.8f)));
        _bottomBack.RunAction(
            new ActionSequence(
                new ActionEaseExponentialIn(new ActionPositionTo(-950f* Help.TargetScreenScale.x, -418, -0.1f, 0.8f)),
                new ActionCallFunc(arg =>
                {
                    // A callback from Close takes over the follow-up. Otherwise CloseAsync picks
                    // the next screen.
                    if (_replacement != null)
                    {
                        _replacement();
                        Destroy(gameObject);
                    }
                    else
                        StartCoroutine(CloseAsync());
                })
            ));

        // The stripe-out sound plays only when _sfxPath is null.
        if (_sfxPath == null)
            SoundManager.Instance.PlaySfx("Audio/SFX/ui_stripes_out");

        
    }

    /// <summary>
    /// Waits one frame, then routes by target Id. Touch is re-enabled and the splash destroyed on
    /// every branch.
    /// </summary>
    private IEnumerator CloseAsync()
    {
        yield return null;

        Faction f = _target as Faction;
        if (_target.Id == 2001) // Security
        {
            // If security was bought, the shield is removed, the disorder's turns are cleared, the
            // last audience faction is reset and the next event is chosen. Otherwise a revolution
            // dialog is shown.
            if (GameSession.Current.SecurityBought)
            {
                Gameplay.Instance.KillSecurity();
                (_target as Disorder).TurnsLeft = 0;
                GameSession.Current.LastAudienceFaction = null;
                Help.ChooseNextEvent();
            }
            else
                SceneController.Instance.DialogsPool.ShowDialog(RevolutionDialog.Show(true, RevolutionReason.AssassinationAttempt));
        }
        else if (_target.Id == 2002 || (f != null && f.ActiveDisorder != null && f.ActiveDisorder.Id == 2002 && (f.ActiveDisorder).TurnsLeft <= 0))
        {
            // Reached when the target itself has Id 2002, or is a faction whose active disorder
            // has that Id and no turns left.
            SceneController.Instance.DialogsPool.ShowDialog(RevolutionDialog.Show(false, RevolutionReason.RedZone));
        }
        else
            LoadNextQuestion(_target);

        SceneController.Instance.TouchEnabled = true;

        Destroy(gameObject);
    }

    /// <summary>
    /// Does not close right away. The callback is only stored, and it runs after the exit animation
    /// in place of CloseAsync.
    /// </summary>
    public override void Close(System.Action callBack)
    {
        _replacement = callBack;
    }
}
