/*
 * Builds the main menu when Start runs and keeps two things moving each frame. Start creates the
 * coloured background, the logo with its name, spinning rays and the buttons, then places the
 * buttons and starts their staggered entrance in AnimateIn. The achievements button exists only
 * when the build is not free, so AnimateIn and OnDestroy check it for null. Update polls the
 * Facebook login state to add or remove a connected mark and turns the rays. The menu registers
 * itself for the back button, where back quits the application, and unregisters in OnDestroy.
 */
using System;
using Action = System.Action;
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

public class MainMenu : UnityObject, IBackCatcher
{
    private RectMesh _back;

    private KSprite _logo;
    private KSprite _name;

    private KSpriteButton _playButton;
    private KSpriteButton _infoButton;
    private KSpriteButton _statsButton;
    private KSpriteButton _achievementsButton;
    private KSpriteButton _settingsButton;
    private KSpriteButton _fbButton;

    private GameObject _backRays;
	
    /// <summary>
    /// Last login state seen by Update. It starts false, so a player who is already logged in gets
    /// the connected mark on the first frame.
    /// </summary>
    private bool _fbIsLoggedIn;
	
	void Start ()
	{
	    gameObject.transform.position = Help.ScreenCenter;

        _back = gameObject.AddComponent<RectMesh>();
	    _back.SortingOrder = -1;
	    // The background fills the target screen size and uses a different colour for the free
	    // build.
	    _back.Build(Help.TargetScreenSize, uxAssembly.Instance.IsFree ? Palette.FreeYellow : Palette.MainMenuRed);
        
        _logo = new GameObject("Logo").AddComponent<KSprite>();
	    _logo.transform.parent = transform;
        _logo.SortingOrder = -1;
        _logo.CollectionPath = "Atlases/MainMenu/MainMenu";
        _logo.SpritePath = "Logo";
        _logo.NativePosition(0.5f, 0.62f, -1f);
	    _logo.Load();
        _logo.gameObject.AddComponent<tk2dSpriteAttachPoint>();

        // The name, rays, play and Facebook objects are looked up as named children of the logo,
        // so the logo's attach point must hold children called Name, Rays, Buttons and Facebook.
        _name = _logo.transform.FindChild("Name").gameObject.AddComponent<KSprite>();
	    _name.SortingOrder = -1;
        _name.CollectionPath = "Atlases/MainMenu/MainMenu";
        _name.SpritePath = "Name";
        _name.Load();

        _backRays = _logo.transform.FindChild("Rays").gameObject;
	    _backRays.transform.Translate(0, 0, 0.1f);
        // Eight ray sprites rotated by 45 * i (0, 45, … 315 degrees) make one full circle around
        // the logo centre.
        for (int i = 0; i < 8; i++)
	    {
	        KSprite ray = new GameObject(i.ToString()).AddComponent<KSprite>();
	        ray.transform.parent = _backRays.transform;
            ray.SortingOrder = -1;
            ray.transform.localPosition = new Vector3(0f, 0f, 0f);
            ray.transform.Rotate(0f, 0f, 45*i);
            ray.CollectionPath = "Atlases/MainMenu/MainMenu";
            ray.SpritePath = "Ray";
            ray.Load();
	    }

        _playButton = _logo.transform.FindChild("Buttons").gameObject.AddComponent<KSpriteButton>();
        // The play button is found under the logo and then reparented to the menu root.
        _playButton.transform.parent = transform;
        _playButton.SortingOrder = -1;
        _playButton.CollectionPath = "Atlases/MainMenu/MainMenu";
        _playButton.NormalSpritePath = "PlayButton";
        _playButton.IsPressBounce = false;
        _playButton.NormalColor = Color.white;
        _playButton.PressedColor = uxAssembly.Instance.IsFree ? Palette.Teal : Palette.Red;
        _playButton.Load();
	    _playButton.transform.Translate(0, 0, -2);
        _playButton.OnPressed += (sender, e) =>
            {
                // The button is disabled before the switch to Gameplay so it cannot be pressed
                // again while the switch runs.
                _playButton.State = KSpriteButton.KButtonState.Disabled;
                SoundManager.Instance.StopMusic();
                SoundManager.Instance.PlaySfx("Audio/SFX/ui_click_play");
                Help.ResetGame();
                SceneTranslatorManager.Instance.SwitchScene("Gameplay", new LinearSceneTranslator(LinearSceneTranslator.Type.Left));
            };
        _playButton.GetComponent<BoxCollider2D>().enabled = false;

        _fbButton = _logo.transform.FindChild("Facebook").gameObject.AddComponent<KSpriteButton>();
	    _fbButton.SortingOrder = -1;
        _fbButton.transform.Translate(0f, 0f, -0.3f);
        _fbButton.CollectionPath = "Atlases/MainMenu/MainMenu";
        _fbButton.NormalSpritePath = "Facebook";
        _fbButton.IsPressBounce = false;
        _fbButton.NormalColor = Color.white;
        _fbButton.PressedColor = Palette.Teal;
        _fbButton.OnPressed += (sender, args) =>
            {
                if (FB.IsLoggedIn)
                {
                    SceneController.Instance.DialogsPool.ShowDialog(Dialogs.LogoutDialog("Facebook", delegate(DialogArgs e)
                    {
                        if (!e.IsPositive)
                        {
                            FacebookHelper.Logout();
                        }
                    }));
                }
                else
                {
                    FacebookHelper.Login(delegate
                        {
                            // The analytics event is sent only on the player's first successful
                            // login, because the flag is cleared right after it is logged.
                            if (FB.IsLoggedIn && RealPlayer.FBFirstLogin)
                            {
                                RealPlayer.FBFirstLogin = false;
                                uxFlurry.Instance.LogEvent("FB_Login");
                            }
                        });
                }
            };
        _fbButton.Load();
	    // The Facebook button is hidden entirely when Facebook is turned off for this build, but
	    // it is still built and animated.
	    _fbButton.gameObject.SetActive(uxAssembly.Instance.Facebook.Enabled);

        _infoButton = new GameObject("infoButton").AddComponent<KSpriteButton>();
        _infoButton.transform.parent = transform;
        _infoButton.SortingOrder = -1;
        _infoButton.CollectionPath = "Atlases/MainMenu/MainMenu";
        _infoButton.NormalSpritePath = "InfoButton";
        _infoButton.NormalColor = Color.white;
        _infoButton.PressedColor = Palette.GoldBright;
        _infoButton.OnPressed += (sender, e) =>
            {
                SceneController.Instance.DialogsPool.ShowDialog(SpriteMessage.Show(MessageMode.OkMessage, Palette.DarkGray, null, LangLibrary.GetText("Game.Info1"), LangLibrary.GetText("Game.Info2"), LangLibrary.GetText("Game.Info3"), LangLibrary.GetText("Game.Info4")).SetLeftSideFormatting(LangLibrary.GetText("Game.Brifing")));
                uxFlurry.Instance.LogEvent("MainMenu_OpenInfo");
            };
        _infoButton.Load();

        _statsButton = new GameObject("statsButton").AddComponent<KSpriteButton>();
        _statsButton.transform.parent = transform;
        _statsButton.SortingOrder = -1;
        _statsButton.CollectionPath = "Atlases/MainMenu/MainMenu";
        _statsButton.NormalSpritePath = "Stats";
        _statsButton.NormalColor = Color.white;
        _statsButton.PressedColor = Palette.Gold;
        _statsButton.OnPressed += (sender, e) =>
        {
            uxFlurry.Instance.LogEvent("MainMenu_OpenStatistic");

            QuestControl.Instance.HideButton();

            SceneTranslatorManager.Instance.SwitchScene("Statistic", new LinearSceneTranslator(LinearSceneTranslator.Type.Left));
        };
        _statsButton.Load();

        _settingsButton= new GameObject("settingsButton").AddComponent<KSpriteButton>();
        _settingsButton.transform.parent = transform;
        _settingsButton.SortingOrder = -1;
        _settingsButton.CollectionPath = "Atlases/MainMenu/MainMenu";
        _settingsButton.NormalSpritePath = "Settings";
        _settingsButton.NormalColor = Color.white;
        _settingsButton.PressedColor = Palette.Gold;
        // After the settings dialog closes, the quest control reloads its texts, for example after
        // a language change.
        _settingsButton.OnPressed += (sender, e) => SceneController.Instance.DialogsPool.ShowDialog(SettingsDialog.Show(delegate { QuestControl.Instance.UpdateLocalization(); }));
        _settingsButton.Load();

	    if (!SoundManager.Instance.IsMusicPlaying)
	    {
	        SoundManager.Instance.PlayMusic("Audio/BGM/Dictator_menu_theme_loud");
	    }

	    // Buttons stack down a left-hand column from (100, TargetScreenMax.y - 100), and each
	    // button sits its own height plus 20 below the one above. For example, if
	    // TargetScreenMax.y is 768 and each button is 80 high, achievements is at y 668, stats at
	    // 568 and settings at 468. The info button mirrors the top row on the right.
	    if (!uxAssembly.Instance.IsFree)
	    {
	        _achievementsButton = new GameObject("AchievementsButton").AddComponent<KSpriteButton>();
	        _achievementsButton.transform.parent = transform;
	        _achievementsButton.SortingOrder = -1;
	        _achievementsButton.transform.position = new Vector3(100, Help.TargetScreenMax.y - 100, -2);
	        _achievementsButton.CollectionPath = "Atlases/MainMenu/MainMenu";
	        _achievementsButton.NormalSpritePath = "Achievements";
	        _achievementsButton.NormalColor = Color.white;
	        _achievementsButton.PressedColor = Palette.Gold;
	        _achievementsButton.OnPressed += (sender, e) =>
	            {
	                uxFlurry.Instance.LogEvent("MainMenu_OpenAchievements");

	                QuestControl.Instance.HideButton();

	                SceneTranslatorManager.Instance.SwitchScene("Achievements",
	                                                            new LinearSceneTranslator(LinearSceneTranslator.Type.Left));
	            };
	        _achievementsButton.Load();

	        _statsButton.transform.position = new Vector3(_achievementsButton.transform.position.x,
	                                                      _achievementsButton.transform.position.y - _achievementsButton.Size.y - 20, -2);
	        _infoButton.transform.position = new Vector3(Help.ScreenSize.x - 100, _achievementsButton.transform.position.y, -2);
	    }
	    else
	    {
	        _statsButton.transform.position = new Vector3(100, Help.TargetScreenMax.y - 100, -2);
	        _infoButton.transform.position = new Vector3(Help.ScreenSize.x - 100, _statsButton.transform.position.y, -2);
	    }

	    _settingsButton.transform.position = new Vector3(_statsButton.transform.position.x,
	                                                     _statsButton.transform.position.y - _statsButton.Size.y - 20, -2);

        // During the consul tutorial the quest control is deactivated completely, which also makes
        // AnimateIn skip showing its button.
        if (Alpha.Player.RealPlayer.IsConsulTutorial)
        {
            QuestControl.Instance.gameObject.SetActive(false);
        }
        else
        {
            QuestControl.Instance.HideButtonImmediately();
        }

        // Cheat builds get an extra text button in the lower left that resets the tutorial.
        if (uxAssembly.Instance.CheatMode)
        {
            KSimpleButton button = new GameObject("ResetButton").AddComponent<KSimpleButton>();
            button.transform.parent = transform;
            button.SortingOrder = -1;
            button.transform.position = new Vector3(Help.TargetScreenZero.x + 80, Help.TargetScreenZero.y + 50, -1f);
            button.Text = "Reset tutorial";
            button.FontPath = "Fonts/Rodchenko";
            button.FontSize = 22;
            button.Size = new Vector3(110, 50, 0);
            button.NormalColor = Palette.Darkness;
            button.TextColor = Palette.Gold;
            button.Load();
            button.OnPressed += delegate { Help.ResetTutorial(); };
        }

        BackButtonHelper.Instance.Add(this);

	    AnimateIn();
	    // Clearing the session state makes a later GameSession.Save delete the stored session file
	    // instead of writing it.
	    GameSession.Current.State = null;
	}

	/// <summary>
	/// Starts each entrance 0.2 s after the previous one, adding 0.2 before each call. In a free
	/// build outside the tutorial the delays are play 0.2, quest 0.4, Facebook 0.6, stats 0.8,
	/// settings 1.0 and info 1.2.
	/// </summary>
	private void AnimateIn()
	{
	    float time = 0;
        Animations.MMFlyIn(_playButton, _playButton.Size.x,  time += 0.2f);
	    if (QuestControl.Instance.gameObject.activeInHierarchy)
	    {
            QuestControl.Instance.ShowButton(time += 0.2f);
	    }
        Animations.MMFlyIn(_fbButton, _fbButton.Size.x, time += 0.2f);
	    if (_achievementsButton != null)
	    {
            Animations.MMBubble(_achievementsButton, time += 0.2f);
	    }
	    Animations.MMBubble(_statsButton, time += 0.2f);
	    Animations.MMBubble(_settingsButton, time += 0.2f);
	    Animations.MMBubble(_infoButton, time += 0.2f);
	}

    /// <summary>
    /// Stops any running entrance actions on the buttons and removes the menu from the back button
    /// handler, which Start added.
    /// </summary>
    public void OnDestroy()
    {
        _playButton.StopAllActions();
        _fbButton.StopAllActions();
        if (_achievementsButton != null)
        {
            _achievementsButton.StopAllActions();
        }
        _statsButton.StopAllActions();
        _settingsButton.StopAllActions();
        _infoButton.StopAllActions();

        BackButtonHelper.Instance.Free(this);
    }
	
	private void Update ()
	{
	    // Because the stored flag differs from the live one, negating it gives the new state. The
	    // mark is added or removed only on a change, not every frame.
	    if (FB.IsLoggedIn != _fbIsLoggedIn)
	    {
	        _fbIsLoggedIn = !_fbIsLoggedIn;
	        if (_fbIsLoggedIn)
	        {
	            FacebookHelper.RequestUserData();
	        }
	        if (_fbIsLoggedIn)
	        {
                LoggedIn(_fbButton.transform);
	        }
	        else
	        {
                LoggedOut(_fbButton.transform);
	        }
	    }

	    // The rays turn one degree per frame, so their speed follows the frame rate.
	    _backRays.transform.Rotate(0f, 0f, -1f);
	}

    #region IBackCatcher
    /// <summary>
    /// Pressing back on the main menu quits the application.
    /// </summary>
    public Action OnBackButtonPressed
    {
        get
        {
            return () => Application.Quit();
        }
    }
    #endregion

    /// <summary>
    /// Adds a child named "V" under the Facebook button, just below it, and drops it into view.
    /// LoggedOut finds the mark by this name.
    /// </summary>
    private void LoggedIn(Transform target)
    {
        KSprite connected = new GameObject("V").AddComponent<KSprite>();
        connected.transform.parent = target;
        connected.transform.localPosition = new Vector3(0, -45, -1);
        connected.CollectionPath = "Atlases/MainMenu/MainMenu";
        connected.SpritePath = "Connected";
        connected.Load();
        Animations.DropDown(connected, 0);
    }

    private void LoggedOut(Transform target)
    {
        
        // Returns without doing anything when no mark exists, for example if the logout happens
        // before a mark was ever added.
        target = target.FindChild("V");

        if (target == null)
        {
            return;
        }
        
        KSprite verified = target.GetComponent<KSprite>();

        // The mark's GameObject is destroyed only after the fade-out finishes.
        Animations.FadeOut(verified, 0, 2, (() => Destroy(verified.gameObject)));
    }
}
