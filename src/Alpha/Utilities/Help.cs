/*
 * Static helpers for the game session: a shared random generator and camera, cached screen
 * geometry, money checks and payment with an in-app purchase fallback, reputation changes, and
 * opening event dialogs (passion, war, cataclysm) that record GameSession.Current.State. Payment
 * results arrive through callbacks, because the not-enough path waits on a dialog before
 * answering. Fog, bonus text and measurement objects are built as temporary GameObjects driven by
 * RunAction sequences and destroyed when their animation ends. Palette holds the shared UI
 * colours.
 */
using System;
using Action = System.Action;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Alpha;
using UnityEngine;
using uxLib;
using uxLib.Analytics;
using uxLib.GUI;
using uxLib.InAppPurchases;

public static class Help
{
    public enum TryToPayResult { Secceded, InAppBought, NotEnough }

    /// <summary>
    /// Created on first use by Random and then shared, so every helper draws from one generator.
    /// </summary>
    private static System.Random _random;
    public static System.Random Random
    {
        get
        {
            if (_random == null)
                _random = new System.Random();
            return _random;
        }
    }

    /// <summary>
    /// Unity's overloaded bool check is used, so a camera destroyed with its scene counts as
    /// missing and is searched for again.
    /// </summary>
    private static tk2dCamera _camera;
    public static tk2dCamera Camera
    {
        get
        {
            if (!_camera)
                _camera = UnityEngine.Object.FindObjectOfType<tk2dCamera>();
            return _camera;
        }
    }

    /// <summary>
    /// Static initializers run in text order, and each later field reads earlier ones through their
    /// properties. Moving a line above one it depends on would read a zero vector. Touching any
    /// Help member runs these, so a tk2dCamera must already exist in the scene.
    /// </summary>
    private static Vector3 _screenSize = new Vector3(Camera.nativeResolutionWidth, Camera.nativeResolutionHeight);
    private static Vector3 _screenCenter = new Vector3(Camera.nativeResolutionWidth / 2, Camera.nativeResolutionHeight / 2);
    private static Vector3 _targetScreenMax = new Vector3(Camera.ScreenExtents.xMax, Camera.ScreenExtents.yMax);
    private static Vector3 _targetScreenZero = new Vector3(Camera.ScreenExtents.x, Camera.ScreenExtents.y);
    /// <summary>
    /// Derived geometry: the visible extent, the offset that centres the native area inside it, and
    /// the per-axis ratio of visible to native size.
    /// </summary>
    private static Vector3 _targetScreenSize = TargetScreenMax - TargetScreenZero;
    private static Vector3 _targetScreenCenter = ScreenCenter + new Vector3(TargetScreenZero.x, 0);
    private static Vector3 _screenZeroPoint = (TargetScreenSize - ScreenSize) * 0.5f;
    private static Vector3 _targetScreenScale = new Vector3(TargetScreenSize.x / ScreenSize.x, TargetScreenSize.y / ScreenSize.y);
    public static readonly Vector2 TouchAreaMinSize = new Vector3(90, 90);

    public static Vector3 ScreenSize { get { return _screenSize; } }
    public static Vector3 ScreenCenter { get { return _screenCenter; } }

    public static Vector3 TargetScreenMax { get { return _targetScreenMax; } }
    public static Vector3 TargetScreenZero { get { return _targetScreenZero; } }
    public static Vector3 TargetScreenSize { get { return _targetScreenSize; } }
    public static Vector3 TargetScreenCenter { get { return _targetScreenCenter; } }
    public static Vector3 ScreenZeroPoint { get { return _screenZeroPoint; } }
    public static Vector3 TargetScreenScale { get { return _targetScreenScale; } }

    /// <summary>
    /// Groups digits in threes with "." as separator, so 1234567 formats as "1.234.567".
    /// </summary>
    public static NumberFormatInfo MoneyFormat = new NumberFormatInfo { NumberGroupSizes = new[] { 3 }, NumberGroupSeparator = "." };
    private static Texture2D _tex;
    /// <summary>
    /// Lazily creates a single white texture and reuses it for every later call.
    /// </summary>
    public static Texture2D GetTexture()
    {
        if (_tex == null)
        {
            _tex = new Texture2D(1, 1, TextureFormat.ARGB32, false);
            var color = new Color(1, 1, 1, 1);
            _tex.SetPixel(0, 0, color);
            _tex.SetPixel(0, 1, color);
            _tex.SetPixel(1, 0, color);
            _tex.SetPixel(1, 1, color);
            _tex.Apply(false);
        }
        return _tex;
    }

    public static string FormatMoney(int money)
    {
        return money.ToString("N0", MoneyFormat);
    }

    /// <summary>
    /// Balance after the answer is paid: money minus answer cost, minus 30000 per jailed faction,
    /// plus 20000 per reputation point above 10 on free factions, minus the player fee unless
    /// withoutFee is set, plus War.Spendings while war is active. Example: money 100000, cost
    /// 20000, one jailed faction, one at reputation 12, fee 100000, no war gives
    /// 100000-20000-30000+40000-100000 = -10000, so false. Exactly zero counts as enough.
    /// </summary>
    public static bool IsEnoughMoney(Answer a, bool withoutFee = false)
    {
        int costs = 0;
        int awards = 0;
        foreach (var faction in Factions.Instance.All)
        {
            if (faction.Jailed > 0)
                costs += 30000;
            else
                if (faction.Reputation > 10)
                    awards += (faction.Reputation - 10) * 20000;
        }
        if (GameSession.Current.Money - a.Cost - costs + awards - (withoutFee ? 0 : Alpha.Player.RealPlayer.Fee) + (GlobalEvents
                                                                                                                        .Instance.War.IsActive ? GlobalEvents.Instance.War.Spendings : 0) < 0)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Returns true only when the money is already there, and the callback runs at once. With a
    /// null callback it returns false and does nothing else. Otherwise it returns false and shows
    /// the buy-money dialog, and the callback receives the outcome later.
    /// </summary>
    public static bool TryToPay(Answer answer, bool withoutFee, Action<TryToPayResult> callBack)
    {
        if (callBack == null) return false;
        if (IsEnoughMoney(answer, withoutFee))
        {
            callBack(TryToPayResult.Secceded);
            return true;
        }
        SceneController.Instance.DialogsPool.ShowDialog(Dialogs.BuyMoneyDialog(res =>
        {
            if (res.IsPositive)
            {
                // Touch stays off after a purchase; the callback's owner handles what follows, and
                // OpenPassionResult re-runs the money check.
                SceneController.Instance.TouchEnabled = false;
                callBack(TryToPayResult.InAppBought);
            }
            else
            {
                // The tutorial shows once. NotEnough is delivered only after its step finishes,
                // and the flag is cleared then.
                if (Alpha.Player.RealPlayer.YouCanEarnTutorial)
                {
                    TutorialControl.Instance.AddStep(LangLibrary.GetText("Tutorial.YouCanEarn"), LangLibrary.GetTutorial("dictator_tutorial_24"), () =>
                    {
                        Alpha.Player.RealPlayer.YouCanEarnTutorial = false;
                        callBack(TryToPayResult.NotEnough);
                    });
                }
                else
                {
                    callBack(TryToPayResult.NotEnough);
                }
            }
        }));
        return false;
    }

    /// <summary>
    /// Deducts the answer cost plus the fee, unless withoutFee is set. A negative total, such as an
    /// income answer, raises money and plays the increase sound. A total of zero plays no sound.
    /// </summary>
    public static void ApplyResources(Answer a, bool withoutFee = false)
    {
        GameSession.Current.NeedToTurnsUp = true;
        AchievementProgress.IncreaseBy("Monarch");
        AchievementProgress.IncreaseBy("Peace");

        int moneySpend = a.Cost + (withoutFee ? 0 : Alpha.Player.RealPlayer.Fee);
        GameSession.Current.Money -= moneySpend;
        if (moneySpend > 0)
        {
            SoundManager.Instance.PlaySfx("Audio/SFX/ui_money_decrease");
        }
        if (moneySpend < 0)
        {
            SoundManager.Instance.PlaySfx("Audio/SFX/ui_money_increase");
        }
    }

    /// <summary>
    /// pattern is indexed by faction position in Factions.Instance.All and must be at least that
    /// long. Jailed factions never change. With an active consul, zero and negative entries are
    /// skipped, so only gains apply.
    /// </summary>
    public static void ApplyReputationPattern(int[] pattern, bool isActiveConsul = false)
    {
        for (int idx = 0; idx < Factions.Instance.All.Length; idx++)
        {
            var faction = Factions.Instance.All[idx];
            if ((isActiveConsul && pattern[idx] <= 0) || faction.Jailed > 0)
                faction.Reputation += 0;
            else
                faction.Reputation += pattern[idx];
        }
    }

    /// <summary>
    /// Priority order: a cached question first, then a random event, then a disorder, and an
    /// audience only when none of these started. Disorders are updated before the checks, and music
    /// is refreshed on every path.
    /// </summary>
    public static void ChooseNextEvent()
    {
        if (Gameplay.Instance.QuestionCache.Count > 0)
        {
            Gameplay.Instance.LoadChachedQuestion();
        }
        else
        {
            Gameplay.Instance.UpdateDisorders();
            if (!Gameplay.Instance.CheckRandomEvents())
            {
                if (!Gameplay.Instance.CheckDisorders()) Gameplay.Instance.StartAudience();
            }
        }
        Gameplay.Instance.UpdateMusic();
    }

    /// <summary>
    /// The root control's close animation finishes before the result screen opens. Without a root
    /// control the result screen opens at once.
    /// </summary>
    public static void EndGame(bool manual = false)
    {
        Gameplay.Instance.HideGui();
        BackButtonHelper.Instance.Free(Gameplay.Instance);
        if (Gameplay.Instance.RootControl != null)
        {
            Gameplay.Instance.RootControl.Close(() => ShowResult(manual));
        }
        else
        {
            ShowResult(manual);
        }
    }

    private static void ShowResult(bool manual)
    {
        uxFlurry.Instance.EndTimedEvent("Gameplay_SessionPlayTime", "Reason", manual ? "Aborted" : "Completed");
        var resultObject = new GameObject("ResultControl");
        resultObject.transform.parent = Gameplay.Instance.transform;
        resultObject.AddComponent<ResultControl>().Load();
    }

    /// <summary>
    /// Passing a negative who picks one of five variants, 0 to 4. The faction id and the chosen
    /// variant are stored in the session state next to the dialog.
    /// </summary>
    public static void ShowPassionDialog(Faction faction, int who = -1)
    {
        if (who < 0) who = Random.Next(5);
        SceneController.Instance.DialogsPool.ShowDialog(Dialogs.PopularPassionDialog(faction, res =>
        {
            SoundManager.Instance.PlaySfx(res.IsPositive ? "Audio/SFX/crowd_cheer" : "Audio/SFX/event_protest", true);
            OpenPassionResult(faction, res.IsPositive);
        }, who));
        GameSession.Current.State = new GameState
        {
            Type = GameState.State.Passion,
            Values = new Dictionary<string, SerializableValue>()
        };
        GameSession.Current.State.Values.Add("Faction", faction.Id);
        GameSession.Current.State.Values.Add("Who", who);
    }

    public static void ShowWarDialog()
    {
        SceneController.Instance.DialogsPool.ShowDialog(Dialogs.StartWarDialog(res => Gameplay.Instance.StartWar()));
        GameSession.Current.State = new GameState
            {
                Type = GameState.State.War
            };
    }

    /// <summary>
    /// Passing null picks plague or cataclysm with equal odds. Event Parameter is set to 1 only for
    /// plague. Both dialogs share CataclysmHandler, and the chosen flag is saved in the session
    /// state.
    /// </summary>
    public static void ShowCataclysmDialog(bool? isPlague = null)
    {
        var event_ = GlobalEvents.Instance.Cataclysm;
        event_.IsActive = true;
        if (isPlague == null)
            isPlague = Random.NextDouble() > 0.5;
        if (isPlague.Value)
        {
            SceneController.Instance.DialogsPool.ShowDialog(Dialogs.PlagueDialog(CataclysmHandler));
            event_.Parameter = 1;
        }
        else
        {
            SceneController.Instance.DialogsPool.ShowDialog(Dialogs.CataclysmDialog(CataclysmHandler));
        }
        Gameplay.Instance.StartRain(isPlague.Value);
        GameSession.Current.State = new GameState
        {
            Type = GameState.State.Cataclysm,
            Values = new Dictionary<string, SerializableValue>()
        };
        GameSession.Current.State.Values.Add("IsPlague", isPlague);
    }

    /// <summary>
    /// Runs when either cataclysm dialog closes: advances the turn, destroys the oil derricks, and
    /// opens the cataclysm report in place of the gameplay GUI.
    /// </summary>
    private static void CataclysmHandler(DialogArgs res)
    {
        GameSession.Current.NeedToTurnsUp = true;
        Gameplay.Instance.TurnsUp();
        Gameplay.Instance.OilDerrick.DestroyDerricks();
        Gameplay.Instance.HideGui();
        var report = new GameObject("Report").AddComponent<ReportControl>();
        report.transform.parent = Gameplay.Instance.transform;
        report.LoadCataclysm();
    }

    /// <summary>
    /// Passion answers cost nothing but go through TryToPay, which still checks fee and faction
    /// costs. After an in-app purchase the method calls itself to check again. Still lacking money
    /// opens the revolution dialog.
    /// </summary>
    private static void OpenPassionResult(Faction faction, bool isPositive)
    {
        var answer = GetPassionAnswer(isPositive);
        TryToPay(answer, false, res =>
            {
                switch(res)
                {
                    case TryToPayResult.Secceded:
                        Gameplay.Instance.HideGui();
                        GameSession.Current.NeedToTurnsUp = true;
                        Gameplay.Instance.TurnsUp();
                        var report = new GameObject("Report").AddComponent<ReportControl>();
                        report.transform.parent = Gameplay.Instance.transform;
                        report.LoadPassion(faction, answer, isPositive);
                        break;
                    case TryToPayResult.InAppBought:
                        OpenPassionResult(faction, isPositive);
                        break;
                    case TryToPayResult.NotEnough:
                        SceneController.Instance.DialogsPool.ShowDialog(RevolutionDialog.Show(true, RevolutionReason.NotEnoughMoney));
                        break;
                }
            });
    }

    /// <summary>
    /// Starts a fresh session and player counters, with the fee back at 100000. The Factions and
    /// GlobalEvents instances are cleared, and session achievements are reset.
    /// </summary>
    public static void ResetGame()
    {
        GameSession.Current = new GameSession();
        Alpha.Player.RealPlayer.Fee = 100000;
        Alpha.Player.RealPlayer.MoneySpend = 0;
        Alpha.Player.RealPlayer.PlotsCount = 0;
        Alpha.Player.RealPlayer.RedFactionsCount = 0;
        Factions.Instance = null;
        GlobalEvents.Instance = null;
        AchievementProgress.ResetSessionAchievements();
    }

    /// <summary>
    /// Null or empty marks are ignored. The first three are stored. After that, each new mark has a
    /// 50% chance to replace one of the first three at random, so the count stays the same. The new
    /// mark is added before the removal so the log can still name the old one.
    /// </summary>
    public static void SaveMark(string mark)
    {
        if (mark == null || mark == string.Empty)
        {
            return;
        }
        if (GameSession.Current.Marks.Count < 3)
        {
            GameSession.Current.Marks.Add(mark);
            Debug.Log(string.Format("Saving new mark: \"{0}\" | Total: {1}", LangLibrary.GetText(mark),
                    GameSession.Current.Marks.Count));
        }
        else
        {
            if (Random.NextDouble() > 0.5)
            {
                var oldMark = Random.Next(3);
                GameSession.Current.Marks.Add(mark);
                Debug.Log(string.Format("Saving new mark \"{0}\" instead \"{1}\"", LangLibrary.GetText(mark), LangLibrary.GetText(GameSession.Current.Marks[oldMark])));
                GameSession.Current.Marks.RemoveAt(oldMark);
            }
            else
            {
                Debug.Log(string.Format("Skiping mark: {0}", LangLibrary.GetText(mark)));
            }
        }
    }

    public static void ResetTutorial()
    {
        var player = Alpha.Player.RealPlayer;
        player.IsMainTutorial = true;
        player.IsQuestionTutorial = true;
        player.IsReportTutorial = true;
        player.IsSecondAudienceTutorial = true;
        player.IsConsulTutorial = true;
        player.IsGoldCrossTutorial = true;
        player.IsWarningTutorial = true;
        player.IsPlotTutorial = true;
        player.IsJailTutorial = true;
        player.IsQuestTutorial = true;
        player.IsOverflowTutorial = true;
        player.YouCanEarnTutorial = true;
        player.AttemptTutorial = true;
        player.EndAttemptTutorial = true;
        player.BuySecurityTutorial = true;
        player.PassionTutorial = true;
        player.WarTutorial = true;
        player.OilTutorial = true;
        player.OilUpdateTutorial = true;
        player.CataclysmTutorial = true;
        player.IsApplicationRated = false;
    }

    private static Vector2? _crossSize;
    /// <summary>
    /// Measures the glyph size of "X" in the report font at size 40 once and caches it. A throwaway
    /// KText loads the font. Its characters are requested into the texture first, because
    /// GetCharacterInfo only reports glyphs that are already there. The object is then destroyed.
    /// </summary>
    public static Vector2 GetReportCrossSize()
    {
        if (_crossSize == null)
        {
            var x = new GameObject("X").AddComponent<KText>();
            x.FontPath = "Fonts/Rodchenko";
            x.FontSize = 40;
            x.Text = "X";
            x.Load();
            x.Label.Font.RequestCharactersInTexture("X", 40);
            CharacterInfo info;
            x.Label.Font.GetCharacterInfo('X', out info, 40);
            _crossSize = new Vector2(info.glyphWidth, info.glyphHeight);
            UnityEngine.Object.Destroy(x.gameObject);
        }
        return _crossSize.Value;
    }

    /// <summary>
    /// Builds a fog mesh over the native screen area at z -9, drawn with sorting order 3. It then
    /// animates toward a size smaller by (100, 250) over 1.5 seconds and calls callBack, if given,
    /// when that finishes. The caller keeps the returned mesh to pass to DispelMist.
    /// </summary>
    public static ShurikenMesh GenerateMist(Color color, Action callBack)
    {
        var fogBG = new GameObject("Fog").AddComponent<ShurikenMesh>();
        fogBG.ScreenWidth = TargetScreenSize.x;
        fogBG.ScreenHeight = TargetScreenSize.y;
        fogBG.Build(new Vector3(ScreenCenter.x, ScreenCenter.y, -9), ScreenSize, color, 100);
        fogBG.GetComponent<MeshRenderer>().sortingOrder = 3;
        fogBG.RunAction(new ActionSequence(
            new ActionFiniteTime[]
            {
                new ShurikenMesh.ActionMoveTo(new Vector3(ScreenCenter.x, ScreenCenter.y, -9), ScreenSize - new Vector3(100,
                        250), 1.5f, 250, 0.5f),
                new ActionCallFunc(arg =>
                {
                    if (callBack != null) callBack();
                })
            }));
        return fogBG;
    }

    /// <summary>
    /// Expands the fog by 200 on each axis over 1.5 seconds, then destroys its GameObject. fog must
    /// not be used after this.
    /// </summary>
    public static void DispelMist(ShurikenMesh fog)
    {
        fog.RunAction(new ActionSequence(new ActionFiniteTime[]
        {
            new ShurikenMesh.ActionMoveTo(new Vector3(ScreenCenter.x, ScreenCenter.y, -9),
                                          ScreenSize + new Vector3(200, 200), 1.5f, -1, 0),
            new ActionCallFunc(arg =>
                               {
                                   UnityEngine.Object.Destroy(fog.gameObject);
                               })
        }));
    }

    /// <summary>
    /// Money changes only when the fly-away animation calls its first callback, not on creation.
    /// Positive values get a "+" prefix and gold colour, and also count toward TotalMoneyIncome.
    /// Zero and negative values are red with no prefix. The label scales up from zero over 0.3
    /// seconds and is destroyed after flying away.
    /// </summary>
    public static KText ApplyMoneyBonus(int value, Transform parent, Vector3 position, TextLabel.VerticalAlignment vert = TextLabel.VerticalAlignment.Top, TextLabel.HorizontalAlignment hor = TextLabel.HorizontalAlignment.Left)
    {
        var bonus = new GameObject("Bonus").AddComponent<KText>();
        bonus.VerticalAlignment = vert;
        bonus.HorizontalAlignment = hor;
        bonus.FontPath = "Fonts/Rodchenko";
        bonus.FontSize = 58;
        bonus.Text = FormatMoney(value);
        bonus.transform.parent = parent;
        bonus.transform.position = position;
        if(value > 0)
        {
            bonus.Text = '+' + bonus.Text;
            bonus.Color = Palette.GoldBright;
        }
        else
        {
            bonus.Color = Palette.Red;
        }
        bonus.transform.localScale = new Vector3(0, 0, 0);
        bonus.RunAction(new ActionEaseExponentialIn(new ActionScaleTo(1, 0.3f)));

        Animations.FlyAway(bonus, 1, () => 
        {
            GameSession.Current.Money += value;
            SoundManager.Instance.PlaySfx("Audio/SFX/ui_digit_bonus");
            if(value > 0)
            {
                Alpha.Player.RealPlayer.TotalMoneyIncome += value;
            }
        }, () => UnityEngine.Object.Destroy(bonus.gameObject));
        return bonus;
    }

    /// <summary>
    /// Only Reputation is set, with the same +1 or -1 in each of six entries, so the remaining
    /// Answer fields keep their defaults.
    /// </summary>
    public static Answer GetPassionAnswer(bool isPositive)
    {
        return isPositive ?
            new Answer
            {
                Reputation = new[] { 1, 1, 1, 1, 1, 1 }
            } :
            new Answer
            {
                Reputation = new[] { -1, -1, -1, -1, -1, -1 }
            };
    }

    /// <summary>
    /// Logs the given analytics event, then opens the paid app's store URL.
    /// </summary>
    public static void GetFullVersion(string flurryEvent = null)
    {
        var url = uxAssembly.Instance.GetApplicationHttpUrl(uxAssembly.Instance.PaidAppID);
        uxFlurry.Instance.LogEvent(flurryEvent);
        Debug.Log(string.Format("Request from url: {0}", url));
        Application.OpenURL(url);
    }
}
/// <summary>
/// Shared UI colours as 0 to 1 floats, some written as byte values over 255. The two fog colours
/// carry alpha below one.
/// </summary>
public static class Palette
{
    public static Color Red = new Color(0.957f, 0.184f, 0.106f);
    public static Color DarkRed = new Color(0.722f, 0.067f, 0f);
    public static Color MainMenuRed = new Color(0.784f, 0.086f, 0f);
    public static Color HighlightRed = new Color(0.796f, 0.075f, 0f);
    public static Color Teal = new Color(0.18f, 0.812f, 0.851f);
    public static Color LightTeal = new Color(0.141f, 0.902f, 0.953f);
    public static Color Gold = new Color(0.984f, 0.816f, 0.259f);
    public static Color Gray = new Color(0.459f, 0.459f, 0.459f);
    public static Color LightGray = new Color(0.953f, 0.953f, 0.953f);
    public static Color MiddleGray = new Color(0.85f, 0.85f, 0.85f);
    public static Color AchievementGray = new Color(0.671f, 0.671f, 0.671f);
    public static Color DarkGray = new Color(0.349f, 0.349f, 0.349f);
    public static Color ConsulBlue = new Color(0, 0.631f, 0.788f);
    public static Color GoldBright = new Color(1f, 0.706f, 0f);
    public static Color Darkness = new Color(0.173f, 0.173f, 0.173f);
    public static Color Facebook = new Color(0f, 0.282f, 0.6f);
    public static Color Twitter = new Color(0f, 0.725f, 0.929f);
    public static Color VK = new Color(84f / 255f, 118f / 255f, 156 / 255f);
    public static Color FreeYellow = new Color(1f, 222f / 255f, 0);
    public static Color Jail = new Color(0, 100f / 255f, 107f / 255f);
    public static Color Orange = new Color(1f, 0.641f, 0);
    public static Color Love = new Color(1f, 0f, 42f / 255f);
    public static Color SecurityYellow = new Color(1f, 231f / 255f, 66f / 255f);
    public static Color Millitary = new Color(167f / 255f, 179f / 255f, 62f / 255f);
    public static Color Oil = new Color(175f / 255f, 70f / 255f, 99f / 255f);
    public static Color LightOil = new Color(229f / 255f, 134f / 255f, 160f / 255f);
    public static Color DarkOil = new Color(117f / 255f, 24f / 255f, 50f / 255f);
    public static Color PlagueGreen = new Color(169/255f, 189/255f, 0);

    public static Color Fog = new Color(145/255f, 172/255f, 193/255f, 0.65f);
    public static Color PlagueFog = new Color(169 / 255f, 189 / 255f, 0, 153/255f);
}
