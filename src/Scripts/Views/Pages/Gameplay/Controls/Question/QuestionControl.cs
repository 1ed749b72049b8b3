/*
 * Shows a yes/no decision about a target: centred question text, a header, and two full-width
 * answer buttons. The chosen answer then goes through payment, achievements, analytics and on to
 * the next screen. The three-argument Load picks the question from the faction via LoadQuestion.
 * The five-argument Load then builds the view, subscribes to consul events, starts the entry
 * animation and records a Question state in the game session. Pressing a button runs the optional
 * YesAction or NoAction, then TryToPay. Its callback shows the report or the next event and
 * destroys the control, retries after a purchase, or opens the revolution dialog.
 */
using System;
using System.Collections.Generic;
using Alpha;
using uxLib;
using uxLib.GameCenter;
using UnityEngine.SocialPlatforms;
using uxLib.Analytics;
using UnityEngine;
using System.Linq;
using Action = System.Action;
using Object = UnityEngine.Object;
using Random = System.Random;

public class QuestionControl : KText
{
	private const int BUTTONS_HEIGHT = 190;

	private QuestionHeader _header;
	private KFullwidthButton _yesButton;
	private KFullwidthButton _noButton;
	private ReputationHint _yesHint;
	private ReputationHint _noHint;
	/// <summary>
	/// Set only by LoadQuestion, so a control built through the five-argument Load alone keeps it
	/// null and skips the target-based achievements and the analytics event.
	/// </summary>
	private Target _target;
	private Question _question;
	private bool _isActiveConsul;
	private bool _withoutReputation;
	private bool _withoutFee;
	/// <summary>
	/// True when the faction's plot disorder has run out; it keeps the consul button disabled,
	/// skips the answer counters and analytics, and can trigger the plot tutorial.
	/// </summary>
	private bool _isPlot;

	/// <summary>
	/// Extra work for an answer that runs before payment, and only when Help.IsEnoughMoney passes
	/// for that answer; LoadQuestion adds the plot outcomes here.
	/// </summary>
	public Action YesAction;
	public Action NoAction;

	public QuestionControl()
	{
	}

	public override void Load()
	{
		throw new NotSupportedException("Loading QuestionControl without parameters doesn't supported!");
	}

	/// <summary>
	/// Builds the whole control; _question must already hold a question, and target must be a
	/// Faction because the session state below casts it and reads its Id.
	/// </summary>
	public void Load(Question question, Target target, bool withoutReputation = false, bool withActiveConsul = false, bool withoutFee = false)
	{
		_question = question;
		_withoutReputation = withoutReputation;
		_withoutFee = withoutFee;
		_isActiveConsul = withActiveConsul;

		NativePosition(0.5f, 0.65f, -2);
		HorizontalAlignment = TextLabel.HorizontalAlignment.Center;
		VerticalAlignment = TextLabel.VerticalAlignment.Center;
		FontSize = 36;
		FontPath = "Fonts/MyriadPro";
		MaxWidth = Help.ScreenSize.x*0.95f;
		Color = Color.black;

		_header = new GameObject("Header").AddComponent<QuestionHeader>();
		_header.transform.parent = transform;
		_header.transform.localPosition = new Vector3(0, 150, 0);
		_header.Load(target);

		_yesButton = new GameObject("YesButton").AddComponent<KFullwidthButton>();
		_yesButton.transform.parent = transform;
		_yesButton.transform.localPosition = new Vector3(0, -205, 0);
		_yesButton.Size = new Vector3(Help.TargetScreenSize.x, BUTTONS_HEIGHT, 0);
		_yesButton.FontPath = "Fonts/MyriadPro";
		_yesButton.FontSize = 40;
		_yesButton.ScaleFactor = 0.97f;
		_yesButton.OnPressed += YesButtonPressed;
		_yesButton.ClickSfx = SoundManager.Instance.GetClip("Audio/SFX/ui_decision_accept");

		_yesButton.Load();
		_yesButton.IsManualFlip = true;

		_noButton = new GameObject("NoButton").AddComponent<KFullwidthButton>();
		_noButton.transform.parent = transform;
		_noButton.transform.localPosition = _yesButton.transform.localPosition;
		// Starts at the yes button's position and moves down by the yes button's height, so the no
		// button sits directly under it.
		_noButton.transform.Translate(0, -_yesButton.Size.y, 0);
		_noButton.Size = new Vector3(Help.TargetScreenSize.x, BUTTONS_HEIGHT, 0);
		_noButton.FontPath = "Fonts/MyriadPro";
		_noButton.FontSize = 40;
		_noButton.ScaleFactor = 0.97f;
		_noButton.NormalColor = Palette.DarkRed;
		_noButton.OnPressed += NoButtonPressed;
		_noButton.ClickSfx = SoundManager.Instance.GetClip("Audio/SFX/ui_decision_deny");
		_noButton.Load();
		_noButton.IsManualFlip = true;

		Text = LangLibrary.GetText(_question.Text);
		// A nonzero cost adds a second line: a positive cost gets the cost label, a negative one
		// the profit label, both with the absolute amount, so Cost -300 shows the profit label
		// with FormatMoney(300); zero adds nothing.
		_yesButton.Text = LangLibrary.GetText(_question.Positive.Text) +
						  (_question.Positive.Cost != 0
							   ? string.Format("\n{0}: {1}",
											   _question.Positive.Cost > 0 ? LangLibrary.GetText("Game.Cost") : LangLibrary.GetText("Game.Profit"),
											   Help.FormatMoney(Math.Abs(_question.Positive.Cost)))
							   : string.Empty);
		_noButton.Text = LangLibrary.GetText(_question.Negative.Text) +
						 (_question.Negative.Cost != 0
							  ? string.Format("\n{0}: {1}",
											  _question.Negative.Cost > 0 ? LangLibrary.GetText("Game.Cost") : LangLibrary.GetText("Game.Profit"),
											  Help.FormatMoney(Math.Abs(_question.Negative.Cost)))
							  : string.Empty);

		base.Load();

		// Paired with RemoveListener in OnDestroy, so consul mode can be switched on while the
		// question is open.
		Events.Instance.AddListener<ConsulChangedEvent>(OnConsulCalled);

		AnimateIn();

		Gameplay.Instance.RootControl = this;
		SoundManager.Instance.PlaySfx("Audio/SFX/ui_decision_window_appear", false);

		// The question tutorial shows once because its flag is cleared here. The consul tutorial
		// instead disables both answers until the consul button is pressed, and its flag is left
		// unchanged here.
		if (Player.RealPlayer.IsQuestionTutorial)
		{
			Player.RealPlayer.IsQuestionTutorial = false;
			TutorialControl.Instance.AddStep(LangLibrary.GetText("Tutorial.Question"), LangLibrary.GetTutorial("dictator_tutorial_07"));
		}
		else if (!Player.RealPlayer.IsReportTutorial && Player.RealPlayer.IsConsulTutorial)
		{
			TutorialControl.Instance.AddStep(LangLibrary.GetText("Tutorial.Consul"), LangLibrary.GetTutorial("dictator_tutorial_10"),
											 () => { Gameplay.Instance.Consul.OnPressed += ConsulTutorialHandler; },
											 Gameplay.Instance.Consul.transform.position + new Vector3(0, 20, 0), true);
			_yesButton.State = KButton.KButtonState.Disabled;
			_noButton.State = KButton.KButtonState.Disabled;
		}

		// _isPlot is set only by LoadQuestion, so this tutorial can appear only for questions
		// loaded through the three-argument Load.
		if(_isPlot && Player.RealPlayer.IsPlotTutorial)
		{
			Player.RealPlayer.IsPlotTutorial = false;
			TutorialControl.Instance.AddStep (LangLibrary.GetText ("Tutorial.Plot"), LangLibrary.GetTutorial("dictator_tutorial_14"));
		}

		// Records which faction, question and consul mode are on screen; OnConsulCalled later
		// overwrites the Consul entry.
		GameSession.Current.State = new GameState
										{
											Type = GameState.State.Question,
											Values = new Dictionary<string, SerializableValue>()
										};
		GameSession.Current.State.Values.Add("Faction", (target as Faction).Id);
		GameSession.Current.State.Values.Add("Question", question.Id);
		GameSession.Current.State.Values.Add("Consul", _isActiveConsul);

		AdHelper.ShowStagedInterstitial();
	}

	/// <summary>
	/// Runs once: it unsubscribes itself, removes the tutorial hand and re-enables the two answers
	/// that the consul tutorial disabled.
	/// </summary>
	private void ConsulTutorialHandler(object sender, EventArgs e)
	{
		Gameplay.Instance.Consul.OnPressed -= ConsulTutorialHandler;
		Animations.DestroyHand(TutorialHand.Instance);
		_yesButton.State = KButton.KButtonState.Normal;
		_noButton.State = KButton.KButtonState.Normal;
		QuestControl.Instance.gameObject.SetActive(true);
		QuestControl.Instance.HideButtonImmediately();
	}

	/// <summary>
	/// LoadQuestion must come first because it sets _target, _isPlot and _question, which the other
	/// Load and the answer handlers read; a negative questionId means draw one from the faction.
	/// </summary>
	public void Load(Target target, bool withActiveConsul = false, int questionId = -1)
	{
		LoadQuestion(target, questionId);
		Load(_question, target, false, withActiveConsul);
	}

	/// <summary>
	/// Only Faction targets get a question; any other type leaves _question unchanged. A plot whose
	/// TurnsLeft is zero or below gets a plot question, where yes jails the faction and no counts a
	/// bribe; otherwise a regular faction question is drawn.
	/// </summary>
	private void LoadQuestion(Target target, int questionId = -1)
	{
		_target = target;
		if (target.GetType() == typeof(Faction))
		{
			var targetFaction = target as Faction;
			if (targetFaction.ActiveDisorder != null &&
				targetFaction.ActiveDisorder.Type == Disorder.Types.Plot &&
				targetFaction.ActiveDisorder.TurnsLeft <= 0)
			{
				_isPlot = true;
				_question = (questionId < 0) ? GetFractionPlotQuestion(targetFaction) : GetQuestionById(questionId);
				YesAction += (() =>
				{
					var f = _target as Faction;
					f.SetJailed();
				});
				NoAction += (() =>
				{
					Player.RealPlayer.TotalBribes++;
				});
			}
			else
			{
				_question = (questionId < 0) ? GetFactionQuestion(targetFaction) : GetQuestionById(questionId);
			}
		}
	}

	protected override void OnDestroy()
	{
		Events.Instance.RemoveListener<ConsulChangedEvent>(OnConsulCalled);
		base.OnDestroy();
	}

	/// <summary>
	/// Acts only when the event's Left value is below the player's Consul count; it then turns on
	/// consul mode, shows the reputation hints and updates the saved state.
	/// </summary>
	private void OnConsulCalled(ConsulChangedEvent e)
	{
		if (e.Left < Player.RealPlayer.Consul)
		{
			_isActiveConsul = true;
			ShowHints();
			GameSession.Current.State.Values["Consul"] = _isActiveConsul;
		}
	}

	/// <summary>
	/// Each hint is a child of its button, 95 units above its centre and slightly in front, and
	/// shows that answer's reputation change; the flag marks the positive answer.
	/// </summary>
	private void ShowHints()
	{
		_yesHint = new GameObject("ConsulHint").AddComponent<ReputationHint>();
		_yesHint.transform.parent = _yesButton.transform;
		_yesHint.transform.localPosition = new Vector3(0, 95, -1);
		_yesHint.Create(_question.Positive.Reputation, true);

		_noHint = new GameObject("ConsulHint").AddComponent<ReputationHint>();
		_noHint.transform.parent = _noButton.transform;
		_noHint.transform.localPosition =  new Vector3(0, 95, -1);
		_noHint.Create(_question.Negative.Reputation, false);
	}

	private void YesButtonPressed(object sender, EventArgs e)
	{
		// Touch goes off first, so a second tap can't start another answer while payment and
		// animations run.
		SceneController.Instance.TouchEnabled = false;
		UpdateAchievementsByAnswer (_question.Id);

		if (_target != null)
		{
			// Targets with Id 2 and 4 each advance their own achievement counter on a yes answer.
			if (_target.Id == 2)
			{
				AchievementProgress.IncreaseBy("ForThePeople", 1);
			}
			else if (_target.Id == 4)
			{
				AchievementProgress.IncreaseBy("ForTheFreedom", 1);
			}
		}

		if(YesAction != null && Help.IsEnoughMoney(_question.Positive, _withoutFee))
			YesAction();

		// With _withoutFee set, TryToPay is never called, so neither its callback nor the counters
		// run from here; for plot questions payment runs but the decision is neither logged nor
		// counted.
		if (!_withoutFee && TryToPay(_question.Positive, true, _withoutFee) && !_isPlot)
		{
			var faction = _target as Faction;
			if (faction != null)
				uxFlurry.Instance.LogEvent("Gameplay_Decision", faction.KeyName, "Yes");

			Player.RealPlayer.YesAnswers++;
		}
	}

	private void NoButtonPressed(object sender, EventArgs e)
	{
		SceneController.Instance.TouchEnabled = false;
		// A negated id marks a no answer, so question 12 answered no matches achievements that
		// list -12.
		UpdateAchievementsByAnswer(-_question.Id);

		if (NoAction != null && Help.IsEnoughMoney(_question.Negative, _withoutFee))
			NoAction();

		if (!_withoutFee && TryToPay(_question.Negative, false, _withoutFee) && !_isPlot)
		{
			var faction = _target as Faction;
			if (faction != null)
				uxFlurry.Instance.LogEvent("Gameplay_Decision", faction.KeyName, "No");

			Player.RealPlayer.NoAnswers++;
		}
	}

	/// <summary>
	/// Scans achievements in order and increments only the first one whose AnswerIds contain
	/// answerId, then stops; entries that are not Alpha.Achievement or have no AnswerIds are
	/// skipped.
	/// </summary>
	private static void UpdateAchievementsByAnswer(int answerId)
	{
		var achievements = uxGameCenter.Instance.Achievements;
		for (int i = 0; i < achievements.Count; i++)
		{
			var ach = achievements[i] as Alpha.Achievement;
			if (ach == null || ach.AnswerIds == null)
				continue;
			for (int j = 0; j < ach.AnswerIds.Length; j++)
			{
				if (ach.AnswerIds[j] == answerId)
				{
					ach.Value++;
					return;
				}
			}
		}
	}

	/// <summary>
	/// Draws one question, removes it from the faction's list and records its id in the session's
	/// removed list, so the faction won't offer it again; with a single question it is taken
	/// without a random draw.
	/// </summary>
	private static Question GetFactionQuestion(Faction faction)
	{
		Question question;
		if (faction.Questions.Count == 1)
			question = faction.Questions[0];
		else
			question = faction.Questions[Help.Random.Next(0, faction.Questions.Count)];

		faction.Questions.Remove(question);
		GameSession.Current.RemovedQuestions.Add(question.Id);

		return question;

	}

	private static Question GetQuestionById(int id)
	{
		// First throws when no database question has this id.
		return DataBase.Instance.Questions.Where(q => q.Id == id).First();
	}

	/// <summary>
	/// Works like GetFactionQuestion but over PlotQuestions, and the drawn id is not added to the
	/// session's removed list.
	/// </summary>
	public static Question GetFractionPlotQuestion(Faction faction)
	{
		Question question;
		if (faction.PlotQuestions.Count == 1)
			question = faction.PlotQuestions[0];
		else
			question = faction.PlotQuestions[Help.Random.Next(0, faction.PlotQuestions.Count)];

		faction.PlotQuestions.Remove(question);

		return question;

	}

	/// <summary>
	/// The question text fades in over 0.5 s while both buttons flip in. Only after the fade is
	/// touch re-enabled, and the consul button is enabled only with reputation on, no active consul
	/// and no plot. Hints for a consul already active at load appear last.
	/// </summary>
	private void AnimateIn()
	{
		Color = new Color(Color.r, Color.g, Color.b, 0);
		
		Animations.HorizontalFlipIn(_yesButton);
		Animations.HorizontalFlipIn(_noButton);

		RunAction(new ActionSequence(new ActionColorTo(new Color(Color.r, Color.g, Color.b, 1), 0.5f),
									new ActionCallFunc(arg =>
									{
										SceneController.Instance.TouchEnabled = true;
										if(!_withoutReputation && !_isActiveConsul && !_isPlot && Gameplay.Instance.Consul != null)
											Gameplay.Instance.Consul.State = KButton.KButtonState.Normal;
									}),
									new ActionCallFunc(arg =>
									{
										if (_isActiveConsul)
											ShowHints();
									})));
	}

	private bool TryToPay(Answer answer, bool positive, bool withoutFee)
	{
		// On success the consul button is disabled and the chosen button flips. A negative cost
		// adds to income (cost -50 adds 50). Then a report control is created next to this control
		// with the GUI hidden, or, with reputation off, the next event is chosen. Destruction is
		// scheduled after one second.
		return Help.TryToPay(answer, withoutFee, res =>
													{
														switch (res)
														{
															case Help.TryToPayResult.Secceded:
																Gameplay.Instance.Consul.State = KButton.KButtonState.Disabled;
																if (positive)
																	Animations.HorizontalFlip(_yesButton);
																else
																	Animations.HorizontalFlip(_noButton);

																if (answer.Cost < 0)
																	Player.RealPlayer.TotalMoneyIncome -= answer.Cost;

																if (!_withoutReputation)
																{
																	var reportControl = new GameObject("Report").AddComponent<ReportControl>();
																	reportControl.transform.parent = transform.parent;
																	reportControl.Load(answer, _withoutFee, _isActiveConsul);

																	StartCoroutine(CDestroy(1));
																	Gameplay.Instance.HideGui();
																}
																else
																    Help.ChooseNextEvent();

																StartCoroutine(CDestroy(1));
																break;
															// After an in-app purchase the same button is
															// pressed again, so the answer is processed once
															// more.
															case Help.TryToPayResult.InAppBought:
																if (positive)
																	_yesButton.SimulatePress();
																else
																	_noButton.SimulatePress();
																break;
															// Not enough money opens the revolution dialog and
															// destroys this control with zero delay, which hides
															// it with animation first.
															case Help.TryToPayResult.NotEnough:
																SceneController.Instance.DialogsPool.ShowDialog(RevolutionDialog.Show(true, RevolutionReason.NotEnoughMoney));
																Destroy(0);
																break;
														}
													});
	}

	/// <summary>
	/// The optional callback and the destruction wait for the no button's flip-out, the only
	/// animation given a callback; the text and the header fade out over 0.3 s alongside it.
	/// </summary>
	private void Hide(Action callBack = null, bool destroy = false)
	{
		RunAction(new ActionColorTo(new Color(Color.r, Color.g, Color.b, 0), 0.3f));
		_header.AnimateOut(0.3f);
		Animations.HorizontalFlipOut(_yesButton, callBack: null);
		Animations.HorizontalFlipOut(_noButton, callBack: () =>
																	  {
																		  if(callBack != null)
																			callBack();
																		  if (destroy)
																			Destroy(gameObject);
																	  });
		Gameplay.Instance.Consul.State = KButton.KButtonState.Disabled;
	}

	public void Destroy(float delay, Action callBack = null)
	{
		StartCoroutine(CDestroy(delay, callBack));
	}

	/// <summary>
	/// A zero delay hides the control with animation and waits 1.5 s before destroying; any other
	/// delay destroys without hiding, and callBack is used only on the zero-delay path.
	/// </summary>
	private System.Collections.IEnumerator CDestroy(float delay = 0, Action callBack = null)
	{
		yield return new WaitForSeconds(delay);

		if (delay == 0)
		{
			Hide(callBack);
			yield return new WaitForSeconds(1.5f);
		}

		// Resolves to Unity's Object.Destroy, since the Destroy(float, Action) overload can't take
		// a GameObject.
		Destroy(gameObject);
	}

	/// <summary>
	/// Hides with animation, runs callBack once the no button has flipped out, then destroys the
	/// game object.
	/// </summary>
	public override void Close(Action callBack)
	{
		Hide(callBack, true);
	}
}
