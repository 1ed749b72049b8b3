/*
 * Lists the reasons behind a revolution: a red back holding an icon, a title, five reason rows
 * with the given reason highlighted, and an Ok button. Load builds and lays out everything, sizes
 * the back to fit the sorted panel, registers with BackButtonHelper and animates in. The Ok button
 * and the back button both go through Close, which unregisters and animates out. When the back has
 * flipped out, the callback runs and the object destroys itself.
 */
using System;
using Action = System.Action;
using System.Collections.Generic;
using Alpha;
using UnityEngine;

public class RevolutionWhyDialog : UnityObject, IBackCatcher
{
    private KMesh _back;
    private StackPanel _panel;
    private StackPanel _items;
    private KSprite _icon;
    private KText _title;
    private KSimpleButton _okButton;
    private Action _callBack;
    /// <summary>
    /// Widgets flipped in and out in list order: the icon, the title, the five rows and the Ok
    /// button, eight in all. The _items panel itself is not animated.
    /// </summary>
    private List<KGUI> _targets = new List<KGUI>();

    public void Load(RevolutionReason reason, Action callBack)
    {
        _callBack = callBack;
        _back = gameObject.AddComponent<KMesh>();
        gameObject.layer = 8;
        _back.SortingOrder = 1;
        _back.transform.position = Help.ScreenCenter + new Vector3(0, 0, -2);
        _panel = new GameObject("Panel").AddComponent<StackPanel>();
        _panel.transform.parent = transform;
        _panel.transform.localPosition = new Vector3(0, +45, -0.1f);
        _panel.SortingOrder = 1;
        _panel.Layer = 8;

        _icon = new GameObject("Icon").AddComponent<KSprite>();
        _icon.CollectionPath = "Atlases/Revolution/Revolution";
        _icon.SpritePath = "WhyButton";
        _icon.Color = Color.white;
        _icon.Load();
        _panel.AddChild(_icon);
        _targets.Add(_icon);

        _title = new GameObject("Title").AddComponent<KText>();
        _title.FontPath = "Fonts/Rodchenko";
        _title.FontSize = 40;
        _title.Color = Color.white;
        _title.Text = LangLibrary.GetText("Revolution.Why");
        _title.MaxWidth = Help.ScreenSize.x * 0.85f;
        _title.Load();
        _panel.AddChild(_title);
        _targets.Add(_title);

        _items = new GameObject("Items").AddComponent<StackPanel>();
        _items.transform.parent = transform;
        _items.SortingOrder = 1;
        _items.Layer = 8;
        _items.VerticalMargin = 20;
        _items.Offset = 7;
        _panel.AddChild(_items);

        // Row i shows the text for key Revolution.Reason plus i. The row whose index equals the
        // reason's integer value gets a yellow background with black text, and the others get a
        // dark background with white text. A reason value outside 0 to 4 highlights no row.
        for (int i = 0; i < 5; i++)
        {
            var item = new GameObject("Item").AddComponent<KSlicedSprite>();
            item.CollectionPath = "Atlases/Revolution/Revolution";
            item.SpritePath = "Reason";
            item.Color = ((int)reason == i) ? Palette.SecurityYellow : Palette.Darkness;
            item.Load();
            item.SetBorder(0.5f, 0.5f, 0.5f, 0.5f);
            item.SetSize(new Vector2(Help.ScreenSize.x * 0.85f, 100));
            _items.AddChild(item);
            _targets.Add(item);

            var text = new GameObject("Text").AddComponent<KText>();
            text.transform.parent = item.transform;
            text.SortingOrder = 1;
            text.Layer = 8;
            text.transform.localPosition = new Vector3(0, 0, -0.1f);
            text.FontPath = "Fonts/MyriadPro";
            text.FontSize = 30;
            text.Color = (int)reason == i ? Color.black : Color.white;
            text.Text = LangLibrary.GetText("Revolution.Reason" + i);
            text.MaxWidth = item.Size.x * 0.9f;
            text.Load();
        }

        _items.Sort();

        _okButton = new GameObject("OkButton").AddComponent<KSimpleButton>();
        _okButton.FontPath = "Fonts/Rodchenko";
        _okButton.FontSize = 29;
        _okButton.Text = "Ok";
        _okButton.Size = KSimpleButton.DEFAULT_SIZE;
        _okButton.NormalColor = Color.black;
        _okButton.TextColor = Color.white;
        _okButton.Load();
        _okButton.OnPressed += Close;
        _panel.AddChild(_okButton);
        _targets.Add(_okButton);

        _panel.Sort();
        // Built only after _panel.Sort, so the back's height matches the laid-out panel.
        _back.Load(new Vector3(Help.ScreenSize.x * 0.9f, _panel.Size.y), Color.red);

        BackButtonHelper.Instance.Add(this);

        AnimateIn();
    }

    /// <summary>
    /// With eight targets, the horizontal flips start 0, 0.1 and so on up to 0.7 seconds after the
    /// back has flipped in. The flip sound plays once, when the flips are scheduled.
    /// </summary>
    void AnimateIn()
    {
        foreach (var target in _targets)
        {
            target.Scale = new Vector3(0f, 1f, 1f);
        }
        Animations.VerticalFlipIn(
            _back,
            null,
            () =>
            {
                float delay = 0;
                float offset = 0.1f;
                for (int i = 0; i < _targets.Count; i++)
                {
                    Animations.HorizontalFlipIn(_targets[i], delay, null, 1f);
                    delay += offset;
                }
                SoundManager.Instance.PlaySfx(Audio.FlipSfx, true);
            }
        );
    }

    /// <summary>
    /// Targets flip out from 0.8 seconds for the icon down to 0.1 for the Ok button. delay is then
    /// reset to Count × 0.1, so the back starts flipping out at the same time as the icon, the last
    /// to start.
    /// </summary>
    void AnimateOut()
    {
        SceneController.Instance.TouchEnabled = false;
        float offset = 0.1f;
        float delay = _targets.Count * offset;
        foreach (var target in _targets)
        {
            Animations.HorizontalFlipOut(target, delay, null);
            delay -= offset;
        }
        delay = _targets.Count * offset;
        Animations.VerticalFlipOut(
            _back,
            delay,
            false,
            () =>
            {
                // The callback may be null; Destroy runs either way.
                if (_callBack != null)
                {
                    _callBack();
                }
                Destroy(gameObject);
            }
        );
    }

    private void Close(object sender, EventArgs e)
    {
        BackButtonHelper.Instance.Free(this);
        AnimateOut();
    }

    /// <summary>
    /// The back button closes this dialog the same way the Ok button does.
    /// </summary>
    public Action OnBackButtonPressed
    {
        get
        {
            return () =>
            {
                Close(this, EventArgs.Empty);
            };
        }
    }
}
