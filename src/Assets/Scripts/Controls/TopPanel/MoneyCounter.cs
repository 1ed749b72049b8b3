/*
 * Shows the player's money in the top panel as a counter label with a red icon, and opens a hint
 * cloud when the icon area is tapped. Load builds both children, adds a MoneyUpdater to the
 * counter label, and wires a tap handler that Interactable gates. DisablePopup and EnablePopup
 * switch the tap area on and off through the icon's collider. The Color override passes on only
 * alpha, so fading the counter keeps each child's own tint.
 */
using Alpha;
using UnityEngine;
using TouchScript.Gestures;
using uxLib;

public class MoneyCounter : KGUI {

    private const int OFFSET = 20;

    private KCounterText _text;
    private KSprite _icon;
    public bool Interactable { get; set; }

    public MoneyCounter() {}

    public override void Load() {
        Interactable = true;

        _text = new GameObject("Text").AddComponent<KCounterText>();
        _text.transform.parent = transform;
        _text.transform.localPosition = new Vector3(0f, 0f, -0.1f);
        _text.FontPath = "Fonts/Rodchenko";
        _text.HorizontalAlignment = TextLabel.HorizontalAlignment.Left;
        _text.VerticalAlignment = TextLabel.VerticalAlignment.Center;
        _text.FontSize = 58;
        _text.Color = Palette.DarkGray;
        _text.Load();

        _icon = new GameObject("MoneyIcon").AddComponent<KSprite>();
        _icon.transform.parent = gameObject.transform;
        _icon.CollectionPath = "Atlases/Gameplay/Gameplay";
        _icon.SpritePath = "MoneyIcon";
        _icon.Color = Palette.Red;
        _icon.transform.localPosition = new Vector3(-15f, 5.5f, 0f);

        // Load sets no number on the counter; the MoneyUpdater component is attached to the label
        // object here.
        _text.gameObject.AddComponent<MoneyUpdater>();

        BoxCollider2D col = _icon.gameObject.AddComponent<BoxCollider2D>();
        // With an offset of half its 300 width, the box spans from the icon's x to 300 units right
        // of it, so taps on the number also open the hint.
        col.size = new Vector2(300f, 80f);
        col.offset = new Vector2(150f, -7f);
        _icon.gameObject.AddComponent<TapGesture>().StateChanged += (sender, e) => {
            // Only the Ended state acts, so one tap creates one hint rather than one per gesture
            // state change.
            if(Interactable && e.State == Gesture.GestureState.Ended) {
                uxLib.Analytics.uxFlurry.Instance.LogEvent("Gameplay_TapMoney");
                MoneyHint hint = new GameObject("Hint").AddComponent<MoneyHint>();
                hint.Load();
                // The cloud's anchor sits at the icon's right edge (icon x of -15 plus half its
                // width), 50 units below the panel origin.
                TalkCloud cloud = TalkCloud.Create(gameObject, hint, new Vector3(_icon.transform.localPosition.x + (_icon.Size.x * 0.5f), -(50f), 0f), "Atlases/Gameplay/Gameplay", "Cloud", Palette.Darkness, false, true, true, true, tk2dBaseSprite.Anchor.UpperLeft);
                cloud.AnimateIn(null);
            }
        };


        base.Load();
    }

    public void DisablePopup() {
        // Needs Load to have run first, since _icon is only created there.
        _icon.GetComponent<Collider2D>().enabled = false;
    }

    public void EnablePopup() {
        _icon.GetComponent<Collider2D>().enabled = true;
    }

    public override Color Color {
        get {
            return _text.Color;
        }
        set {
            // Only value.a is used; each child keeps its own RGB.
            _text.Color = new Color(_text.Color.r, _text.Color.g, _text.Color.b, value.a);
            _icon.Color = new Color(_icon.Color.r, _icon.Color.g, _icon.Color.b, value.a);
        }
    }
}
