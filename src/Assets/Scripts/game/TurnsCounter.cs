/*
 * Shows the turns display: a red right-aligned number, an icon beside it, and an optional
 * two-piece shield over the icon. Load builds the text and icon and makes the icon tappable, and
 * each tap opens a hint cloud. LoadSecurity adds the shield with a pulse and a sound, and
 * KillSecurity breaks it. IncreaseEffect pulses the counter and spawns a temporary copy of it that
 * grows and fades. The Color override changes only alpha across all parts, which is what lets the
 * copy fade out.
 */
using Alpha;
using TouchScript.Gestures;
using UnityEngine;
using uxLib;
using uxLib.Analytics;

public class TurnsCounter : KGUI
{
    /// <summary>
    /// Gap in local units between the text's right edge at x 0 and the icon's left edge.
    /// </summary>
    private const int OFFSET = 10;
    private KText _text;
    private KSprite _icon;

    private GameObject _security;
    private KSprite _lSecurity;
    private KSprite _rSecurity;

    public override void Load()
    {
        _text = new GameObject("Text").AddComponent<KText>();
        _text.transform.parent = transform;
        _text.transform.localPosition = new Vector3(0, 0, -0.1f);
        _text.FontPath = "Fonts/Rodchenko";
        _text.HorizontalAlignment = TextLabel.HorizontalAlignment.Right;
        _text.VerticalAlignment = TextLabel.VerticalAlignment.Center;
        _text.FontSize = 58;
        _text.Color = Palette.Red;
        _text.Load();

        _icon = new GameObject("TurnsIcon").AddComponent<KSprite>();
        _icon.transform.parent = transform;
        _icon.CollectionPath = "Atlases/Gameplay/Gameplay";
        _icon.SpritePath = "TurnsIcon";
        // Centres the icon half its width plus OFFSET to the right of the text anchor.
        _icon.transform.localPosition = new Vector3(_icon.Size.x*0.5f + OFFSET, 0, 0f);


        // The updater component is attached to the text object, not to this control.
        _text.gameObject.AddComponent<TurnsUpdater>();

        // The hit box is 200x70 and shifted 50 left of the icon's centre, so taps on the number
        // also reach the icon's gesture.
        BoxCollider2D col = _icon.gameObject.AddComponent<BoxCollider2D>();
        col.size = new Vector2(200, 70);
        col.offset = new Vector2(-50, 0);

        _icon.gameObject.AddComponent<TapGesture>().StateChanged += (sender, e) =>
        {
            if (e.State == Gesture.GestureState.Ended)
            {
                uxFlurry.Instance.LogEvent("Gameplay_TapTurns");

                KText text = new GameObject("Hint").AddComponent<KText>();
                text.transform.parent = transform;
                text.SortingOrder = SortingOrder;
                text.HorizontalAlignment = TextLabel.HorizontalAlignment.Center;
                text.VerticalAlignment = TextLabel.VerticalAlignment.Center;
                text.FontSize = 30;
                text.FontPath = "Fonts/MyriadPro";
                text.Color = Color.white;
                text.Text = LangLibrary.GetText("Game.TurnsHint");
                text.Load();

                // Each tap builds a new hint cloud, flipped and placed under the icon. By default
                // it uses a full-screen collider that dismisses it on press.
                TalkCloud cloud = TalkCloud.Create(
                    gameObject,
                    text,
                    new Vector3(_icon.transform.localPosition.x, -50, 0),
                    "Atlases/Gameplay/Gameplay",
                    "Cloud",
                    Palette.Darkness,
                    true);

                cloud.AnimateIn();
            }
        };

        base.Load();
    }

    /// <summary>
    /// The shield container sits under the icon at local z 0.1, and both halves are loaded into it.
    /// The pulse from IncreaseEffect is played as part of showing it.
    /// </summary>
    public void LoadSecurity()
    {
        _security = new GameObject("Security");
        _security.transform.parent = _icon.transform;
        _security.transform.localPosition = new Vector3(0, 0, 0.1f);

        _lSecurity = new GameObject("Left").AddComponent<KSprite>();
        _lSecurity.transform.parent = _security.transform;
        _lSecurity.CollectionPath = "Atlases/Gameplay/Gameplay";
        _lSecurity.SpritePath = "LSecurity";
        _lSecurity.transform.localPosition = new Vector3(3, -8, 0f);
        _lSecurity.Load();

        _rSecurity = new GameObject("Right").AddComponent<KSprite>();
        _rSecurity.transform.parent = _security.transform;
        _rSecurity.CollectionPath = "Atlases/Gameplay/Gameplay";
        _rSecurity.SpritePath = "RSecurity";
        _rSecurity.transform.localPosition = new Vector3(-7, -8, 0f);
        _rSecurity.Load();

        Animations.Shield(new ActionTransformTarget(_security.transform), 0.5f);

        IncreaseEffect();

        SoundManager.Instance.PlaySfx("Audio/SFX/ui_shield_appear", true);
    }

    /// <summary>
    /// Does nothing if no shield was ever loaded. The right half's break callback destroys the
    /// container after both halves are animated.
    /// </summary>
    public void KillSecurity()
    {
        if (_security == null)
            return;

        Animations.BreakShield(_lSecurity, false);
        Animations.BreakShield(_rSecurity, true, 0, () => { Destroy(_security); });

        SoundManager.Instance.PlaySfx("Audio/SFX/ui_shield_destroyed", true);
    }

    /// <summary>
    /// Turning off the icon's collider stops taps from reaching its TapGesture, so no hint clouds
    /// open.
    /// </summary>
    public void DisablePopup()
    {
        _icon.GetComponent<Collider2D>().enabled = false;
    }

    public void EnablePopup()
    {
        _icon.GetComponent<Collider2D>().enabled = true;
    }

    /// <summary>
    /// Pulses this control and then eases its scale back to 1.
    /// </summary>
    public void IncreaseEffect()
    {
        RunAction(new ActionSequence(
            new ActionScaleBy(0.2f,0.2f),
            new ActionEaseExponentialOut(new ActionScaleTo(1,0.2f))));

        // The copy is a full TurnsCounter with its own text, updater and tappable icon, parented
        // here at the same position. Its scale to 2 and its fade both take 0.5 s, and the copy is
        // destroyed when the fade ends.
        TurnsCounter t = new GameObject("TurnsEffect").AddComponent<TurnsCounter>();
        t.transform.parent = gameObject.transform;
        t.transform.position = transform.position;
        t.Load();

        t.RunAction(new ActionScaleTo(2, 0.5f));
        t.RunAction(new ActionSequence(
            new ActionColorTo(new Color(1, 1, 1, 0), 0.5f),
            new ActionCallFunc(fu => Destroy(t.gameObject))));
    }

    public override Color Color
    {
        get
        {
            return _text.Color;
        }
        // Only the alpha of the value is used, and each part keeps its own RGB. For example,
        // setting (0, 0, 0, 0.5) leaves the text in Palette.Red at half opacity. Shield halves are
        // included only if they exist.
        set
        {
            _text.Color = new Color(_text.Color.r, _text.Color.g, _text.Color.b, value.a);
            _icon.Color = new Color(_icon.Color.r, _icon.Color.g, _icon.Color.b, value.a);
            if (_lSecurity != null)
                _lSecurity.Color = new Color(_lSecurity.Color.r, _lSecurity.Color.g, _lSecurity.Color.b, value.a);
            if (_rSecurity != null)
                _rSecurity.Color = new Color(_rSecurity.Color.r, _rSecurity.Color.g, _rSecurity.Color.b, value.a);
        }
    }
}
