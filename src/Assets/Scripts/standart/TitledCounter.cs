/*
 * A formatted numeric counter with a smaller title label placed above it. Load fixes the fonts,
 * alignment and number format, and builds the title child before loading both. Sorting order and
 * layer are passed on to the title only once the base reports it is loaded. Setting Color changes
 * the alpha of both labels and keeps their own RGB.
 */
using System;
using UnityEngine;
using uxLib;

public class TitledCounter : KCounterText
{
    private KText _title;
    private const float V_OFFSET = 20;

    public Color TextColor = Color.black;
    public Color TitleColor = Color.black;
    public string TitleText;

    public override int SortingOrder
    {
        get { return base.SortingOrder; }
        set
        {
            base.SortingOrder = value;
            if (_isLoaded)
                _title.SortingOrder = value;
        }
    }
    public override int Layer
    {
        get { return base.Layer; }
        set
        {
            base.Layer = value;
            if (_isLoaded)
                _title.Layer = value;
        }
    }
    
    public override void Load()
    {
        HorizontalAlignment = TextLabel.HorizontalAlignment.Left;
        VerticalAlignment = TextLabel.VerticalAlignment.Bottom;
        FontSize = 58;
        FontPath = "Fonts/Rodchenko";
        base.Color = TextColor;
        SetFormat("N0", Help.MoneyFormat);
        // The number is assigned to itself after SetFormat, so its setter runs again with the new
        // format.
        Number = Number;



        _title = new GameObject("Title").AddComponent<KText>();
        _title.transform.parent = transform;
        // The title is placed V_OFFSET above the counter's origin. The title is aligned to the top
        // and the counter to the bottom.
        _title.transform.localPosition = new Vector3(0, V_OFFSET, 0);
        _title.HorizontalAlignment = TextLabel.HorizontalAlignment.Left;
        _title.VerticalAlignment = TextLabel.VerticalAlignment.Top;
        _title.FontSize = 22;
        _title.FontPath = "Fonts/Rodchenko";
        _title.Color = TitleColor;
        _title.Text = TitleText;

        base.Load();
        _title.Load();
    }

    public override Vector3 Size
    {
        get
        {
            Vector3 textSize = Label.Size;
            Vector3 titleSize = _title.Label.Size;
            // The height adds both labels and the gap between them. For example, a counter 60 tall
            // and a title 25 tall give a height of 105.
            return new Vector3(Math.Max(textSize.x, titleSize.x), textSize.y + titleSize.y + V_OFFSET, 0);
        }
    }

    public Vector3 InnerSize
    {
        // This is the counter label's size alone, without the title.
        get { return Label.Size; }
    }

    public float GetTitleHeight()
    {
        return _title.Label.Size.y;
    }

    public float GetTextHeight()
    {
        return Label.Size.y;
    }

    public override Color Color
    {
        get { return base.Color; }
        set
        {
            // Only the alpha comes from the new value. For example, assigning Color.clear fades
            // both labels out and keeps TextColor and TitleColor as their RGB.
            base.Color = new Color(base.Color.r, base.Color.g, base.Color.b,value.a);
            _title.Color = new Color(_title.Color.r, _title.Color.g, _title.Color.b, value.a);
        }
    }
}
