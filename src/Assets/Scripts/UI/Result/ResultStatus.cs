/*
 * Builds the result header: a title, a portrait from ICONS, and counters for turns played and
 * money spent, each with an icon. The portrait, counters and any friend portrait sit in a child
 * panel that AnimateIn positions and animates. Later, ResultControl calls either LoadFriend, which
 * slides the panel right and adds a crown over the friend, or LoadCrown directly for a crown over
 * the portrait. RecordCrown is public so the owner can stop its animation on close.
 */
using UnityEngine;
using Alpha;

public class ResultStatus : KGUI
{
    /// <summary>
    /// Side length of the square portrait; it is also used as the base of the width and height in
    /// Size.
    /// </summary>
    private const int STATUS_ICON_SIZE = 145;
    private const int PANEL_INNER_OFFSET = 20;
    private const int STATUS_PANEL_OFFSET = 80;

    private int _icon = -1;

    private KText _status;
    private RectIcon _statusIcon;
    private TitledCounter _totalTurns;
    private TitledCounter _totalMoney;
    private KSprite _turnsIcon, _moneyIcon;
    private FriendControl _friend;

    private GameObject _panel;

    public KSprite RecordCrown;
    /// <summary>
    /// Extra height added to Size; set by the owner when no marks list follows.
    /// </summary>
    public int BottomOffset = 0;

    public override Vector3 Size
    {
        get
        {
            // Width is 145 + the wider counter-plus-icon + 40 (half of 80); height is 145 + title
            // height + 20 + BottomOffset.
            Vector3 tSize = _totalTurns.Size, mSize = _totalMoney.Size;
            return new Vector3(STATUS_ICON_SIZE + Mathf.Max(tSize.x + _turnsIcon.Size.x, mSize.x + _moneyIcon.Size.x) + STATUS_PANEL_OFFSET / 2,
                                        STATUS_ICON_SIZE + _status.Size.y + PANEL_INNER_OFFSET + BottomOffset, 0);
        }
    }

    /// <summary>
    /// Sprite names in the result atlas; _icon is an index into this array.
    /// </summary>
    private readonly string[] ICONS = new[]
    {
        "Abdulla",
        "Castro",
        "Chaves",
        "Cheushesku",
        "Mao",
        "Mussolini",
        "Pinochet",
        "Stalin",
        "Sukharto",
        "TestIcon",
    };

    public int Load(int i)
    {
        _icon = i;
        Load();

        // Returns the index in use, which differs from the argument when -1 caused a random pick.
        return _icon;
    }

    public override void Load()
    {
        // Half the portrait size, 72.5, so the counters start at x = 92.5, just past the
        // portrait's right edge plus the inner offset.
        const float offsetFix = STATUS_ICON_SIZE / 2f;

        _status = new GameObject("Title").AddComponent<KText>();
        _status.transform.parent = transform;
        // The title sits (145 + 20)/2 = 82.5 above the centre.
        _status.transform.localPosition = new Vector3(0, (STATUS_ICON_SIZE + PANEL_INNER_OFFSET) * 0.5f, 0);
        _status.Text = LangLibrary.GetText("Result.Title");
        _status.Color = Color.black;
        _status.FontPath = "Fonts/Rodchenko";
        _status.FontSize = 58;
        _status.Load();

        _panel = new GameObject("Panel");
        _panel.transform.parent = transform;

        _statusIcon = new GameObject("Status").AddComponent<RectIcon>();
        _statusIcon.transform.parent = _panel.transform;
        _statusIcon.transform.localPosition = new Vector3(0, 0, 0);

        if (_icon == -1)
        {
            // Random.Next(Length) gives an index from 0 to Length − 1.
            _icon = Help.Random.Next(ICONS.Length);
        }

        _statusIcon.Build(new Vector3(STATUS_ICON_SIZE, STATUS_ICON_SIZE), Palette.Red, "Atlases/Result/Result", ICONS[_icon]);

        _totalTurns = new GameObject("Turns").AddComponent<TitledCounter>();
        _totalTurns.transform.parent = _panel.transform;
        _totalTurns.TextColor = Palette.Red;
        _totalTurns.TitleColor = Palette.Red;
        _totalTurns.TitleText = LangLibrary.GetText("Result.Turns");
        _totalTurns.Number = GameSession.Current.Turns;
        _totalTurns.Load();
        _totalTurns.transform.localPosition = new Vector3(offsetFix + PANEL_INNER_OFFSET, 39, 0);

        _totalMoney = new GameObject("Money").AddComponent<TitledCounter>();
        _totalMoney.transform.parent = _panel.transform;
        _totalMoney.TitleText = LangLibrary.GetText("Result.Money");
        _totalMoney.Number = Alpha.Player.RealPlayer.MoneySpend;
        _totalMoney.Load();
        _totalMoney.transform.localPosition = new Vector3(offsetFix + PANEL_INNER_OFFSET, -42, 0);

        _turnsIcon = new GameObject("TurnsIcon").AddComponent<KSprite>();
        _turnsIcon.transform.parent = _totalTurns.transform;
        // The icon follows the counter's inner width, 20 units to its right.
        _turnsIcon.transform.localPosition = new Vector3(_totalTurns.InnerSize.x + PANEL_INNER_OFFSET, 10, 0);
        _turnsIcon.CollectionPath = "Atlases/Result/Result";
        _turnsIcon.SpritePath = "TurnsIcon";

        _moneyIcon = new GameObject("MoneyIcon").AddComponent<KSprite>();
        _moneyIcon.transform.parent = _totalMoney.transform;
        // Lowered by the title height so the money icon lines up with the number, not the title.
        _moneyIcon.transform.localPosition = new Vector3(_totalMoney.InnerSize.x + PANEL_INNER_OFFSET, -_totalMoney.GetTitleHeight(), 0);
        _moneyIcon.CollectionPath = "Atlases/Gameplay/Gameplay";
        _moneyIcon.SpritePath = "MoneyIcon";
        _moneyIcon.Color = Color.black;

        // The base load runs once all children exist.
        base.Load();
    }

    public void LoadFriend(Texture2D friendPhoto, int turns)
    {
        _friend = new GameObject("Friend").AddComponent<FriendControl>();
        _friend.transform.parent = _panel.transform;
        // The friend is placed left of the portrait and in front of it at z −2.
        _friend.transform.localPosition = new Vector3(-65, 0, -2);
        _friend.Load(friendPhoto, turns);

        // Slides the panel right by half the friend's width over 0.3 s to recentre the wider
        // group.
        new ActionTransformTarget(_panel.transform).RunAction(new ActionEaseExponentialOut(new ActionPositionBy(new Vector3(_friend.Size.x * 0.5f, 0, 0), 0.3f)));
        LoadCrown();
    }

    /// <summary>
    /// When onMe is false, _friend must already exist, because the delayed callback asks it for the
    /// crown position; LoadFriend satisfies this.
    /// </summary>
    public void LoadCrown(bool onMe = false)
    {
        RecordCrown = new GameObject("Crown").AddComponent<KSprite>();
        RecordCrown.transform.parent = transform;
        RecordCrown.CollectionPath = "Atlases/Result/Result";
        RecordCrown.SpritePath = "FriendCrown";
        RecordCrown.Load();
        // Hidden until the one-second delay ends.
        RecordCrown.GetComponent<Renderer>().enabled = false;

        RecordCrown.RunAction(new ActionSequence(new ActionDelay(1),
            new ActionCallFunc(delegate 
            {
                RecordCrown.GetComponent<Renderer>().enabled = true;
                // The crown starts 0.1 behind its target, rises 70, moves 5 toward the camera,
                // then bounces down 25, ending 45 above the start.
                RecordCrown.transform.position = (onMe ? _statusIcon.transform.position + new Vector3(0, 15, 0) : _friend.GetCrownPosition()) + new Vector3(0, 0, 0.1f); 
            }),
            new ActionEaseExponentialOut(new ActionPositionBy(new Vector3(0, 70, 0), 0.3f)),
            new ActionCallFunc(delegate { RecordCrown.transform.Translate(0, 0, -5); }),
            new ActionEaseBounceOut(new ActionPositionBy(new Vector3(0, -25, 0), 0.3f))));
    }

    public void AnimateIn(float timeStep)
    {
        // The screen width cancels out, leaving x = (145 − Size.x)/2; for example, a Size.x of 400
        // gives −127.5. The panel is lowered by half of the title height plus 20.
        _panel.transform.localPosition = new Vector3(((Help.TargetScreenSize.x + STATUS_ICON_SIZE) - Help.TargetScreenSize.x - Size.x) * 0.5f, 
                                                     (_status.Size.y + PANEL_INNER_OFFSET) * -0.5f, 0);
        // The title starts at once, then the portrait, turns and money follow at 2, 3 and 4 time
        // steps.
        Animations.HorizontalFlipIn(_status, 0, null, 1);
        Animations.VerticalFlipIn(new ActionMeshRendererTarget(_statusIcon.GetComponent<Renderer>() as MeshRenderer), timeStep * 2);
        Animations.HorizontalFlipIn(_totalTurns, timeStep * 3, null, 1);
        Animations.HorizontalFlipIn(_totalMoney, timeStep * 4, null, 1);
    }
}
