/*
 * Assembles the end-of-game screen, centred on screen, as a vertical stack. The stack holds the
 * status header, an optional list of localized marks on a backdrop, a share caption and the result
 * buttons. After sorting, it derives the world area the share button screenshots, then starts
 * staggered entry animations. It logs session and lifetime statistics and raises the player's best
 * turn count where exceeded, pushing it to Facebook when it beats the stored score. It then saves
 * the player and posts this session's turns to Game Center. Finally it replaces the session state
 * with a Result state that records the portrait index.
 */
using UnityEngine;
using Alpha;
using System;
using System.Collections.Generic;

public class ResultControl : KGUI
{
    /// <summary>
    /// Spacing for the marks list; it is also part of the backdrop height calculation.
    /// </summary>
    private const int ELEMENTS_LIST_OFFSET = 7;

    private StackPanel _panel;
    private ResultStatus _result;
    private StackPanel _elements;
    private RectMesh _elementsBack;
    private KText _share;
    private ResultButtons _buttons;

    /// <summary>
    /// -1 asks the header to choose a random portrait; any other value is passed through as the
    /// index to show.
    /// </summary>
    private int _icon = -1;

    public void Load(int i)
    {
        _icon = i;
        // Load(int) only sets the index; the parameterless Load does all the building.
        Load();
    }

    public override void Load()
    {
        transform.Translate(Help.ScreenCenter.x, Help.ScreenCenter.y, -0.2f);
        _panel = gameObject.AddComponent<StackPanel>();

        _result = new GameObject("Header").AddComponent<ResultStatus>();
        // The header returns the index it actually used, which replaces -1 when it picked at
        // random.
        _icon = _result.Load(_icon);
        _panel.AddChild(_result);

        // Without marks, _elements and _elementsBack stay null, and every later use checks
        // _elements first.
        if (GameSession.Current.Marks.Count > 0)
        {
            _elements = new GameObject("Elements").AddComponent<StackPanel>();
            _elements.Offset = ELEMENTS_LIST_OFFSET;
            _elements.VerticalMargin = 30;
            _elements.transform.Translate(0, 0, -2);

            for (int i = 0; i < GameSession.Current.Marks.Count; i++)
            {
                // Each mark is a text key, shown as localized text wrapped to 80% of the screen
                // width.
                TextTile tt = new GameObject("Element" + i).AddComponent<TextTile>();
                tt.Text = LangLibrary.GetText(GameSession.Current.Marks[i]);
                tt.Color = Color.black;
                tt.FontPath = "Fonts/MyriadPro";
                tt.FontSize = 30;
                tt.Width = (int)(Help.ScreenSize.x * 0.8f);
                tt.Load();
                _elements.AddChild(tt);
            }

            // Sorting first makes _elements.Size valid for the backdrop built below.
            _elements.Sort();
            _panel.AddChild(_elements);

            _elementsBack = new GameObject("Back").AddComponent<RectMesh>();
            _elementsBack.transform.parent = _elements.transform;
            _elementsBack.transform.localPosition = new Vector3(0, 0, 0.1f);
            // The backdrop adds 14 to the width and (7 − 30)·2 = −46 to the height, so it is 46
            // units shorter than the list. The +0.1 z places it behind the tiles.
            _elementsBack.Build(_elements.Size + new Vector3(10 + 4, (ELEMENTS_LIST_OFFSET - _elements.VerticalMargin) * 2, 0), Palette.MiddleGray);
            // It starts fully transparent; AnimateIn fades the alpha to 1.
            _elementsBack.Color = new Color(_elementsBack.Color.r, _elementsBack.Color.g, _elementsBack.Color.b, 0);
        }
        else
        {
            // Without a list, this offset adds 50 to the header's reported height for spacing.
            _result.BottomOffset = 50;
        }

        _share = new GameObject("ShareTitle").AddComponent<KText>();
        _share.Color = Color.black;
        _share.Text = LangLibrary.GetText("Result.Share");
        _share.FontPath = "Fonts/Rodchenko";
        _share.FontSize = 22;
        _share.Load();
        _panel.AddChild(_share);

        _buttons = new GameObject("Buttons").AddComponent<ResultButtons>();
        // The crown only exists once the share caption animation has finished, so it may still be
        // null when the player closes.
        _buttons.OnResultClose += delegate
        {
            if (_result.RecordCrown != null)
            {
                _result.RecordCrown.StopAllActions();
            }
        };

        _buttons.Load();
        _panel.AddChild(_buttons);

        // The positions and sizes read below are only correct after this sort.
        _panel.Sort();

        // Horizontal inset of the screenshot area on each side; the rect's width is the screen
        // width minus 4.
        float width = 2;
        // With a marks list, the two VerticalMargin terms cancel, so the list moves the centre by
        // −(backdrop height + 2·panel Offset)/2.
        float positionY = _panel.transform.position.y + (_buttons.Size.y + _share.Size.y + _panel.Offset - _result.Size.y + 
                                                         (_elements != null ? _elements.VerticalMargin - _elementsBack.Size.y - _elements.VerticalMargin - _panel.Offset * 2 : 0)) * 0.5f;

        // The captured height covers the header and, when present, the backdrop plus one margin
        // and two panel offsets.
        _buttons.ScreenshotRect = new Rect(width, positionY, Help.ScreenSize.x - (width * 2), 
                                       _result.Size.y + (_elements != null ? _elementsBack.Size.y + _elements.VerticalMargin + _panel.Offset * 2 : 0));

        // Animations start only after the base load has run.
        base.Load();
        AnimateIn();

        uxLib.Analytics.uxFlurry.Instance.LogEvent("Gameplay_OnceTurnsCount", new[] {"Count", GameSession.Current.Turns.ToString()});
        uxLib.Analytics.uxFlurry.Instance.LogEvent("Gameplay_TotalTurnsCount", new[] {"Count", Alpha.Player.RealPlayer.TotalTurns.ToString()});
        uxLib.Analytics.uxFlurry.Instance.LogEvent("Gameplay_OnceSpentMoney", new[] {"Count", Alpha.Player.RealPlayer.MoneySpend.ToString()});
        uxLib.Analytics.uxFlurry.Instance.LogEvent("Gameplay_TotalSpentMoney", new[] {"Count", Alpha.Player.RealPlayer.TotalMoneySpend.ToString()});
        uxLib.Analytics.uxFlurry.Instance.LogEvent("Gameplay_OnceConspiracyCount", new[] {"Count", Alpha.Player.RealPlayer.PlotsCount.ToString()});
        uxLib.Analytics.uxFlurry.Instance.LogEvent("Gameplay_TotalConspiracyCount", new[] {"Count", Alpha.Player.RealPlayer.TotalPlotsCount.ToString()});
        uxLib.Analytics.uxFlurry.Instance.LogEvent("Gameplay_RedFractionsCount", new[] {"Count", Alpha.Player.RealPlayer.RedFactionsCount.ToString()});
        foreach (Faction fraction in Factions.Instance.All) 
        {
            uxLib.Analytics.uxFlurry.Instance.LogEvent("Gameplay_OnceAudienceCount", new[] {fraction.KeyName, Alpha.Player.RealPlayer.GetAudienceCount(fraction).ToString()});
            uxLib.Analytics.uxFlurry.Instance.LogEvent("Gameplay_TotalAudienceCount", new[] {fraction.KeyName, Alpha.Player.RealPlayer.GetTotalAudienceCount(fraction).ToString()});
        }

        Player player = Alpha.Player.RealPlayer;
        // Keeps the best single-session turn count.
        if (player.MaxTurnsInOneSession < GameSession.Current.Turns)
        {
            player.MaxTurnsInOneSession = GameSession.Current.Turns;
        }

        // Facebook is updated only for a logged-in user whose stored score is below the new
        // record.
        if (FacebookHelper.User != null && FacebookHelper.User.Score < player.MaxTurnsInOneSession)
        {
            FacebookHelper.User.Score = player.MaxTurnsInOneSession;
            FacebookHelper.SubmitScores();
        }

        // Saved after the record update so the new maximum is written.
        Alpha.Player.RealPlayer.SaveToFile();

        // The leaderboard receives this session's turns, not the stored maximum.
        uxLib.GameCenter.uxGameCenter.Instance.Leaderboards.SetScore(uxAssembly.Instance.LeaderboardID_Turns, GameSession.Current.Turns);
        uxLib.GameCenter.uxGameCenter.Instance.Synchronize();

        GameSession.Current.State = new GameState
        {
            Type = GameState.State.Result,
            Values = new Dictionary<string, SerializableValue>()
        };
        // Stores the portrait index actually shown, which Load(int) accepts to display the same
        // portrait again.
        GameSession.Current.State.Values.Add("Icon", _icon);
    }

    private void AnimateIn()
    {
        // Starting at 5 places the list after the header's steps, the last of which is at 0.4 s.
        int t = 5;

        _result.AnimateIn(0.1f);

        if (_elements != null)
        {
            // The backdrop waits 0.1·t seconds (0.5 s), then fades in over 0.3 s.
            new ActionMeshRendererTarget(_elementsBack.GetComponent<Renderer>() as MeshRenderer).RunAction(new ActionSequence(new ActionDelay(0.1f * t), new ActionColorTo(new Color(_elementsBack.Color.r, _elementsBack.Color.g, _elementsBack.Color.b, 1), 0.3f)));
            for (int i = 0; i < _elements.ChildsCount; i++)
            {
                // Each mark starts 0.1 s after the previous one: with three marks at 0.5, 0.6 and
                // 0.7, the caption follows at 0.8 and the buttons start with t = 9.
                Animations.HorizontalFlipIn(_elements.GetChild(i), 0.1f * t, null, 1);
                t++;
            }
        }

        Animations.HorizontalFlipIn(_share, 0.1f * t++, delegate
        {
            // Prefers the leader and falls back to the current user; a friend portrait appears
            // only when that user has a picture, otherwise the crown goes over the player's own
            // icon.
            FBUserData user = FacebookHelper.Leader;
            if (user == null && FacebookHelper.User != null)
            {
                user = FacebookHelper.User;
            }

            if (user != null && user.Picture != null)
            {
                _result.LoadFriend(user.Picture, user.Score);
            }
            else
            {
                _result.LoadCrown(true);
            }
        }, 1);

        _buttons.AnimateIn(0.1f, t);
    }
}
