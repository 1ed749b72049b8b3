/*
 * Builds and animates one faction's row of the turn report. Create must run first: it makes the
 * coloured back, the icon, a cross for each current reputation point and the tap collider.
 * UpdateValue then drops new crosses in or flips lost ones grey. BlowItUp scatters all the crosses
 * at the end. Status sprites stack leftward from the row's right end.
 */
using System.Collections.Generic;
using UnityEngine;
using Alpha;
using TouchScript.Gestures;

/// <summary>
/// A row of the turn report: the faction's icon and one cross per reputation point,
/// the points over 10 as gold crosses on a second line
/// </summary>
public class FactionReport : UnityObject
{
    #region Constants

    private const int MARGIN = 25;
    private const float DELAY = 0.1f;
    private const float BLOW_TIME = 3f;

    #endregion

    #region Variables

    /// <summary>
    /// This row height is shared by all rows; set it before Create, which sizes the back and the
    /// collider with it.
    /// </summary>
    public static int Height;

    /// <summary>
    /// Crosses are kept in creation order, so Items[i] is the cross for reputation point i when
    /// they are made in point order.
    /// </summary>
    public List<KGUI> Items = new List<KGUI>();

    protected Faction _faction;
    protected GameObject _xPanel;
    protected Vector3 _xSize;
    /// <summary>
    /// This is the gap between neighbouring crosses; half of it also goes between the two lines.
    /// </summary>
    protected float _offset = 4;

    private RectMesh _back;
    private BoxCollider2D _collider;
    private IActionTarget _actionTarget;
    /// <summary>
    /// This counts the status sprites placed so far; it shifts each new one further left.
    /// </summary>
    private int _statusIcons;

    #endregion

    #region Properties

    /// <summary>
    /// The colour a lost cross turns to
    /// </summary>
    protected virtual Color _flipColor
    {
        get { return Palette.MiddleGray; }
    }

    /// <summary>
    /// The colour of a cross won
    /// </summary>
    protected virtual Color _positiveColor
    {
        get { return Palette.Teal; }
    }

    public KSprite Icon { get; private set; }

    public IActionTarget ActionTarget
    {
        get
        {
            if (_actionTarget == null)
                _actionTarget = new ActionTransformTarget(transform);

            return _actionTarget;
        }
    }

    #endregion

    #region Methods

    public virtual void Create(Faction faction, Color color, bool isPassion = false)
    {
        _faction = faction;
        _xSize = Help.GetReportCrossSize();

        _back = new GameObject("Back").AddComponent<RectMesh>();
        _back.transform.parent = transform;
        _back.transform.localPosition = new Vector3(0, 0, 0);
        _back.Build(new Vector3(Help.TargetScreenSize.x, Height, 0), color);

        Icon = new GameObject("Icon").AddComponent<KSprite>();
        Icon.transform.parent = transform;
        Icon.CollectionPath = "Atlases/SmallIcons/SmallIcons";
        Icon.SpritePath = faction.KeyName;
        Icon.Color = Color.black;
        Icon.Load();
        // The half width keeps the icon's left side one margin in from the row's left edge.
        Icon.transform.localPosition = new Vector3(Help.TargetScreenSize.x * -0.5f + MARGIN + Icon.Size.x * 0.5f, 0, -0.1f);

        _xPanel = new GameObject("Crosses");
        _xPanel.transform.parent = transform;
        // The panel starts one margin right of the icon, with its origin at the first cross's
        // centre. It is raised half a cross so the gold line fits below it.
        _xPanel.transform.localPosition = new Vector3(Icon.transform.localPosition.x + Icon.Size.x * 0.5f + MARGIN + _xSize.x * 0.5f, _xSize.y * 0.5f, -0.1f);

        // The jail colour wins over the red for 3 points or fewer; otherwise the crosses are teal.
        Color crossColor = faction.Jailed > 0 ? Palette.Jail : faction.Reputation <= 3 ? Palette.Red : Palette.Teal;
        for (int i = 0; i < faction.Reputation && i < 10; ++i)
        {
            CreateCross(i, crossColor);
        }

        // Points above 10 go on the gold line starting from place 0: reputation 13 gives ten
        // crosses and gold crosses at places 0 to 2.
        for (int i = 10; i < faction.Reputation; ++i)
        {
            CreateCross(i - 10, Palette.Gold, true);
        }

        // Passion takes precedence over an attempt, so Create shows at most one of the two.
        if (isPassion)
        {
            CreateStatusIcon("PassionIcon", true);
        }
        else if (faction.ActiveDisorder != null && faction.ActiveDisorder.Type == Disorder.Types.Attempt)
        {
            CreateStatusIcon(FactionStatus.Attempt, false);
        }

        _collider = gameObject.AddComponent<BoxCollider2D>();
        _collider.size = new Vector2(Help.TargetScreenSize.x, Height);
        gameObject.AddComponent<TapGesture>().StateChanged += (sender, e) =>
        {
            if (e.State == Gesture.GestureState.Ended)
                Animations.Bubble(Icon);
        };
    }

    /// <summary>
    /// Adds the cross of that place of its line (the gold line when isGold); live: won during the report
    /// </summary>
    protected virtual KGUI CreateCross(int num, Color color, bool isGold = false, bool live = false)
    {
        KText cross = new GameObject("X").AddComponent<KText>();
        {
            cross.transform.parent = _xPanel.transform;
            cross.FontPath = "Fonts/Rodchenko";
            cross.FontSize = 40;
            cross.HorizontalAlignment = uxLib.TextLabel.HorizontalAlignment.Center;
            cross.VerticalAlignment = uxLib.TextLabel.VerticalAlignment.Center;
            cross.Color = color;
            cross.Text = "X";
            cross.Load();
        }
        Items.Add(cross);

        if (isGold)
        {
            if (_faction.Reputation > GameConst.REPUTATION_MAX_TWICE)
            {
                // more gold crosses than places: they close up to fit the line
                if (!live)
                {
                    // The step is chosen so the last gold cross (num = Reputation − 11) lands on
                    // the tenth place, 9 × (width + gap). With width 30, gap 4 and reputation 22,
                    // the step is 306 / 11 ≈ 27.8, so the crosses overlap by about 2.2. The
                    // divisor here is at least 10.
                    float offsetX = ((_xSize.x + _offset) * 9f) / (_faction.Reputation - 10 - 1) - _xSize.x;
                    cross.transform.localPosition = new Vector3(num * (_xSize.x + offsetX), -_xSize.y - _offset * 0.5f, 0f);
                }
                else
                {
                    // A cross won during the report goes on the tenth place of the gold line.
                    cross.transform.localPosition = new Vector3(9f * (_xSize.x + _offset), -_xSize.y - _offset * 0.5f, 0f);
                }
            }
            else
            {
                cross.transform.localPosition = new Vector3(num * (_xSize.x + _offset), -_xSize.y - _offset * 0.5f, 0f);
            }
        }
        else
        {
            cross.transform.localPosition = new Vector3(num * (_xSize.x + _offset), 0f, 0f);
        }

        return cross;
    }

    /// <summary>
    /// Shows a status sprite at the right end of the row; a new status is stamped in
    /// </summary>
    protected void CreateStatusIcon(string spriteName, bool isNew)
    {
        KSprite icon = new GameObject("Status").AddComponent<KSprite>();
        icon.transform.parent = transform;
        icon.CollectionPath = "Atlases/Gameplay/Gameplay";
        icon.SpritePath = spriteName;
        icon.Load();
        // The x value is the right edge minus one margin, then n icon widths and n margins further
        // left for the n icons already placed.
        icon.transform.localPosition = new Vector3(Help.TargetScreenSize.x * 0.5f - MARGIN - icon.Size.x * (_statusIcons + 0.5f) - MARGIN * _statusIcons, 0, -0.2f);
        _statusIcons++;

        if (isNew)
            Animations.Stamp(icon);
    }

    /// <summary>
    /// Shows the reputation changing by delta and returns the new reputation; a jailed faction doesn't change
    /// </summary>
    public int UpdateValue(int delta)
    {
        // The new reputation is returned, not written to the faction.
        int old = _faction.Reputation;
        if (_faction.Jailed > 0)
            return old;

        // The value is clamped at zero: old 2 with delta −5 gives 0.
        int value = old + delta < 0 ? 0 : old + delta;
        float delay = 0;

        // Only points above the old value get crosses, each dropping 0.1 s after the one before.
        // Going from 8 to 12 makes crosses 8 and 9, then gold places 0 and 1.
        for (int i = Mathf.Max(old, 0); i < value; ++i)
        {
            KGUI cross = i < 10 ? CreateCross(i, value <= 3 ? Palette.Red : _positiveColor, false, true) : CreateCross(i - 10, Palette.Gold, true, true);
            if (cross != null)
                Animations.DropDown(cross, delay += DELAY);
        }

        // Only the rise above 10 counts as gold: 8 to 12 adds 2, and 11 to 13 adds 2.
        if (value > 10 && value > old)
            Player.RealPlayer.SetGoldCount(_faction, Player.RealPlayer.GetGoldCount(_faction) + value - Mathf.Max(old, 10));

        // Lost points flip grey from the top down, continuing the same delay chain; their crosses
        // stay in Items.
        for (int i = old - 1; i >= value; --i)
        {
            FlipOff(Items[i], delay += DELAY);
        }

        // Crossing the 3-point line in either direction recolours the crosses that remain, at the
        // delay reached so far. Going from 5 to 2 flips crosses 4, 3 and 2 at 0.1 to 0.3 s and
        // turns crosses 0 and 1 red at 0.3 s.
        if ((value <= 3) != (old <= 3))
        {
            for (int i = 0; i < value && i < old && i < 10; ++i)
            {
                Animations.ApplyColor(Items[i], value <= 3 ? Palette.Red : _positiveColor, delay);
            }
        }

        return value;
    }

    private void FlipOff(IActionTarget cross, float delay)
    {
        // The cross is squashed flat in 0.15 s, changes colour while flat, then opens again, so it
        // appears to turn over.
        cross.RunAction(new ActionSequence(
            new ActionDelay(delay),
            new ActionEaseExponentialIn(new ActionScaleTo(new Vector3(1, 0, 1), 0.15f)),
            new ActionCallFunc(target => target.Color = _flipColor),
            new ActionEaseExponentialOut(new ActionScaleTo(new Vector3(1, 1, 1), 0.15f))));
    }

    /// <summary>
    /// Turns the row's taps on or off
    /// </summary>
    public void SetInput(bool enabled)
    {
        _collider.enabled = enabled;
    }

    /// <summary>
    /// The crosses are drawn together and burst apart; callBack once they are scattered
    /// </summary>
    public void BlowItUp(System.Action callBack)
    {
        foreach (var cross in Items)
        {
            Animations.MagneticBlowUp(cross, _xPanel.transform.position);
        }

        // The callback waits a fixed BLOW_TIME of 3 s on the row itself, not on the crosses'
        // animations.
        ActionTarget.RunAction(new ActionSequence(
            new ActionDelay(BLOW_TIME),
            new ActionCallFunc(target =>
            {
                if (callBack != null)
                    callBack();
            })));
    }

    #endregion
}
