/*
 * Draws a faction's small icon over a coloured square, with a signed reputation number in a
 * corner. Load(faction, reputation, isShade) is the working entry point: it sets the sprite paths,
 * runs the base load, then adds a RectMesh background and a KText label as children. The square's
 * colour reflects the faction's current reputation plus the shown amount. The Color property
 * passes only alpha to those children, so fading the icon fades them while their own colours stay.
 */
using System;
using UnityEngine;
using uxLib;

public class ReputationIcon : KSprite
{
    #region Constants

    public const int SIZE = 90;

    #endregion

    #region Variables

    private RectMesh _mesh;
    private KText _text;

    #endregion

    #region Methods

    public override void Load()
    {
        throw new NotSupportedException("Loading ReputationIcon without parameters doesn't supported!");
    }

    public void Load(Faction faction, int reputation, bool isShade)
    {
        // Negative amounts are shown and counted as zero.
        reputation = reputation > 0 ? reputation : 0;

        CollectionPath = "Atlases/SmallIcons/SmallIcons";
        SpritePath = faction.KeyName;
        transform.Translate(0, 0, -0.1f);
        // This runs before _mesh and _text exist, which is why the Color setter checks them for
        // null.
        Color = Color.black;
        base.Load();

        _mesh = new GameObject("Back").AddComponent<RectMesh>();
        _mesh.transform.parent = transform;
        _mesh.transform.localPosition = new Vector3(0, 0, 0.1f);
        // Colour is chosen from the combined total: 8 + 3 = 11 gives gold, 2 + 1 = 3 gives red,
        // and 4 through 10 give teal.
        _mesh.Build(new Vector3(SIZE, SIZE, 0), faction.Reputation + reputation > 10 ? Palette.Gold : faction.Reputation + reputation <= 3 ? Palette.Red : Palette.Teal);

        if (isShade)
        {
            // Shaded icons get each colour channel raised by 0.05 while alpha is kept.
            _mesh.Color = new Color(_mesh.Color.r + 0.05f, _mesh.Color.g + 0.05f, _mesh.Color.b + 0.05f, _mesh.Color.a);
        }

        _text = new GameObject("Text").AddComponent<KText>();
        _text.transform.parent = transform;
        _text.transform.localPosition = new Vector3(SIZE * 0.5f, -SIZE * 0.5f, -0.1f);
        _text.FontPath = "Fonts/Rodchenko";
        _text.HorizontalAlignment = TextLabel.HorizontalAlignment.Right;
        _text.VerticalAlignment = TextLabel.VerticalAlignment.Top;
        _text.FontSize = 40;
        // The "+0" format prefixes a plus sign, so 3 shows "+3".
        _text.Text = reputation == 0 ? "0" : reputation.ToString("+0");
    }

    public override Vector3 Size
    {
        get
        {
            // Reads the background mesh, so it is only valid after Load(faction, reputation,
            // isShade).
            return _mesh.Size;
        }
    }

    public override Color Color
    {
        get
        {
            return base.Color;
        }
        set
        {
            base.Color = value;

            if (_mesh != null)
            {
                // Only alpha is copied, so the background keeps its reputation colour.
                _mesh.Color = new Color(_mesh.Color.r, _mesh.Color.g, _mesh.Color.b, value.a);
            }

            if (_text != null)
            {
                _text.Color = new Color(_text.Color.r, _text.Color.g, _text.Color.b, value.a);
            }
        }
    }

    #endregion
}
