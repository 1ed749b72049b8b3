/*
 * A sprite button that toggles between Pressed and Normal on each press. Pressed shows a
 * "Disabled" overlay sprite with a drop animation; Normal stretches and fades it out. The Layer
 * and SortingOrder overrides copy each change to the overlay. The click sound plays on release.
 */
using UnityEngine;
using Alpha;

public class SettingsButton : KSpriteButton
{
    private KSprite _disable;

    public override void Load()
    {
        // The overlay is created after the base load, so it copies the layer and sorting order
        // already set.
        base.Load();

        _disable = new GameObject("Disable").AddComponent<KSprite>();
        _disable.transform.parent = transform;
        _disable.gameObject.layer = Layer;
        _disable.SortingOrder = SortingOrder;
        _disable.transform.localPosition = new Vector3(0, 0, -0.1f);
        _disable.CollectionPath = "Atlases/Settings/Settings";
        _disable.SpritePath = "Disabled";
        _disable.Load();

        // Hidden until the first change to Pressed.
        _disable.gameObject.SetActive(false);
    }

    public override int SortingOrder
    {
        get
        {
            return base.SortingOrder;
        }
        set
        {
            base.SortingOrder = value;
            // The setters can run before Load has created the overlay, so the null check skips it
            // then.
            if (_disable != null)
            {
                _disable.SortingOrder = value;
            }
        }
    }

    public override int Layer
    {
        get
        {
            return base.Layer;
        }
        set
        {
            base.Layer = value;
            if (_disable != null)
            {
                _disable.gameObject.layer = value;
            }
        }
    }

    /// <summary>
    /// Each press toggles the state instead of holding Pressed only while touched.
    /// </summary>
    protected override void OnPress()
    {
        if (State == KButtonState.Normal)
        {
            State = KButtonState.Pressed;
        }
        else
        {
            State = KButtonState.Normal;
        }
    }

    public override KButton.KButtonState State
    {
        get
        {
            return base.State;
        }
        set
        {
            base.State = value;
            // Reads the state back after setting it, so the base setter's result decides which
            // branch runs.
            if (State == KButtonState.Pressed)
            {
                _disable.gameObject.SetActive(true);
                Animations.DropDown(_disable);
            }
            else
            {
                // Scales to (2, 0.6) and fades the alpha to 0 over 0.4 s; the overlay stays active
                // after the fade.
                _disable.RunAction(new ActionEaseElasticIn(new ActionScaleTo(new Vector3(2, 0.6f, 0), 0.4f)));
                _disable.RunAction(new ActionEaseElasticIn(new ActionColorTo(new Color(1, 1, 1, 0), 0.4f)));
            }
        }
    }

    protected override void OnUnpress()
    {
        // Falls back to the default sound when no custom click sound is set.
        SoundManager.Instance.PlaySfx(ClickSfx != null ? ClickSfx : ClickDefaultSfx);
    }
}
