using UnityEngine;
using uxLib;

/// <summary>
/// A faction's card on the audience screen: its icon and name on the colour of its reputation.
/// A jailed faction can't be received.
/// </summary>
public class FactionButton : KButton
{
    public static readonly Vector3 SIZE = new Vector3(200, 200, 0);

    private RectMesh _back;

    public Faction Faction { get; private set; }

    public KSprite Icon { get; private set; }

    /// <summary>
    /// The status sprite (an assassination attempt is on), null when none
    /// </summary>
    public KSprite Status { get; private set; }

    public void Load(Faction faction)
    {
        Faction = faction;

        _back = gameObject.AddComponent<RectMesh>();
        // Jail wins over reputation. Otherwise above 10 is gold, 3 or less is red, and 4 to 10 is
        // teal.
        _back.Build(SIZE, faction.Jailed > 0 ? Palette.Jail : faction.Reputation > 10 ? Palette.Gold : faction.Reputation <= 3 ? Palette.Red : Palette.Teal);

        Icon = new GameObject("Icon").AddComponent<KSprite>();
        Icon.transform.parent = transform;
        // z of -0.1 puts the icon in front of the back mesh; the status sprite sits further out at
        // -0.2.
        Icon.transform.localPosition = new Vector3(0, 20, -0.1f);
        Icon.CollectionPath = "Atlases/SmallIcons/SmallIcons";
        Icon.SpritePath = faction.KeyName;
        Icon.Color = Color.black;
        Icon.Load();

        if (faction.ActiveDisorder != null && faction.ActiveDisorder.Type == Disorder.Types.Attempt)
        {
            Status = new GameObject("Status").AddComponent<KSprite>();
            Status.transform.parent = transform;
            // Top-right corner: with SIZE 200 this is (70, 70), so the sprite's centre is 30 in
            // from each edge.
            Status.transform.localPosition = new Vector3(SIZE.x * 0.5f - 30, SIZE.y * 0.5f - 30, -0.2f);
            Status.CollectionPath = "Atlases/Gameplay/Gameplay";
            Status.SpritePath = FactionStatus.Attempt;
            Status.Load();
        }

        FontPath = "Fonts/MyriadPro";
        FontSize = 30;
        TextColor = Color.black;
        TextHorizontalAnchor = TextLabel.HorizontalAlignment.Center;
        TextVerticalAnchor = TextLabel.VerticalAlignment.Center;
        // -100 + 30 = -70, so the name sits near the bottom edge under the icon.
        TextOffsetY = SIZE.y * -0.5f + 30;
        Text = faction.Name;

        base.Load();
        // Runs after base.Load, by which point the collider must exist; it is sized so the whole
        // 200×200 card takes taps.
        GetComponent<BoxCollider2D>().size = SIZE;

        if (faction.Jailed > 0)
            State = KButtonState.Disabled;
    }

    /// <summary>
    /// Turns the card to its inactive face: the faction received last can't be received again at once
    /// </summary>
    public void FlipInactive()
    {
        // Keeps the current alpha, so flipping during a fade doesn't make the card pop to full
        // opacity.
        _back.Color = new Color(Palette.MiddleGray.r, Palette.MiddleGray.g, Palette.MiddleGray.b, _back.Color.a);
        Icon.Color = Palette.Gray;
    }

    /// <summary>
    /// The card's opacity; the icon keeps its own, it goes on to the audience splash
    /// </summary>
    public override Color Color
    {
        get { return base.Color; }
        set
        {
            base.Color = value;
            // The null checks let Color be set before Load has built these parts. Status also
            // stays null when no attempt is on.
            if (_back != null)
                _back.Color = new Color(_back.Color.r, _back.Color.g, _back.Color.b, value.a);
            if (Status != null)
                Status.Color = new Color(Status.Color.r, Status.Color.g, Status.Color.b, value.a);
        }
    }
}
