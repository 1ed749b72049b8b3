/*
 * Builds a scrollable full-screen page of the player's lifetime statistics and keeps the
 * elapsed-time row ticking. Start creates the background, title and scroll view, then stacks one
 * row per statistic through LoadItem, which moves a shared vertical cursor down after each row.
 * The scroll bounds come from where the first and last rows end up, so they are set only after
 * every row exists. Update rewrites the time row every frame, and GoBack, reached from the
 * on-screen button or the back-button helper, unregisters the page before switching to the main
 * menu.
 */
using System;
using Action = System.Action;
using System.Linq;
using Alpha;
using static Alpha.Player;
using FenraNia;
using Facebook.Unity;
using uxLib;
using tk2dRuntime.TileMap;
using UnityEngine;
using uxLib.Analytics;
using uxLib.GameCenter;
using uxLib.Purchasing;

public class Statistic : UnityObject, IBackCatcher
{
    /// <summary>
    /// Vertical gap added below every row, also used as extra padding at the top of the scroll
    /// range.
    /// </summary>
    private const int OFFSET = 30;
    private const int TOP_MARGIN = 30;
    private const int FADE_HEIGHT = 180;

    private RectMesh _back;

    private KText _title;
    private UIScroll _list;
    private tk2dSlicedSprite _topFade;
    private KSimpleButton _backButton;
	private KSprite _arrow;

    /// <summary>
    /// Running y cursor for the next row, set in Start before the first LoadItem and lowered by
    /// each LoadItem call.
    /// </summary>
    private float _offset;
    /// <summary>
    /// Shared x position of every row, 35% of the target width left of centre.
    /// </summary>
    private float _line;

    private GameObject _content;
    /// <summary>
    /// Tracks whether the arrow is currently flipped, so it flips only when the scroll position
    /// crosses the threshold and not on every stop.
    /// </summary>
    private bool _flipArrow;

    /// <summary>
    /// Kept so Update can overwrite the time text each frame and so Start can take the bottom
    /// scroll bound from it.
    /// </summary>
    private TitledCounter _firstElement;

    public Statistic()
	{
	}

    public void Start()
	{
        transform.position = Help.ScreenCenter;

        _back = gameObject.AddComponent<RectMesh>();
		
		_back.Build(Help.TargetScreenSize, uxAssembly.Instance.IsFree ? Palette.FreeYellow : Palette.MainMenuRed);

        _title = new GameObject("Title").AddComponent<KText>();
        _title.transform.parent = transform;
		
        _title.Color = Color.black;
        _title.Text = LangLibrary.GetText("Stats.Title");
		_title.FontPath = "Fonts/Rodchenko";
		_title.FontSize = 80;
        _title.Load();

        // Load must run first because the title's Size is needed to place it TOP_MARGIN below the
        // top edge.
        _title.NativePosition(0.5f, Help.TargetScreenMax.y - TOP_MARGIN - _title.Size.y * 0.5f, -0.6f);

        _list = new GameObject("Scroll").AddComponent<UIScroll>();
        _list.transform.parent = transform;
        _list.transform.localPosition = new Vector3(0, 0, -0.1f);
        _list.colliderSize = Help.ScreenSize * 0.8f;
        // Flips the arrow when scrolling stops past the threshold of 700 below contentSizeTop. For
        // example, if the arrow is unflipped and the scroll stops at or above that threshold, it
        // flips and the flag turns true; it flips back only when a later stop lands below the
        // threshold.
        _list.OnEndedDecelerateAction += delegate(UIScroll sender)
            {
                if ((!_flipArrow && sender.contentOffset.y >= sender.contentSizeTop - 700) || 
                    (_flipArrow && sender.contentOffset.y < sender.contentSizeTop - 700))
                {
                    Animations.VerticalFlip(_arrow, 0f);
                    _flipArrow = !_flipArrow;
                }
            };

        // The first row starts below the title: half the target height, minus 90, minus the title
        // height.
        _offset = Help.TargetScreenSize.y * 0.5f - 90 - _title.Size.y;
        _line = Help.TargetScreenSize.x * -0.35f;

        _content = new GameObject("Content");

	    // Only entries that cast to Achievement can count as gained, but the total shown uses
	    // collection.Count, which includes every entry.
	    int gained = 0;
        uxAchievementsCollection collection = uxGameCenter.Instance.Achievements;
	    for (int i = 0; i < collection.Count; i++)
	    {
            Achievement achievement = collection[i] as Achievement;
	        if (achievement != null)
	        {
	            if (achievement.IsGained)
	            {
	                gained++;
	            }
	        }
	    }

        // The HH:mm:ss format wraps after 24 hours; Update replaces this text on the next frame
        // with an uncapped hour count.
        _firstElement = LoadItem("Time", LangLibrary.GetText("Stats.TimeSpend"), new DateTime(RealPlayer.InGameTicks).ToString("HH:mm:ss"));
        LoadItem("Turns", LangLibrary.GetText("Stats.Turns"), RealPlayer.TotalTurns.ToString());
        LoadItem("Money", LangLibrary.GetText("Stats.MoneySpend"), Help.FormatMoney(RealPlayer.TotalMoneySpend));
        LoadItem("Consul", LangLibrary.GetText("Stats.ConsulUsed"), RealPlayer.ConsulUsed.ToString());
        LoadItem("Revolutions", LangLibrary.GetText("Stats.Revolutions"), RealPlayer.Revolutions.ToString());
        LoadItem("Plots", LangLibrary.GetText("Stats.PlotsRemoved"), RealPlayer.PlotsRemoved.ToString());
        LoadItem("Achievements", LangLibrary.GetText("Stats.AchievementsGained"), string.Format("{0} / {1}", gained, collection.Count));
        LoadItem("YesAnswers", LangLibrary.GetText("Stats.Yes"), RealPlayer.YesAnswers.ToString());
        LoadItem("NoAnswers", LangLibrary.GetText("Stats.No"), RealPlayer.NoAnswers.ToString());
        LoadItem("Audience", LangLibrary.GetText("Stats.Audience"), RealPlayer.AllAudienceCount.ToString());
        LoadItem("Warnings", LangLibrary.GetText("Stats.Warnings"), RealPlayer.WarningsCount.ToString());
        LoadItem("GoldCross", LangLibrary.GetText("Stats.GoldCross"), RealPlayer.GoldCrossGained.ToString());
        LoadItem("Jails", LangLibrary.GetText("Stats.Jails"), RealPlayer.TotalJails.ToString());
        LoadItem("Bribes", LangLibrary.GetText("Stats.Bribes"), RealPlayer.TotalBribes.ToString());
        LoadItem("Passions", LangLibrary.GetText("Stats.Passions"), RealPlayer.PopularPassions.ToString());
        LoadItem("SecurityKilled", LangLibrary.GetText("Stats.SecurityKilled"), RealPlayer.SecurityKilled.ToString());
        LoadItem("WarsVictored", LangLibrary.GetText("Stats.WarsVictored"), RealPlayer.WarsVictored.ToString());
        LoadItem("WarsDefeated", LangLibrary.GetText("Stats.WarsDefeated"), RealPlayer.WarsDefeated.ToString());
        LoadItem("Plagues", LangLibrary.GetText("Stats.Plague"), RealPlayer.Plagues.ToString());
        LoadItem("Cataclysms", LangLibrary.GetText("Stats.Cataclysms"), RealPlayer.Cataclysms.ToString());
        LoadItem("OilDerricks", LangLibrary.GetText("Stats.OilDerricks"), RealPlayer.OilDerricks.ToString());
        TitledCounter moneyFromOil = LoadItem("OilMoney", LangLibrary.GetText("Stats.MoneyFromOil"), Help.FormatMoney(RealPlayer.MoneyFromOil));

        // Bounds are read from the first and last rows' positions, so this must follow the final
        // LoadItem.
        _list.contentSizeBottom = _firstElement.transform.position.y + _firstElement.Size.y;
        _list.contentSizeTop = -moneyFromOil.transform.position.y + moneyFromOil.Size.y + OFFSET;
	    _list.LoadIfNeed();

        _content.transform.parent = _list.ScrollableObject.transform;
        _content.transform.localPosition = new Vector3(0, 0, 0);

        _topFade = new GameObject("Fade").AddComponent<tk2dSlicedSprite>();
        _topFade.transform.parent = transform;

        _topFade.SetSprite(Resources.Load<tk2dSpriteCollectionData>("Atlases/Achievements/Achievements"), "Gradient");
        _topFade.color = uxAssembly.Instance.IsFree ? Palette.FreeYellow : Palette.MainMenuRed;
        _topFade.dimensions = new Vector2(Help.TargetScreenSize.x, FADE_HEIGHT);
        _topFade.SetBorder(0f, 0f, 0f, 0.9f);

	    // The clone is made before FlipY and the top placement, so the bottom fade stays unflipped
	    // and sits at the bottom edge.
	    GameObject bottomFade = Instantiate(_topFade.gameObject);
	    bottomFade.transform.parent = transform;
	    bottomFade.transform.position = new Vector3(Help.TargetScreenZero.x, 0f, -0.5f);

		_topFade.FlipY = true;
        _topFade.transform.position = new Vector3(Help.TargetScreenZero.x, Help.TargetScreenMax.y, -0.5f);
  
        _backButton = new GameObject("BackButton").AddComponent<KSimpleButton>();
        _backButton.gameObject.transform.parent = transform;
        _backButton.FontPath = "Fonts/Rodchenko";
        _backButton.FontSize = 29;
        _backButton.Text = LangLibrary.GetText("Message.Back");
        _backButton.Size = KSimpleButton.DEFAULT_SIZE;
        _backButton.NormalColor = Color.black;
        _backButton.TextColor = Color.white;
        _backButton.Load();

        // Places the button in the bottom-left corner with a 20-unit margin.
        _backButton.NativePosition(_backButton.Size.x * 0.5f + 20, _backButton.Size.y * 0.5f + 20 + Help.TargetScreenZero.y, -0.7f);
        _backButton.OnPressed +=
            (sender, e) =>
            GoBack();

		_arrow = new GameObject("Arrow").AddComponent<KSprite>();
		_arrow.transform.parent = transform;
		// Mirrors the back button horizontally (screen max x minus the button's x) at the same
		// height.
		_arrow.transform.position = new Vector3(Help.TargetScreenMax.x - _backButton.transform.position.x, _backButton.transform.position.y, -2);
		_arrow.CollectionPath = "Atlases/Achievements/Achievements";
		_arrow.SpritePath = "Arrow";

        // Registration lets the hardware back key reach OnBackButtonPressed. GoBack releases it.
        BackButtonHelper.Instance.Add(this);
	}

    /// <summary>
    /// Loads the row first so its Size is known, then centres it half a step below the cursor and
    /// lowers the cursor by one full step. For example, with _offset 400, a height of 50 and OFFSET
    /// 30, the row centre is at 360 and _offset becomes 320.
    /// </summary>
    private TitledCounter LoadItem(string name, string title, string value)
    {
        TitledCounter item = new GameObject(name).AddComponent<TitledCounter>();

        item.TextColor = uxAssembly.Instance.IsFree ? Palette.Red : Color.white;
        item.TitleText = title;
        item.Load();
        item.Text = value;

        item.transform.parent = _content.transform;
        item.transform.localPosition = new Vector3(_line, _offset + (item.Size.y + OFFSET) * -0.5f, 0f);

        _offset -= item.Size.y + OFFSET;

        return item;
    }

    private void Update()
    {
        // Total play time is the stored in-game ticks plus the ticks elapsed since the session
        // started.
        TimeSpan span = new TimeSpan(RealPlayer.InGameTicks + (DateTime.UtcNow.Ticks - AppDelegate.SessionTicks));
        // Uses TotalHours cast to int so hours are not capped, so 26.5 hours shows as 26:30:00.
        _firstElement.Text = String.Format("{0}:{1:00}:{2:00}", (int) span.TotalHours, span.Minutes, span.Seconds);
    }

    private void GoBack()
    {
        // Frees the helper registration before leaving, so the back key no longer targets this
        // page once the scene changes.
        BackButtonHelper.Instance.Free(this);
        SceneTranslatorManager.Instance.SwitchScene("MainMenu", new LinearSceneTranslator(LinearSceneTranslator.Type.Right));
    }

    #region IBackCatcher
    /// <summary>
    /// Each read returns a new delegate that calls GoBack.
    /// </summary>
    public Action OnBackButtonPressed
    {
        get
        {
            return () => GoBack();
        }
    }
    #endregion
}
