/*
 * Builds the result screen's menu, retry and share buttons and places them in two rows, with share
 * on top and menu and retry side by side below. Menu, retry and the platform Back button all leave
 * through OnClose. OnClose unregisters the back catcher and raises OnResultClose. It then shows
 * the rate dialog (when the app is not yet rated), then the full-version dialog and a skippable
 * video (in free builds only), and finally runs the chosen action. Load must run before Size or
 * AnimateIn, since both read the buttons it creates. AnimateIn registers the back catcher that
 * OnClose later frees.
 */
using UnityEngine;
using System;

public class ResultButtons : KGUI, IBackCatcher
{
    /// <summary>
    /// Gap between the menu and retry buttons; it is also counted in Size's width.
    /// </summary>
    private const float X_SOCIAL_MARGIN = 12;
    /// <summary>
    /// Gap between the share row and the lower row; it is also counted in Size's height.
    /// </summary>
    private const float Y_SOCIAL_MARGIN = 20;

    /// <summary>
    /// Shared size of the menu and retry buttons; the share button gets its own size after its
    /// Load.
    /// </summary>
    private static readonly Vector3 BUTTONS_SIZE = new Vector3(280, 114, 0);
    private SocialButton _shareButton;
    private KSimpleButton _menuButton;
    private KSimpleButton _againButton;
    /// <summary>
    /// Filled in by the owning control after layout; the share handler captures this area of the
    /// world view.
    /// </summary>
    public Rect ScreenshotRect;

    /// <summary>
    /// Invoked at the start of every close, before any dialog appears.
    /// </summary>
    public Action OnResultClose;

    public override void Load()
    {
        _menuButton = new GameObject("MenuButton").AddComponent<KSimpleButton>();
        _menuButton.transform.parent = transform;
        _menuButton.NormalColor = Color.black;
        _menuButton.TextColor = Color.white;
        _menuButton.Text = LangLibrary.GetText("Result.Menu");
        _menuButton.FontPath = "Fonts/Rodchenko";
        _menuButton.FontSize = 40;
        _menuButton.Size = BUTTONS_SIZE;
        _menuButton.Load();
        // Exit path: logs the decision and then goes through the common close sequence to the main
        // menu.
        _menuButton.OnPressed += delegate(object sender, EventArgs e) 
        {
            uxLib.Analytics.uxFlurry.Instance.LogEvent("GameResult_Close", new[] {"Decision", "Exit"});
            OnClose(() => GoToMainMenu());
        };

        _againButton = new GameObject("AgainButton").AddComponent<KSimpleButton>();
        _againButton.transform.parent = transform;
        _againButton.transform.Translate(BUTTONS_SIZE.x * 0.5f + 2, 0, 0);
        _againButton.NormalColor = Palette.Red;
        _againButton.TextColor = Color.white;
        _againButton.Text = LangLibrary.GetText("Result.Again");
        _againButton.FontPath = "Fonts/Rodchenko";
        _againButton.FontSize = 40;
        _againButton.Size = BUTTONS_SIZE;
        _againButton.Load();
        // Retry path: the scene switch and game reset are deferred until the close dialogs have
        // finished.
        _againButton.OnPressed += delegate(object sender, EventArgs e) 
        {
            uxLib.Analytics.uxFlurry.Instance.LogEvent("GameResult_Close", new[] {"Decision", "Retry"});
            OnClose(delegate() 
            {
                SoundManager.Instance.PlaySfx("Audio/SFX/ui_click_play");
                QuestControl.Instance.FadeInButton();
                Help.ResetGame();
                SceneTranslatorManager.Instance.SwitchScene("Gameplay", new LinearSceneTranslator(LinearSceneTranslator.Type.Left));
            });
        };

        _shareButton = new GameObject("Facebook").AddComponent<SocialButton>();
        _shareButton.transform.parent = transform;
        _shareButton.OnPressed += delegate(object sender, EventArgs args) 
        {
            // Waiting disables the button and shows a spinner until the screenshot callback clears
            // it, so the share button cannot be triggered again meanwhile.
            _shareButton.Waiting = true;
            Alpha.SceneController.Instance.TakeScreenshot(Alpha.ViewType.World, ScreenshotRect, delegate(Texture2D tex) 
            {
                // GetNumeral picks a text key matching the turn count's plural form, and
                // string.Format then inserts the count into it.
                string message = string.Format(LangLibrary.GetNumeral(GameSession.Current.Turns, "Share.ResultOne", "Share.ResultFew", "Share.ResultMany"), GameSession.Current.Turns);

                message += '\n' + uxAssembly.Instance.GetApplicationHttpUrl();

                uxLib.Social.ShareUtil.Instance.Share(message, tex);
                _shareButton.Waiting = false;
            });
        };
        _shareButton.FontPath = "Fonts/Rodchenko";
        _shareButton.FontSize = 40;
        // Only the text up to the first space is used as the button label.
        _shareButton.Text = LangLibrary.GetText("Result.Share").Split(new[] {' '})[0];
        _shareButton.Load();
        // Set after Load, so it replaces the 114x114 square that SocialButton.Load assigns.
        _shareButton.Size = new Vector3(350, 114);

        // Move buttons
        _menuButton.transform.localPosition = new Vector3((_againButton.Size.x + X_SOCIAL_MARGIN) * -0.5f, (_shareButton.Size.y + Y_SOCIAL_MARGIN) * -0.5f, 0);
        // With 280x114 buttons and margins of 12 and 20, menu sits at (-146, -67), retry at (146,
        // -67) and share at (0, 67); the centres are 292 apart, leaving a 12-unit gap.
        _againButton.transform.localPosition = new Vector3((_menuButton.Size.x + X_SOCIAL_MARGIN) * 0.5f, (_shareButton.Size.y + Y_SOCIAL_MARGIN) * -0.5f, 0);
        _shareButton.transform.localPosition = new Vector3(0, (_menuButton.Size.y + Y_SOCIAL_MARGIN) * 0.5f);

        // Runs after every child exists, so the base load sees the complete button set.
        base.Load();
    }

    /// <summary>
    /// Shared by the menu button and the Back button.
    /// </summary>
    private void GoToMainMenu()
    {
        SoundManager.Instance.PlayMusic("Audio/BGM/Dictator_menu_theme_loud");
        SceneTranslatorManager.Instance.SwitchScene("MainMenu", new LinearSceneTranslator(LinearSceneTranslator.Type.Right));
    }

    // IBackCatcher implementation /////////////////////////////////////////////////////////////////////////
    public Action OnBackButtonPressed
    {
        get
        {
            // A new delegate is created on each get; Back closes like the menu button but logs no
            // analytics event.
            return delegate 
            {
                OnClose(delegate { GoToMainMenu(); });
            };
        }
    }

    // Navigation ////////////////////////////////////////////////////////////////////////////////
    private void OnClose(Action closeAction)
    {
        // Undoes the Add in AnimateIn, so Back stops reaching this control once a close has begun.
        BackButtonHelper.Instance.Free(this);

        if (OnResultClose != null)
        {
            OnResultClose();
        }

        // Rated players skip the rate dialog; otherwise the full-version step runs from the rate
        // dialog's callback.
        if (Alpha.Player.RealPlayer.IsApplicationRated)
        {
            ShowFullVersionDialog(closeAction);
        }
        else
        {
            Alpha.SceneController.Instance.DialogsPool.ShowDialog(RateItDialog.Show(delegate 
            {
                ShowFullVersionDialog(closeAction);
            }));
        }
    }

    private void ShowFullVersionDialog(Action closeAction)
    {
        // All three buttons are left disabled for the rest of the close, so no second exit can
        // start while dialogs or the scene switch run.
        _menuButton.State = KButton.KButtonState.Disabled;
        _againButton.State = KButton.KButtonState.Disabled;
        _shareButton.State = KButton.KButtonState.Disabled;

        if (uxAssembly.Instance.IsFree)
        {
            Alpha.SceneController.Instance.DialogsPool.ShowDialog(FullVersionDialog.Show(delegate
            {
                // closeAction runs whatever result the video callback reports.
                AdHelper.ShowSkippableVideo(delegate(bool res)
                {
                    closeAction();
                });
            }));
        }
        else
        {
            closeAction();
        }
    }

    public override Vector3 Size
    {
        get
        {
            // For example, two 280-wide buttons plus 12 give a width of 572; heights of 114, 114
            // and 20 give 248.
            return new Vector3(_menuButton.Size.x + _againButton.Size.x + X_SOCIAL_MARGIN, _menuButton.Size.y + _shareButton.Size.y + Y_SOCIAL_MARGIN, 0);
        }
    }

    public void AnimateIn(float timeStep, int t)
    {
        // Registers for Back only once the screen is shown; OnClose removes it.
        BackButtonHelper.Instance.Add(this);

        // Each button's delay is random between timeStep·t and timeStep·t + 0.3, and t then
        // increases. With timeStep 0.1 and t 7, the ranges are 0.7–1.0, 0.8–1.1 and 0.9–1.2.
        // Because t is passed by value, the caller's counter does not change.
        Animations.HorizontalFlipIn(_shareButton, UnityEngine.Random.Range(timeStep * t, timeStep * t++ + 0.3f), null, 1);
        Animations.HorizontalFlipIn(_menuButton, UnityEngine.Random.Range(timeStep * t, timeStep * t++ + 0.3f), null, 1);
        Animations.HorizontalFlipIn(_againButton, UnityEngine.Random.Range(timeStep * t, timeStep * t++ + 0.3f), delegate 
        {
            // Touch is enabled in the retry button's animation callback, the last of the three
            // started.
            Alpha.SceneController.Instance.TouchEnabled = true; 
        }, 1);
    }
}
