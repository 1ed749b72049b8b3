using System;
using Action = System.Action;
using System.Collections;
using System.Collections.Generic;
using Alpha;
using UnityEngine;
using uxLib;
using uxLib.Analytics;

#pragma warning disable 0108

public class Gameplay : UnityObject, IBackCatcher {
	public KGUI RootControl;
	public QuestControl QuestControl;
	public KSprite QuestButtonStar;
	public ConsulButton Consul;
	public OilButton OilDerrick;

	private KSprite _back;
	private MoneyCounter _money;
	private TurnsCounter _turns;
	private KSpriteButton _menuButton;
	private KSpriteButton _optionalButton;

	private ParticleSystem _bombShadows;
	private Rain _rain;
	private ShurikenMesh _fog;

	public QuestionsCache QuestionCache = new QuestionsCache();
	private int _lastVungleTurn = -2;

	public BGM Bgm;
    public static Gameplay Instance;
    private static DialogHandler sc;

    public void Awake() {
	    Instance = this;
    }

	public void Start() {
	    transform.position = Help.ScreenCenter;
	    _back = new GameObject("Back").AddComponent<KSprite>();
		_back.transform.parent = transform;
		_back.transform.position = Help.ScreenCenter;
		_back.transform.localScale = new Vector3(Help.TargetScreenScale.x, 1f, 1f);
		_back.CollectionPath = "Atlases/Gameplay/Gameplay";
		_back.SpritePath = "Background";
		_back.Load();

		_money = new GameObject("Money").AddComponent<MoneyCounter>();
		_money.transform.parent = transform;
		_money.transform.position = new Vector3(85f, Help.TargetScreenMax.y - 62f, -1f);
		_money.Load();

		_turns = new GameObject("Turns").AddComponent<TurnsCounter>();
		_turns.transform.parent = transform;
		_turns.transform.position = new Vector3(Help.ScreenSize.x - 134f, Help.TargetScreenMax.y - 62f, -1f);
		_turns.Load();

		_menuButton = new GameObject("MenuButton").AddComponent<KSpriteButton>();
		_menuButton.transform.parent = transform;
		_menuButton.CollectionPath = "Atlases/Gameplay/Gameplay";
		_menuButton.NormalSpritePath = "QuestButton";
		_menuButton.NormalColor = Palette.MiddleGray;
		_menuButton.IsPressBounce = false;
		_menuButton.FontPath = "Fonts/Rodchenko";
		_menuButton.FontSize = 80;
		_menuButton.Text = "...";
		_menuButton.Load();
		_menuButton.Label.transform.Translate(-13f, 0f, 0f);
		_menuButton.Label.transform.Rotate(0f, 0f, 90f);
		_menuButton.transform.position = new Vector3(Help.TargetScreenZero.x + _menuButton.Size.x * 0.5f, 138f, -1f);
		_menuButton.transform.Rotate(0f, 0f, 180f);
		_menuButton.OnPressed += (sender, e) => GoBack();

		Consul = new GameObject("Consul").AddComponent<ConsulButton>();
		Consul.transform.parent = transform;
		Consul.NativePosition(0.65f, 138f, -1f);
		Consul.Load();
		Consul.transform.localScale = new Vector3(0f, 1f, 1f);
	    if (!Player.RealPlayer.IsQuestionTutorial) {
	        Consul.Show();
	    }
	    Consul.State = KButton.KButtonState.Disabled;

		OilDerrick = new GameObject("OilDerrick").AddComponent<OilButton>();
		OilDerrick.transform.parent = transform;
		OilDerrick.NativePosition(0.35f, 138f, -1f);
		OilDerrick.Load();
		OilDerrick.transform.localScale = new Vector3(0f, 1f, 1f);
	    if (!Player.RealPlayer.IsMainTutorial && !Player.RealPlayer.IsConsulTutorial) {
	        OilDerrick.Show();
	    }

	    if (GameSession.Current.SecurityBought) {
	        _turns.LoadSecurity();
	    }

	    QuestManager.Instance.RefreshQuest();
		uxFlurry.Instance.BeginTimedEvent("Gameplay_SessionPlayTime", "Reason", "Interrupted");
		FacebookHelper.RequestScores();
		SoundManager.Instance.PlayMusic("Audio/BGM/ambient_music");

        BackButtonHelper.Instance.Add(this);

	    if (GameSession.Current.State == null) {
	        StartAudience();
	    } else {
	        try {
                LoadSave();
	        } catch (Exception ex) {
#if UNITY_EDITOR
	            Debug.Log(ex.Message);
#endif
                StartAudience();
            }
	    }
	}

	private void LoadSave() {
	    GameState state = GameSession.Current.State;

	    switch (state.Type) {
	        case GameState.State.Audience:
	            if ((bool) state.Values["LoadSecurityButton"].Value) {
	                LoadBuySecurityButton();
	            }
                StartAudience();
	            break;

	        case GameState.State.Question:
	            QuestionControl qControl = new GameObject("Question").AddComponent<QuestionControl>();
	            qControl.transform.parent = transform;

	            int question = (int) state.Values["Question"].Value;
	            Faction faction = Factions.Instance.All[(int) state.Values["Faction"].Value];
	            bool consulUsed = (bool) state.Values["Consul"].Value;

                qControl.Load(faction, consulUsed, question);
	            break;

            case GameState.State.Report:
	            HideGui();

	            ReportControl.Type reportType = (ReportControl.Type) (byte) state.Values["Type"].Value;
	            ReportControl report = new GameObject("Report").AddComponent<ReportControl>();
	            report.transform.parent = transform;

	            switch (reportType) {
	                case ReportControl.Type.Audience:
	                    bool spentMoney = (bool) state.Values["Fee"].Value;
	                    bool consulUsed1 = (bool) state.Values["Consul"].Value;

	                    Answer a = new Answer {
	                        Cost = (int) state.Values["Cost"].Value,
	                        Reputation = new[] {
	                            (int) state.Values["Police"].Value,
	                            (int) state.Values["Military"].Value,
	                            (int) state.Values["People"].Value,
	                            (int) state.Values["Riches"].Value,
	                            (int) state.Values["Defenders"].Value,
	                            (int) state.Values["Family"].Value
	                        }
	                    };
	                    report.Load(a, spentMoney, consulUsed1); 
	                    break;

	                case ReportControl.Type.Cataclysm:
	                    report.LoadCataclysm();
	                    break;

	                case ReportControl.Type.Passion:
	                    Faction passionFaction = Factions.Instance.All[(int) state.Values["Faction"].Value];
	                    bool positive = (bool) state.Values["IsPositive"].Value;
	                    report.LoadPassion(passionFaction, Help.GetPassionAnswer(positive), positive);
	                    break;

	                case ReportControl.Type.War:
	                    report.LoadWar();
	                    break;
	            }
	            break;

            case GameState.State.Result:
	            HideGui();

	            GameObject rControl = new GameObject("ResultControl");
	            rControl.transform.parent = transform;

	            int icon = (int) state.Values["Icon"].Value;
	            rControl.gameObject.AddComponent<ResultControl>().Load(icon);
	            break;

            case GameState.State.Passion:
                Faction faction1 = Factions.Instance.All[(int) state.Values["Faction"].Value];
	            int personId = (int) state.Values["Who"].Value;
                Help.ShowPassionDialog(faction1, personId);
	            break;

            case GameState.State.War:
                Help.ShowWarDialog();
	            break;

            case GameState.State.Cataclysm:
	            bool isPlague = (bool) state.Values["IsPlague"].Value;
                Help.ShowCataclysmDialog(isPlague);
	            break;
        }

        if (GlobalEvents.Instance.War.IsActive) {
            StartBombing();
	    }

        ActOfGod cataclysm = GlobalEvents.Instance.Cataclysm;
        if (cataclysm.IsActive && cataclysm.FirstTurn < GameSession.Current.Turns) {
            StartRain(cataclysm.Parameter == 1);
        }

        UpdateMusic();
	}

	public void LoadBuySecurityButton() {
		if (_optionalButton != null) {
			return;
		}
		
		_money.Interactable = false;

		_optionalButton = new GameObject("BuySecurity").AddComponent<KSpriteButton>();
		_optionalButton.transform.parent = transform;
		_optionalButton.CollectionPath = "Atlases/Gameplay/Gameplay";
		_optionalButton.TextColor = Color.black;
		_optionalButton.FontPath = "Fonts/MyriadPro";
		_optionalButton.FontSize = 25;
		_optionalButton.NormalSpritePath = "BuySecurity";
		_optionalButton.NormalColor = Color.white;
		_optionalButton.Text = LangLibrary.GetText("Security.Title");
		_optionalButton.transform.position = _money.transform.position + new Vector3(130f, -50f, 0f);
		_optionalButton.Load();
		_optionalButton.Label.transform.Translate(22f, 0f, 0f);
		_optionalButton.OnPressed += (o, a) => {
			SceneController.Instance.DialogsPool.ShowDialog(Dialogs.BuySecurityDialog(res => {
				if (!res.IsPositive) {
					return;
				}
				
				_optionalButton.State = KButton.KButtonState.Disabled;
				GameSession.Current.Money -= 500000;
				GameSession.Current.SecurityBought = true;

				_turns.LoadSecurity();

				AchievementProgress.IncreaseBy("Untouchable", 1);

				Animations.FadeOut(_optionalButton, 0f, 2f, () => Destroy(_optionalButton.gameObject),0f);
				_money.Interactable = true;
			}));
		};

		Animations.DropDown(_optionalButton, 1f);

		if (Player.RealPlayer.BuySecurityTutorial && !Player.RealPlayer.AttemptTutorial) {
			Player.RealPlayer.BuySecurityTutorial = false;
			TutorialControl.Instance.AddStep(LangLibrary.GetText("Tutorial.BuySecurity"),
				LangLibrary.GetTutorial("dictator_tutorial_21"));
		}
	}

	public bool ShowVungleButtonIfAble() {
		if (_lastVungleTurn > GameSession.Current.Turns - 2 || _optionalButton != null || !AdHelper.HasRewardedVideo) {
			return false;
		}

		_money.Interactable = false;

		_optionalButton = new GameObject("Vungle").AddComponent<KSpriteButton>();
		_optionalButton.transform.parent = transform;
		_optionalButton.CollectionPath = "Atlases/Gameplay/Gameplay";
		_optionalButton.TextColor = Color.black;
		_optionalButton.FontPath = "Fonts/MyriadPro";
		_optionalButton.FontSize = 25;
		_optionalButton.NormalSpritePath = "LaunchVungle";
		_optionalButton.NormalColor = Color.white;
		_optionalButton.Text = '+' + Help.FormatMoney(50000);
		_optionalButton.transform.position = _money.transform.position + new Vector3(100f, -50f, 0f);
		_optionalButton.Load();
		_optionalButton.OnPressed += (o, a) => {
			AdHelper.ShowRewaredVideo(res => {
				_money.Interactable = true;
				if (res) {
					_lastVungleTurn = GameSession.Current.Turns;
					Help.ApplyMoneyBonus(50000, _money.transform, _optionalButton.transform.position-new Vector3(0f, 55f, 0f), TextLabel.VerticalAlignment.Top, TextLabel.HorizontalAlignment.Center);
					DestroyAdditionalButton();
				}
			});
		};

		Animations.FadeIn(_optionalButton, 1f, 1.2f);

		return true;
	}

	public void DestroyAdditionalButton() {
		if (_optionalButton != null) {
			Animations.FadeOut(_optionalButton, 0f, 1.2f, () => Destroy(_optionalButton.gameObject), 0f);
			_money.Interactable = true;
		}
	}

    public void KillSecurity() {
	    GameSession.Current.SecurityBought = false;
	    _turns.KillSecurity();

        Player.RealPlayer.SecurityKilled++;
        AchievementProgress.IncreaseBy("StoneWall", 1);
    }

	public void StartAudience() {
		AudienceFactions rControl = new GameObject("FractionsPanel").AddComponent<AudienceFactions>();
		rControl.transform.parent = transform;
		rControl.NativePosition(0.5f, 0.4f, -0.5f);
		rControl.Load();

		ShowVungleButtonIfAble();
		if (Player.RealPlayer.IsMainTutorial) {
			SceneController.Instance.TouchEnabled = false;
			StartCoroutine(ShowMainTutorial(1f));
		}
	}

	public void ShowSplash(Target target, KSprite icon = null) {
		SceneController.Instance.TouchEnabled = false;

		Splash splash = new GameObject("Splash").AddComponent<Splash>();
		splash.transform.parent = transform;
		splash.NativePosition(0.5f, 0.55f, -5f);
		splash.Create(target, icon);
	}
	
	public void LoadChachedQuestion() {
		CachedQuestion question = QuestionCache.LoadQuestion();

		QuestionControl qControl = new GameObject("Question").AddComponent<QuestionControl>();
		qControl.transform.parent = transform;
		qControl.Load(question.Question, question.Target, false, question.IsConsulUsed, question.WithoutFee);
		qControl.YesAction = question.YesAction;
		qControl.NoAction = question.NoAction;
	}

	public bool CheckRandomEvents() {
		bool needToRedrawMainScreen = false;
	    foreach (ActOfGod e in GlobalEvents.Instance.All) {
	        if (!e.IsActive) {
	            continue;    
	        }

	        e.TurnsLeft--;
	        switch (e.Type) {
	            case ActOfGod.Types.War:
	                if (Factions.Instance.Military.Reputation <= 0) {
	                    SceneController.Instance.DialogsPool.ShowDialog(Dialogs.WarDefeatDialog(null));
                        SceneController.Instance.DialogsPool.ShowDialog(RevolutionDialog.Show(true, RevolutionReason.WarLost));
	                    Player.RealPlayer.WarsDefeated++;
	                    needToRedrawMainScreen = true;
	                }
	                else if (Factions.Instance.Military.Reputation >= 10) {
	                    EndWar();
                        SceneController.Instance.DialogsPool.ShowDialog(Dialogs.WarVictoryDialog(res => {
                            ReportControl report = new GameObject("Report").AddComponent<ReportControl>();
                            report.transform.parent = transform.parent;
                            report.Load(new Answer {Reputation = new[] {+1, 0, +1, +1, +1, +1}}, true, false);
                            Instance.HideGui();
                        }));

	                    Player.RealPlayer.WarsVictored++;
	                    AchievementProgress.IncreaseBy("Victory", 1);
	                    needToRedrawMainScreen = true;
	                }
                    break;
	            case ActOfGod.Types.Cataclysm:
	                if (e.TurnsLeft <= 0) {
	                    _rain.StopEffect();
	                    Help.DispelMist(_fog);
	                    GlobalEvents.Instance.CompleteEvent(ActOfGod.Types.Cataclysm);
	                }
                    break;
	        }
	    }

		if (needToRedrawMainScreen)
		{
			return true;
		}

	    foreach (ActOfGod e in GlobalEvents.Instance.All) {
	        if (!e.IsActive && GameSession.Current.Turns >= e.AvailableFromTurn) {
	            if (e.SafeZone-- <= 0 && Help.Random.NextDouble() <= e.ChanceToRoll - e.SafeZone * e.ChanceIncreasing) {
	                switch (e.Type) {
	                    case ActOfGod.Types.War:
	                        Help.ShowWarDialog();
	                        return true;

	                    case ActOfGod.Types.Cataclysm:
	                        Help.ShowCataclysmDialog();
	                        AchievementProgress.IncreaseBy("Armageddon", 1);
	                        return true;
	                }
	            }
	        }
	    }

	    return false;
	}

    public void StartRain(bool isPlague) {
        _rain = Instantiate(Resources.Load<GameObject>("Particles/Rain")).GetComponent<Rain>();
        _rain.transform.parent = transform;
        _rain.transform.Translate(0f, 0f, -9f);

        if (isPlague) {
            _fog = Help.GenerateMist(Palette.PlagueFog, () => _fog.transform.parent = transform);
            _rain.SetColor(Palette.PlagueFog);
        }
        else {
            _fog = Help.GenerateMist(Palette.Fog, () => _fog.transform.parent = transform);
        }
    }

	public void UpdateDisorders() {
	    for (int i = 0; i < Factions.Instance.All.Length; i++) {
	        Faction f = Factions.Instance.All[i];
	        f.Jailed--;
	        if (f.ActiveDisorder == null) {
	            continue;
	        }

	        if (GlobalEvents.Instance.War.IsActive && f == Factions.Instance.Military) {
	            // Running disorders are allowed to work normally during war
	            continue;
	        }

	        f.ActiveDisorder.TurnsLeft--;
	        switch (f.ActiveDisorder.Type) {
	            case Disorder.Types.Plot:
	                if (f.Reputation >= 4) {
                        AchievementProgress.IncreaseBy("Plots", 1);
                        AchievementProgress.IncreaseBy("Conqueror", 1);
                        Player.RealPlayer.PlotsRemoved++;
	                    f.ActiveDisorder = null;
	                }
	                break;
                case Disorder.Types.Revolution:
	                if (f.Reputation >= 4) {
	                    f.ActiveDisorder = null;
	                }
                    break;
	            case Disorder.Types.Attempt:
	                if (f.ActiveDisorder.TurnsLeft < 0)
	                {
	                    f.ActiveDisorder = null;
	                    Player.RealPlayer.AttempAvoided++;
	                    AchievementProgress.IncreaseBy("Castro", 1);
	                    if (Player.RealPlayer.EndAttemptTutorial)
	                    {
	                        Player.RealPlayer.EndAttemptTutorial = false;
	                        TutorialControl.Instance.AddStep(LangLibrary.GetText("Tutorial.AttemptEnd"),
	                            LangLibrary.GetTutorial("dictator_tutorial_20"));
	                    }
	                }
                    break;
	        }
	    }
    }

	public bool CheckDisorders() {
		List<Faction> factionsWithEndedDisorders = new List<Faction>();
	    List<Faction> popularPassionFactions = null;
		// Checking each faction for disorders
	    for (int i = 0; i < Factions.Instance.All.Length; i++) {
	        Faction f = Factions.Instance.All[i];
	        if (GlobalEvents.Instance.War.IsActive && f == Factions.Instance.Military) {
	            // Skip war if it's happening
	            continue;
	        }

			if (f.ActiveDisorder == null) {
                // If there's no active disorder

			    if (f.JailedCounter >= 2 && f.Jailed <= 0) {
			        f.ActiveDisorder = new Disorder(Disorder.Types.Attempt);
			        f.JailedCounter = 0;
			    }
                else if (f.Reputation <= 3) {
                    // If reputation is <= 3 - start a plot
                    f.PopularPassion = 0;
                    f.ActiveDisorder = new Disorder(Disorder.Types.Plot) {TurnsLeft = f.Reputation < 1 ? 1 : f.Reputation};
                    Player.RealPlayer.RedFactionsCount++;
                }
					else {
                    // Otherwise consider this faction to catch popular passion disorder
                    f.PopularPassion++;
                    if (f.PopularPassion >= 10) {
                        if (popularPassionFactions == null) {
                            popularPassionFactions = new List<Faction>();
                        }
                        
                        popularPassionFactions.Add(f);

                        f.PopularPassion = 0;

                        GameSession.Current.LastAudienceFaction = null;
                    }
                }
            }
            else {
                switch (f.ActiveDisorder.Type) {
                    case Disorder.Types.Attempt:
                        if (f.Reputation <= 3) {
                            ShowSplash(f.ActiveDisorder);
                            return true;
                        }
                        break;
				}
				// If there's an active disorder
				if (f.ActiveDisorder.DisorderHappend) {
					// If disorder did happen
					if (f.ActiveDisorder.Aftermath != null) {
						// Just replace it with its aftermath
						f.ActiveDisorder = new Disorder(f.ActiveDisorder.Aftermath.Value);
					}
				}
				else if (f.ActiveDisorder.TurnsLeft <= 0 && !f.ActiveDisorder.ManualTrigger) {
					// If ActiveDisorder is not happend and turn counter is zero - add faction to factionsWithEndedDisorders
					factionsWithEndedDisorders.Add(f);
				}
			}
		}

		if (factionsWithEndedDisorders.Count == 0) {
			// If there's no factions with ended disorders
			if (popularPassionFactions != null) {
			    // But if there's any factions with popular passions
                int chosenIndex = 0;
			    if (popularPassionFactions.Count > 1) {
			        // If it's more than one - pick random one of them
			        chosenIndex = Help.Random.Next(popularPassionFactions.Count);
			    }

			    foreach (Faction f in Factions.Instance.All) {
			        if (f.PopularPassion > 7) {
			            f.PopularPassion -= 2;
			        }
			    }

			    Faction chosenFaction = popularPassionFactions[chosenIndex];

			    Help.ShowPassionDialog(chosenFaction, -1);
			    Player.RealPlayer.PopularPassions++;
			    AchievementProgress.IncreaseBy("TrueLeader", 1);

                return true;
			}

			// Return false
			return false;
		}

		// Otherwise pick one random faction with ended disorder and happen its disorder
		int chosenIndex1 = factionsWithEndedDisorders.Count - 1;
		if (chosenIndex1 > 0) {
			chosenIndex1 = Help.Random.Next(0, factionsWithEndedDisorders.Count);
		}

	    if (factionsWithEndedDisorders[chosenIndex1].ActiveDisorder.Type == Disorder.Types.Plot) {
	        Player.RealPlayer.PlotsCount++;
	        if (Player.RealPlayer.PlotsCount == 1) {
	            uxFlurry.Instance.LogEvent("Gameplay_TurnsToConspiracy", "Count",
	                GameSession.Current.Turns.ToString());
	        }

            Player.RealPlayer.TotalPlotsCount++;
        }

		factionsWithEndedDisorders[chosenIndex1].ActiveDisorder.DisorderHappend = true;
		GameSession.Current.LastAudienceFaction = null;
		ShowSplash(factionsWithEndedDisorders[chosenIndex1]);
		return true;
	}

	public void HideGui() {
		// MoneyCounter, TurnsCounter and menu button are fading out
		_money.RunAction(new ActionColorTo(new Color(1f, 1f, 1f, 0f), 0.5f));
		_money.DisablePopup();

		_turns.RunAction(new ActionColorTo(new Color(1f, 1f, 1f, 0f), 0.5f));
		_turns.DisablePopup();

		_menuButton.RunAction(new ActionColorTo(new Color(1f, 1f, 1f, 0f), 0.5f));
		_menuButton.State = KButton.KButtonState.Disabled;

		// Oil Derrick and quest control moved down
		Consul.Hide();
		OilDerrick.Hide();
        global::QuestControl.Instance.FadeOutButton();

		// Optional button fading
		DestroyAdditionalButton();
	}

	public void ShowGui() {
		// Restore all the above
		_money.RunAction(new ActionColorTo(Color.white, 0.5f));
		_money.EnablePopup();

		_turns.RunAction(new ActionColorTo(Color.white, 0.5f));
		_turns.EnablePopup();

		_menuButton.RunAction(new ActionColorTo(Palette.MiddleGray, 0.5f));
		_menuButton.State = KButton.KButtonState.Normal;

		Consul.Show();
	    if (!Player.RealPlayer.IsConsulTutorial) {
	        OilDerrick.Show();
	    }

        global::QuestControl.Instance.FadeInButton();
	}

	public void TurnsUp() {
		if (GameSession.Current.NeedToTurnsUp) {
			GameSession.Current.Turns++;
		    Player.RealPlayer.TotalTurns++;
            GameSession.Current.NeedToTurnsUp = false;
            _turns.IncreaseEffect();
            OilDerrick.Mine();
        }
	}

	public void StartWar() {
        HideGui();
	    ReportControl report = new GameObject("Report").AddComponent<ReportControl>();
		report.transform.parent = transform;
		report.LoadWar();

        StartBombing();
	}

	public void StartBombing() {
        if (_bombShadows == null) {
            _bombShadows = Instantiate(Resources.Load<GameObject>("Particles/BombShadows")).GetComponent<ParticleSystem>();
            _bombShadows.transform.parent = transform;
            _bombShadows.transform.localPosition = Help.TargetScreenMax*0.5f + new Vector3(400f, 200f, -10f);
		    _bombShadows.transform.localScale = new Vector3(Mathf.Max(Help.ScreenSize.x*2f, Help.ScreenSize.y), 1f, 1f);
        }
        else {
            _bombShadows.enableEmission = true;
        }
    }

    public void EndWar() {
        GlobalEvents.Instance.CompleteEvent(ActOfGod.Types.War);

        if (_bombShadows != null) {
            _bombShadows.enableEmission = false;
        }
    }

	public void UpdateMusic() {
	    if (GlobalEvents.Instance.War.IsActive) {
            if (Bgm != BGM.War) {
                Bgm = BGM.War;
                SoundManager.Instance.PlayMusic("Audio/BGM/Dictator_war_theme");
            }
            return;
	    }
        if (GlobalEvents.Instance.Cataclysm.IsActive) {
            if (Bgm != BGM.Cataclysm) {
                Bgm = BGM.Cataclysm;
                SoundManager.Instance.PlayMusic("Audio/BGM/Dictator_disaster_theme");
            }
            return;
        }

	    for (int i = 0; i < Factions.Instance.All.Length; i++) {
	        if (Factions.Instance.All[i].Reputation <= 3) {
                if (Bgm != BGM.Warning) {
                    Bgm = BGM.Warning;
                    SoundManager.Instance.PlayMusic("Audio/BGM/Dictator_warning_theme");
                }
                return;
	        }
	    }

	    if (Bgm!= BGM.Default) {
            Bgm = BGM.Default;
            SoundManager.Instance.PlayMusic("Audio/BGM/ambient_music");
        }
	}

	private IEnumerator ShowMainTutorial(float delay) {
		// Disable all buttons
		(RootControl as AudienceFactions).DisableAllButtons();

		// Disable menu button
		_menuButton.State = KButton.KButtonState.Disabled;

		yield return new WaitForSeconds(delay); // Dialog starts after that delay
		TutorialControl.Instance.AddStep(LangLibrary.GetText("Tutorial.Welcome"),
			LangLibrary.GetTutorial("dictator_tutorial_01"), () => {
				// Enable menu button after first message
				_menuButton.State = KButton.KButtonState.Normal;
			});
		TutorialControl.Instance.AddStep(LangLibrary.GetText("Tutorial.About"),
			LangLibrary.GetTutorial("dictator_tutorial_02"));
		TutorialControl.Instance.AddStep(LangLibrary.GetText("Tutorial.Money"),
			LangLibrary.GetTutorial("dictator_tutorial_03"), null, _money.transform.position + new Vector3(100f, -20f, 0f));
		TutorialControl.Instance.AddStep(LangLibrary.GetText("Tutorial.Turns"),
			LangLibrary.GetTutorial("dictator_tutorial_04"),
			null, _turns.transform.position + new Vector3(-10f, -20f, 0f));
		TutorialControl.Instance.AddStep(LangLibrary.GetText("Tutorial.Fractions"),
			LangLibrary.GetTutorial("dictator_tutorial_05"), EndTutorialAction);
		TutorialControl.Instance.AddStep(LangLibrary.GetText("Tutorial.Audience"),
			LangLibrary.GetTutorial("dictator_tutorial_06"),
			() => {
				Player.RealPlayer.IsMainTutorial = false;
				Player.RealPlayer.OilUpdateTutorial = false;
				(RootControl as AudienceFactions).OnPreviewClose += () =>
				    Animations.DestroyHand(TutorialHand.Instance);
			},
			RootControl.transform.position + new Vector3(KSimpleButton.DEFAULT_SIZE.x * -0.8f, KSimpleButton.DEFAULT_SIZE.y, 0f));
	}

	private Action EndTutorialAction {
		get {
			return () => {
				(RootControl as AudienceFactions).EnableAllButtons();
			};
		}
	}

	private void GoBack() {
		SceneController.Instance.DialogsPool.ShowDialog(SimpleMessage.Show(MessageMode.YesNoMessage, Color.white, (res) => {
		    uxFlurry.Instance.LogEvent("Gameplay_ManualExit", "Decision", res.IsPositive ? "Exit" : "Dismiss");
			if (res.IsPositive) {
			    if (TutorialHand.Instance != null) {
			        Animations.DestroyHand(TutorialHand.Instance);
			    }
				Help.EndGame();
			}
		}, LangLibrary.GetText("Game.Exit")));
	}

    #region IBackCatcher

    public Action OnBackButtonPressed
    {
	    get
	    {
		    return () =>
		    {
	            if (RootControl!= null && RootControl.IsLocked)
                    return;

                GoBack();
            };
	    }
    }

    #endregion

    public enum BGM {
	    Default,
	    Warning,
        War,
        Cataclysm
	}
}
