/*
 * Builds a banner as wide as the screen, showing a social-network icon, a message and an optional
 * error badge, all on layer 9 with sorting order 10. Show is the entry point: it creates the
 * object and calls the parameterised Load. The parameterless Load throws, so the control cannot be
 * built without content. The background is sized from the measured text and shifted down by half
 * its height. The icon and text are then placed side by side around the background's centre, and
 * ContentSize reports the background size.
 */
using System;
using UnityEngine;
using Alpha;
using uxLib;

public class NotificationControl : KGUI, IActionTarget, INotification {

    public const int LAYER = 9;
    public const int ORDER = 10;

    public const int ICON_SIZE = 80;
    public const int MARGIN = 20;

    public enum Icon { Twitter, Facebook, Vk }

    private RectMesh _back;
    private RectIcon _icon;
    private KText _text;

    public Vector2 ContentSize { get { return _back.Size; } }

    public NotificationControl() {}

    public static NotificationControl Show(string message, Icon icon, bool isError = false) {
        NotificationControl control = new GameObject("Notification").AddComponent<NotificationControl>();
        control.Load(message, icon, isError);
        return control;
    }

    public override void Load() {
        // Load without a message or icon is rejected; use Show or Load(message, icon, isError).
        throw new NotSupportedException("Loading NotificationControl without parameters doesn't supported!");
    }

    public void Load(string message, Icon icon, bool isError) {

        _back = new GameObject("Back").AddComponent<RectMesh>();
        _back.transform.parent = transform;
        _back.gameObject.layer = LAYER;
        _back.SortingOrder = ORDER;

        _icon = new GameObject("Icon").AddComponent<RectIcon>();
        _icon.transform.parent = _back.transform;
        _icon.Layer = LAYER;
        _icon.SortingOrder = ORDER;

        switch (icon) {
            case Icon.Facebook:
                _icon.Build(new Vector3(ICON_SIZE, ICON_SIZE), Palette.Facebook, "Atlases/Gameplay/Gameplay", "Facebook");
                break;
            case Icon.Twitter:
                _icon.Build(new Vector3(ICON_SIZE, ICON_SIZE), Palette.Twitter, "Atlases/Gameplay/Gameplay", "Twitter");
                break;
            case Icon.Vk:
                _icon.Build(new Vector3(ICON_SIZE, ICON_SIZE), Palette.VK, "Atlases/Gameplay/Gameplay", "Vk");
                break;
            // An unknown icon value only logs a warning and leaves the icon unbuilt, but the
            // layout below still reads its Size.
            default:
                Debug.LogWarning("Icon is missing");
                break;
        }

        _text = new GameObject("Text").AddComponent<KText>();
        _text.transform.parent = _back.transform;
        _text.Layer = LAYER;
        _text.SortingOrder = ORDER;
        _text.FontPath = "Fonts/MyriadPro";
        _text.Text = message;
        _text.Color = Color.white;
        _text.HorizontalAlignment = TextLabel.HorizontalAlignment.Left;
        _text.VerticalAlignment = TextLabel.VerticalAlignment.Center;
        _text.FontSize = 30;
        _text.MaxWidth = Screen.width * 0.7f;
        _text.Load();

        Vector3 textSize = _text.Size;
        // Height is the taller of the text and the 80-unit icon, plus 20. For example, text 35
        // units tall gives a 100-unit banner.
        _back.Build(new Vector3(Screen.width, Mathf.Max(textSize.y, ICON_SIZE) + MARGIN, 0f), Palette.Darkness);
        _back.transform.Translate(0f, _back.Size.y * -0.5f, 0f);

        // The icon and text are centred as a pair with a 20-unit gap. With text width 500 and icon
        // width 80, the icon lands at x = -260 and the text at x = -200.
        _icon.transform.localPosition = new Vector3(-(textSize.x * 0.5f) - (MARGIN / 2), 0, -0.1f);
        _text.transform.localPosition = new Vector3((_icon.Size.x - textSize.x) * 0.5f + (MARGIN / 2), 0, -0.1f);

        if(isError) {
            KSprite error = new GameObject("Error").AddComponent<KSprite>();
            error.transform.parent = _icon.transform;
            error.Layer = LAYER;
            error.SortingOrder = ORDER;
            // The badge goes on the icon's lower-left corner, with z of -1 to draw in front of it.
            error.transform.localPosition = new Vector3(_icon.Size.x * -0.5f, _icon.Size.y * -0.5f, -1f);
            error.CollectionPath = "Atlases/Gameplay/Gameplay";
            error.SpritePath = "Error";
            error.Load();
        }

        base.Load();
    }
}
