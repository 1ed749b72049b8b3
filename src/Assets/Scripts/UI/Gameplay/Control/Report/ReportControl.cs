/*
 * Shows the end-of-turn report screen, which animates each faction's reputation change, pays money
 * bonuses and penalties, and can start a revolution when one faction grows too strong. Each public
 * entry point calls the private Load, which builds the screen, animates it in and then replaces
 * the session state with an empty report state that the entry point fills. Updates run as
 * coroutines after the intro: an answer goes through UpdatePanelAsync and a null answer goes
 * through UpdateWarAsync. IsLocked and a disabled continue button hold the screen until an update
 * finishes.
 */
using System;
using Action = System.Action;
using System.Collections;
using UnityEngine;
using Alpha;
using uxLib;

public class ReportControl : KGUI
{
    #region Constants

    /// <summary>
    /// Base stagger between animation steps. Intro and update waits are multiples of it; with six
    /// factions the update waits 0.1 * (6 + 3) = 0.9 seconds.
    /// </summary>
    private const float DELAY = 0.1f;
    /// <summary>
    /// Subtracted from both the screen width and the button height, so the continue button is 30
    /// units narrower than the screen and 130 units tall.
    /// </summary>
    private const int CONT_BUTTON_MARGIN = 30;
    /// <summary>
    /// Height reserved at the bottom for the continue button when the remaining height is split
    /// among faction rows.
    /// </summary>
    private const int BUTTON_HEIGHT = 160;
    /// <summary>
    /// Height reserved at the top for the title; the header and table are placed below it.
    /// </summary>
    private const int TITLE_HEIGHT = 150;

    /// <summary>
    /// Added to a row icon's world position to place money bonus labels next to the icon, with a
    /// negative z.
    /// </summary>
    private static readonly Vector3 BONUS_OFFSET = new Vector3(27, 0, -1.1f);

    #endregion

    #region Nested classes

    /// <summary>
    /// Stored as a byte under the "Type" key of the session state, so each report kind can be told
    /// apart.
    /// </summary>
    public enum Type : byte
    {
        Audience = 0,
        Passion = 1,
        Cataclysm = 2,
        War = 3,
    }

    #endregion

    #region Variables

    private KText _title;
    private ReportHeader _header;
    private ReportTable _table;
    private KFullwidthButton _continueButton;
    private KSpriteButton _hintButton;

    #endregion

    #region Methods

    /// <summary>
    /// Always throws, because a report needs data: it must be opened through Load(Answer, ...),
    /// LoadCataclysm, LoadPassion or LoadWar.
    /// </summary>
    public override void Load()
    {
        throw new NotSupportedException("Loading ReportControl without parameters doesn't supported!");
    }

	/// <summary>
	/// Audience report. The state keys are added after the private Load because that call ends by
	/// replacing the session state with a fresh empty dictionary. Add would throw on a duplicate
	/// key, which cannot occur on that fresh dictionary.
	/// </summary>
	public void Load(Answer answer, bool withoutFee = false, bool isActiveConsul = false)
	{
        Load(answer, withoutFee, isActiveConsul, null);

        GameSession.Current.State.Values.Add("Type", (byte)Type.Audience);
        GameSession.Current.State.Values.Add("Fee", withoutFee);
        GameSession.Current.State.Values.Add("Consul", isActiveConsul);
        GameSession.Current.State.Values.Add("Cost", answer.Cost);
        
        // One key per reputation entry, in index order 0 to 5, so the answer's Reputation array
        // must hold at least six entries.
        GameSession.Current.State.Values.Add("Police", answer.Reputation[0]);
        GameSession.Current.State.Values.Add("Military", answer.Reputation[1]);
        GameSession.Current.State.Values.Add("People", answer.Reputation[2]);
        GameSession.Current.State.Values.Add("Riches", answer.Reputation[3]);
        GameSession.Current.State.Values.Add("Defenders", answer.Reputation[4]);
        GameSession.Current.State.Values.Add("Family", answer.Reputation[5]);
    }

    /// <summary>
    /// Cataclysm report. Load does not start the panel update here because manualUpdate is true.
    /// Instead, LargeDown runs when the intro finishes, and a coroutine applies -1 to every faction
    /// after DELAY + 1 = 1.1 seconds.
    /// </summary>
    public void LoadCataclysm()
	{
        // Shared with LargeDown, which increments it for each removed item so that the removals
        // play one after another.
        float delay = DELAY;

        Load(null, false, false, null, true, LargeDown);

        StartCoroutine(DelayedUpdate(DELAY + 1, new Answer() 
        { 
            Reputation = new int[] { -1, -1, -1, -1, -1, -1 } 
        }));

        // Uses the indexer instead of Add because the fresh state has no entries yet; the indexer
        // adds the key.
        GameSession.Current.State.Values["Type"] = (byte)Type.Cataclysm;

        #region Local methods

        void LargeDown()
        {
            // Caps every faction at 10 reputation; values below 10 are left unchanged.
            foreach (var f in Factions.Instance.All)
            {
                if (f.Reputation >= 10)
                {
                    f.Reputation = 10;
                }
            }

            // Rows with more than ten items lose the extra ones, matching the cap above. For
            // example, a row with 13 items blows away items 10, 11 and 12.
            for (int i = 0; i < _table.Length; ++i)
            {
                if (_table[i].Items.Count > 10)
                {
                    // Copies the loop counter because the completion lambda captures variables and
                    // would otherwise see the final value of i after the loop.
                    int index = i;

                    for (int j = 10; j < _table[index].Items.Count; ++j)
                    {
                        var cross = _table[index].Items[j];
                        // Detached from the row so the row's layout does not move it while it
                        // flies away.
                        cross.transform.parent = null;

                        // Each item starts 0.1 seconds after the previous one. It is removed from
                        // the row list and destroyed only when its own animation completes.
                        Animations.BlowRight(cross, delay += DELAY, _table[index].transform.position.z - DELAY, () =>
                        {
                            _table[index].Items.Remove(cross);
                            DestroyObject(cross.gameObject);
                        });
                    }
                }
            }
        }

        #endregion
    }

    /// <summary>
    /// Passion report. The faction is passed to the table only for a positive outcome, while its id
    /// and the sign are always recorded in the state.
    /// </summary>
    public void LoadPassion(Faction passionFaction, Answer a, bool isPositive)
	{
        Load(a, false, false, isPositive ? passionFaction : null);

        GameSession.Current.State.Values["Type"] = (byte)Type.Passion;
        GameSession.Current.State.Values.Add("Faction", passionFaction.Id);
        GameSession.Current.State.Values.Add("IsPositive", isPositive);
    }

    /// <summary>
    /// War report. The null answer makes UpdatePanel take the war path.
    /// </summary>
    public void LoadWar()
    {
        Load(null, false, false, null);

        GameSession.Current.State.Values["Type"] = (byte)Type.War;
    }

    /// <summary>
    /// Builds the screen in a fixed order because later positions depend on earlier sizes: the
    /// header must be loaded before its Size is read, and FactionReport.Height must be set before
    /// the table is created. answer is null for war reports and passionFaction may be null.
    /// callBack runs when the continue button finishes flying in.
    /// </summary>
    private void Load(Answer? answer, bool withoutFee, bool isActiveConsul, Faction passionFaction, bool manualUpdate = false, Action callBack = null)
	{
        transform.position = new Vector3(0, 0, -5);

        _continueButton = new GameObject("ContinueButton").AddComponent<KFullwidthButton>();
        _continueButton.transform.parent = transform;
        _continueButton.transform.localPosition = new Vector3(Help.ScreenCenter.x, 80 + Help.TargetScreenZero.y, -0.3f);
        _continueButton.Size = new Vector3(Help.TargetScreenSize.x - CONT_BUTTON_MARGIN, BUTTON_HEIGHT - CONT_BUTTON_MARGIN, 0);
        _continueButton.FontPath = "Fonts/MyriadPro";
        _continueButton.FontSize = 40;
        _continueButton.Text = LangLibrary.GetText("Game.Next");
        _continueButton.ClickSfx = SoundManager.Instance.GetClip("Audio/SFX/ui_stats_window_disappear");
        _continueButton.Load();
        // Disabled until an update coroutine finishes, so the player cannot leave in the middle of
        // the animation.
        _continueButton.State = KButton.KButtonState.Disabled;
        _continueButton.OnPressed += OnContinueButtonPressed;

        _title = new GameObject("Title").AddComponent<KText>();
        _title.transform.parent = transform;
        _title.FontPath = "Fonts/Rodchenko";
        _title.HorizontalAlignment = TextLabel.HorizontalAlignment.Center;
        _title.VerticalAlignment = TextLabel.VerticalAlignment.Center;
        _title.FontSize = 80;
        // Starts fully transparent; AnimateIn fades it to opaque black.
        _title.Color = new Color(0, 0, 0, 0);
        _title.Text = LangLibrary.GetText("Report.Title");
        _title.Load();
        _title.transform.localPosition = new Vector3(Help.ScreenCenter.x, Help.TargetScreenMax.y - 75, -0.1f);
        
        _hintButton = new GameObject("HintButton").AddComponent<KSpriteButton>();
        _hintButton.transform.parent = transform;
        _hintButton.transform.localPosition = new Vector3(Help.TargetScreenMax.x - 100, _title.transform.localPosition.y - 4, -0.1f);
        _hintButton.CollectionPath = "Atlases/Gameplay/Gameplay";
        _hintButton.NormalSpritePath = "HintIcon";
        _hintButton.NormalColor = Palette.MiddleGray;
        _hintButton.PressedColor = Palette.MiddleGray;
        // Logs the tap, opens the reputation explanation cloud just below the hint icon and shows
        // an interstitial.
        _hintButton.OnPressed += (sender, e) => 
        {
            uxLib.Analytics.uxFlurry.Instance.LogEvent("Gameplay_TapHelp");
            ReputationTutorial.Create(base.gameObject, new Vector3(_hintButton.transform.localPosition.x + 3, _hintButton.transform.localPosition.y - 30, 0));
            AdHelper.ShowInterstitial();
        };
        _hintButton.Load();
        // Alpha is set to 0 after Load so that AnimateIn can fade the icon in while keeping its
        // own colour.
        _hintButton.Color = new Color(_hintButton.Color.r, _hintButton.Color.g, _hintButton.Color.b, 0);

        _header = new GameObject("Header").AddComponent<ReportHeader>();
        _header.transform.parent = transform;
        _header.Load();
        _header.transform.localPosition = new Vector3(Help.ScreenCenter.x, Help.TargetScreenMax.y - TITLE_HEIGHT - _header.Size.y * 0.5f, -0.1f);

        // Splits the height left after the button, title and header evenly across the faction
        // rows, truncated to an integer. For example, (1136 - 160 - 150 - 100) / 6 = 121.
        FactionReport.Height = (int)((Help.TargetScreenSize.y - BUTTON_HEIGHT - TITLE_HEIGHT - _header.Size.y) / Factions.Instance.All.Length);

        _table = new GameObject("Table").AddComponent<ReportTable>();
        _table.transform.parent = transform;
        // The table origin sits at the centre of the first row, half a row below the header.
        _table.transform.localPosition = new Vector3(Help.ScreenCenter.x, Help.TargetScreenMax.y - TITLE_HEIGHT - _header.Size.y - FactionReport.Height * 0.5f, -0.1f);
        _table.Create(passionFaction);
    
        base.Load();
        // The intro starts before any update, so the rows are on screen when their values change.
        AnimateIn(callBack);

        Gameplay.Instance.RootControl = this;

        SoundManager.Instance.PlaySfx("Audio/SFX/ui_stats_window_appear");
        AdHelper.ShowStagedInterstitial();

        // With manualUpdate the caller starts the update itself, as LoadCataclysm does through
        // DelayedUpdate.
        if (!manualUpdate)
        {
            // On the first report, the update waits for the tutorial step's callback, which also
            // clears the flag so the step is not queued again.
            if(Player.RealPlayer.IsReportTutorial)
            {
                TutorialControl.Instance.AddStep(LangLibrary.GetText("Tutorial.Report"), LangLibrary.GetTutorial("dictator_tutorial_08"), () => 
                {
                    UpdatePanel(answer, withoutFee, isActiveConsul);
                    Player.RealPlayer.IsReportTutorial = false;
                });
            }
            else
            {
                UpdatePanel(answer, withoutFee, isActiveConsul);
            }
        }

        // answer is null for war and cataclysm reports, so no mark is saved for them.
        if(answer != null)
        {
            Help.SaveMark(answer.Value.Mark);
        }

        // Replaces the session state last. The public entry points then add their keys to this
        // empty dictionary, so anything stored in the state before this line is lost.
        GameSession.Current.State = new GameState()
        {
            Type = GameState.State.Report,
            Values = new System.Collections.Generic.Dictionary<string, SerializableValue>()
        };
    }

    /// <summary>
    /// Waits the given number of seconds, then runs the same update as a normal report.
    /// </summary>
    private IEnumerator DelayedUpdate(float delay, Answer? a, bool withoutFee = false, bool isActiveConsul = false)
	{
        yield return new WaitForSeconds(delay);

        UpdatePanel(a, withoutFee, isActiveConsul);
    }

    /// <summary>
    /// Locks the control for the whole update. An answer drives the reputation and money animation;
    /// a null answer drives the war animation, possibly after the one-time war tutorial.
    /// </summary>
    private void UpdatePanel(Answer? a, bool withoutFee = false, bool isActiveConsul = false)
	{
        IsLocked = true;

        if (a != null)
        {
            StartCoroutine(UpdatePanelAsync(a.Value, withoutFee, isActiveConsul));
        }
        else if (Player.RealPlayer.WarTutorial)
        {
            TutorialControl.Instance.AddStep(LangLibrary.GetText("Tutorial.War"), LangLibrary.GetTutorial("dictator_tutorial_23"), () => 
            {
                StartCoroutine(UpdateWarAsync());
                Player.RealPlayer.WarTutorial = false;
            });
        }
        else
        {
            StartCoroutine(UpdateWarAsync());
        }
    }
    
	/// <summary>
	/// Waits for the intro, applies the answer's resources, animates each row's reputation change,
	/// pays per-row money bonuses and shows one-time tutorials. Finally it checks whether the
	/// strongest changed row has overflowed.
	/// </summary>
	private IEnumerator UpdatePanelAsync(Answer a, bool withoutFee, bool isActiveConsul)
	{
        yield return new WaitForSeconds(DELAY * (Factions.Instance.All.Length + 3));
        // Re-enables touch, which OnContinueButtonPressed turns off when a report closes.
        SceneController.Instance.TouchEnabled = true;

        Help.ApplyResources(a, withoutFee);

        // gold records that some updated row went above 10, and red that some updated row fell to
        // 3 or below. maxRep and topFaction track the highest updated value and its row index,
        // which CheckOverflow uses to index _table.
        bool gold = false;
        bool red = false;
        int maxRep = 0;
        int topFaction = 0;

        for (int i = 0; i < _table.Length; ++i)
        {
            // Row i shows faction ORDER[i], so the answer is read through that mapping. An active
            // consul turns negative deltas into 0; for example, -2 becomes 0 and the row is
            // skipped with no pause.
            var delta = isActiveConsul && a.Reputation[Factions.ORDER[i]] < 0 ? 0 : a.Reputation[Factions.ORDER[i]];

            if (delta != 0)
            {
                // UpdateValue returns the row's new reputation: a value of 12 sets gold, and a
                // value of 3 sets red.
                var value = _table[i].UpdateValue(delta);

                gold |= value > 10;
                red |= value <= 3;
                    
                // The comparison is strictly greater, so on a tie the first row keeps topFaction.
                // Rows with a zero delta never count.
                if (value > maxRep)
                {
                    maxRep = value;
                    topFaction = i;
                }

                yield return new WaitForSeconds(0.3f);
            }
        }

        Help.ApplyReputationPattern(a.Reputation, isActiveConsul);

        for(int i = 0; i < _table.Length; ++i)
        {
            // Apply war spendings
            if (GlobalEvents.Instance.War.IsActive && Factions.Instance.All[Factions.ORDER[i]] == Factions.Instance.Military)
            {
                Help.ApplyMoneyBonus
                (
                    GlobalEvents.Instance.War.Spendings,
                    _table[i].transform,
                    _table[i].Icon.transform.position + BONUS_OFFSET,
                    TextLabel.VerticalAlignment.Top,
                    TextLabel.HorizontalAlignment.Left
                );
            }
            // Apply salary for too loved faction
            else if (Factions.Instance.All[Factions.ORDER[i]].Reputation > 10)
            {
                Help.ApplyMoneyBonus
                (
                    (Factions.Instance.All[Factions.ORDER[i]].Reputation - 10) * 20000,
                    _table[i].transform,
                    _table[i].Icon.transform.position + BONUS_OFFSET,
                    TextLabel.VerticalAlignment.Top,
                    TextLabel.HorizontalAlignment.Left
                );
            }
            // Apply penalty for jailed faction
            else if (Factions.Instance.All[Factions.ORDER[i]].Jailed > 0)
            {
                Help.ApplyMoneyBonus
                (
                    -30000,
                    _table[i].transform,
                    _table[i].Icon.transform.position + BONUS_OFFSET,
                    TextLabel.VerticalAlignment.Top,
                    TextLabel.HorizontalAlignment.Left
                );
            }
            else
            {
                // Rows with no bonus skip the 0.3 second pause.
                continue;
            }

            yield return new WaitForSeconds(0.3f);
        }

        #region Tutorial

        // The continue button is enabled before the tutorial checks; CheckOverflow disables it
        // again if a faction blows up.
        _continueButton.State = KButton.KButtonState.Normal;

        if (Player.RealPlayer.IsGoldCrossTutorial && gold)
        {
            TutorialControl.Instance.AddStep(LangLibrary.GetText("Tutorial.GoldCross"), LangLibrary.GetTutorial("dictator_tutorial_12"), () =>
            {
                Player.RealPlayer.IsGoldCrossTutorial = false;
            });
        }

        if (Player.RealPlayer.IsWarningTutorial && red)
        {
            TutorialControl.Instance.AddStep(LangLibrary.GetText("Tutorial.Warning"), LangLibrary.GetTutorial("dictator_tutorial_13"), () =>
            {
                Player.RealPlayer.IsWarningTutorial = false;
            });
        }

        // When the overflow tutorial is queued, CheckOverflow waits for its callback, so the
        // revolution comes after the explanation.
        if (Player.RealPlayer.IsOverflowTutorial && maxRep > GameConst.OVERFLOW_WARNING_ZONE)
        {
            TutorialControl.Instance.AddStep(LangLibrary.GetText("Tutorial.Overflow"), LangLibrary.GetTutorial("dictator_tutorial_18"), () =>
            {
                Player.RealPlayer.IsOverflowTutorial = false;
                CheckOverflow(maxRep, topFaction);
            });
        }
        else
        {
            CheckOverflow(maxRep, topFaction);
        }

        #endregion

        // Unlocks even if CheckOverflow is still waiting on the tutorial callback.
        IsLocked = false;
    }

    /// <summary>
    /// Turns the war on at once, then, after the intro, swaps the military row for a WarReport. The
    /// old row grows, flips out and is destroyed, and the military faction loses any jail and
    /// disorder. A new row then flips in at the same spot, with its items dropping in one by one.
    /// </summary>
    private IEnumerator UpdateWarAsync()
    {
        GlobalEvents.Instance.War.IsActive = true;

        yield return new WaitForSeconds(DELAY * (Factions.Instance.All.Length + 3));
        
        // Replace military faction with war version
        FactionReport military = _table[3];
        // Row 3 is taken as the military row. Its input is switched off so it cannot be tapped
        // while it is being replaced.
        military.SetInput(false);

        var position = military.transform.localPosition;
        var target = new ActionTransformTarget(military.transform);
        target.RunAction(new ActionEaseBackOut(new ActionScaleTo(1.2f, 0.5f), 1.70158f));

        Animations.HorizontalFlipOut(target, 0.5f, () =>
        {
            DestroyObject(military.gameObject);

            bool jailed = false;

            if (Factions.Instance.Military.Jailed > 0)
            {
                Factions.Instance.Military.Jailed = 0;
                jailed = true;
            }

            if (Factions.Instance.Military.ActiveDisorder != null)
            {
                Factions.Instance.Military.ActiveDisorder = null;
                jailed = true;
            }

            // Reputation is reset to 3 if a jail or disorder was cleared, otherwise to 5.
            Factions.Instance.Military.Reputation = jailed ? 3 : 5;
            military = new GameObject("WarMilitary").AddComponent<WarReport>();
            military.transform.parent = _table.transform;
            military.transform.localPosition = position;
            // Placed 0.1 lower on z than the old row's position.
            military.transform.Translate(0, 0, -0.1f);
            military.Create(Factions.Instance.Military, Palette.Millitary);

            // Stores the new row so that later lookups of row 3 reach the war version.
            _table[3] = military;

            // target is reassigned, and the flip-in lambda captures this variable, so the final
            // scale sequence runs on the new row.
            target = new ActionTransformTarget(military.transform);
            var delay = 0.5f;

            // Items drop one by one: the first starts at 0.6 seconds and each later one 0.1
            // seconds after the previous.
            for(int i = 0; i < military.Items.Count; ++i)
            {
                Animations.DropDown(military.Items[i], delay += DELAY, () => SoundManager.Instance.PlaySfx("Audio/SFX/ui_x_appear"));
            }

            Animations.HorizontalFlipIn(target, 0, () => 
            {
                // After a 1.5 second pause the row bounces back to scale 1, then the control
                // unlocks and enables continue. This is the only unlock on the war path.
                var finish = new ActionSequence
                (
                    new ActionDelay(1.5f),
                    new ActionEaseBounceOut(new ActionScaleTo(1, 0.5f)),
                    new ActionCallFunc((t) =>
                    {
                        IsLocked = false;
                        _continueButton.State = KButton.KButtonState.Normal;
                    })
                );

                target.RunAction(finish);

            }, 1.2f);
        });
    }

    /// <summary>
    /// Does nothing below REPUTATION_MAX_TWICE. Otherwise it disables continue and the row's input,
    /// blows the row up and then shows a revolution dialog for a too powerful faction. faction is a
    /// row index into _table, not a faction index.
    /// </summary>
    private void CheckOverflow(int maxRep, int faction)
    {
        if (maxRep < GameConst.REPUTATION_MAX_TWICE)
        {
            return;
        }

        _continueButton.State = KButton.KButtonState.Disabled;

        _table[faction].SetInput(false);
        
        _table[faction].BlowItUp(() =>
        {
            SceneController.Instance.DialogsPool.ShowDialog(RevolutionDialog.Show(true, RevolutionReason.TooPowerfullFaction));
        });
    }

    private void OnContinueButtonPressed(object sender, EventArgs e)
    {
        // Touch stays off until the next panel update re-enables it. After the outro, the gameplay
        // GUI returns and closing continues on a coroutine.
        SceneController.Instance.TouchEnabled = false;

        AnimateOut(() =>
        {
            Gameplay.Instance.ShowGui();
            StartCoroutine(CloseAsync());
        });
    }

    private IEnumerator CloseAsync()
    {
        // Waits one frame after ShowGui, then checks quests, chooses the next event and destroys
        // the report.
        yield return null;

        QuestManager.Instance.CheckQuest();
        Help.ChooseNextEvent();
        DestroyObject(gameObject);
    }

    private void AnimateIn(Action callBack)
    {
        // The title and hint fade in over 0.6 seconds while the header and table animate. The
        // continue button flips in last, after DELAY * (rows + 2), and callBack runs when it
        // completes.
        _title.RunAction(new ActionColorTo(new Color(0, 0, 0, 1), 0.6f));

        _header.AnimateIn(DELAY);
        _table.AnimateIn(DELAY);

        _hintButton.RunAction(new ActionColorTo(new Color(_hintButton.Color.r, _hintButton.Color.g, _hintButton.Color.b, 1), 0.6f));

        Animations.HorizontalFlipIn(_continueButton, DELAY * (_table.Count + 2), callBack, 1f);
    }

    private void AnimateOut(Action action)
    {
        // Mirror of AnimateIn. action runs once the continue button has flipped out.
        _title.RunAction(new ActionColorTo(new Color(0, 0, 0, 0), 0.6f));

        _header.AnimateOut(DELAY);
        _table.AnimateOut(DELAY);

        _hintButton.RunAction(new ActionColorTo(new Color(_hintButton.Color.r, _hintButton.Color.g, _hintButton.Color.b, 0), 0.6f));

        Animations.HorizontalFlipOut(_continueButton, DELAY * (_table.Count + 2), action);
    }

    public override void Close(Action callBack)
    {
        // Plays only the outro. Unlike the continue button, it neither restores the gameplay GUI
        // nor destroys the object.
        AnimateOut(callBack);
    }

    #endregion
}
