/*
 * A quest panel slides in from the right screen edge and is opened and closed by a tab button.
 * Load builds a background, a vertical stack panel (icon, timer, description, progress, spacer and
 * reward) and the tab button. Update polls QuestManager every frame to refresh the timer and
 * progress and to swap between a waiting layout and an active-quest layout. When QuestManager
 * flags completion, CompleteQuest turns the panel gold, stamps it, and flies reward sprites away;
 * the last sprite hides the panel and clears the quest. Show and Hide slide the whole root object
 * sideways and register it with BackButtonHelper while it is open.
 */
using UnityEngine;
using System.Collections;
using TouchScript.Gestures;
using System;
using Action = System.Action;
using Alpha;

/// <summary>
/// The root transform sits on the right screen edge and all content lies to its right, so moving
/// the root left by WIDTH reveals the panel.
/// </summary>
public class QuestControl : KGUI, IBackCatcher
{
	/// <summary>
	/// Sorting order given to every sprite, text and mesh created here.
	/// </summary>
	public const int ORDER = 2;
	public const int WIDTH = 320;
	/// <summary>
	/// Padding on each side: the background is WIDTH + 2*OFFSET = 370 wide, so 50 units stay past
	/// the screen edge when the panel is open.
	/// </summary>
	public const int OFFSET = 25;

	/// <summary>
	/// Created on first access to Instance.
	/// </summary>
	static QuestControl _instance;

	RectMesh _back;
	BoxCollider2D _collider;
	StackPanel _panel;
	KSprite _icon;
	KText _timer;
	KText _text;
	KText _progress;
	PanelOffset _offset;
	KText _rewardTitle;
	KSprite _rewardIcon;
	KSprite _rewardBack;
	KText _rewardText;

	public KSpriteButton _button;
	KSprite _star;
	
	public bool IsButtonHidden;
	/// <summary>
	/// Starts true because Load leaves the panel off-screen. Show with autoClose leaves it true, so
	/// a background tap cannot close the panel during the completion sequence.
	/// </summary>
	public bool IsHidden = true;

	/// <summary>
	/// Records which layout is built; Update compares it with QuestManager.CurrentQuest to decide
	/// when to rebuild.
	/// </summary>
	public QuestControl.Status CurrentStatus;

	/// <summary>
	/// Lazily creates the object and runs Load on first access, so later callers get the already
	/// built panel.
	/// </summary>
	public static QuestControl Instance
	{
		get {
			if (_instance == null) {
				_instance = new GameObject ("QuestControl").AddComponent<QuestControl> ();
				_instance.Load ();
			}

			return _instance;
		}
	}

	public override void Load ()
	{
		base.Load ();
		CurrentStatus = QuestManager.Instance.CurrentQuest == null ? QuestControl.Status.Waiting : QuestControl.Status.ActiveQuest;

		// Closed position; Hide slides back to this same point.
		transform.position = new Vector3(Help.TargetScreenMax.x, Help.ScreenCenter.y, 0);

		_back = new GameObject ("Back").AddComponent<RectMesh> ();
		_back.transform.parent = transform;
		// Centre at 25 + 160 = 185, so the 370-wide background spans root x 0 to 370.
		_back.transform.localPosition = new Vector3 (WIDTH * 0.5f + OFFSET, 0, 0);
		_back.SortingOrder = ORDER;

		_back.Build(new Vector3(WIDTH + OFFSET * 2, Help.TargetScreenSize.y, 0), Palette.Red);

		_collider = _back.gameObject.AddComponent<BoxCollider2D>();
		_collider.size = Help.TargetScreenSize;
		// Shifts the full-screen collider by -185 so its centre is at the root's x. Once open, it
		// covers the screen left of the panel as well as the panel itself.
		_collider.offset = new Vector2(WIDTH * -0.5f - OFFSET, 0);
		// Stays off until ShowAsync, so taps are caught only while the panel is open.
		_collider.enabled = false;

		_back.gameObject.AddComponent<TapGesture>().StateChanged += (object sender, GestureStateChangeEventArgs e) => {
			// Only a finished tap on an open panel closes it.
			if(this.IsHidden || e.State != Gesture.GestureState.Ended) return;
			this.Hide();
		};

		_panel = new GameObject ("Panel").AddComponent<StackPanel>();
		_panel.transform.parent = _back.transform;
		// Moving the stack left by OFFSET puts its centre at root x 160, the middle of the visible
		// 320-wide strip.
		_panel.transform.localPosition = new Vector3(-OFFSET, 0, -0.1f);
		_panel.SortingOrder = ORDER;
		_panel.Offset = 30;

		_panel.Load();

		_icon = new GameObject ("Icon").AddComponent<KSprite> ();
		_icon.CollectionPath = "Atlases/Gameplay/Gameplay";
		_icon.SpritePath = "Timer";

		_timer = new GameObject ("Timer").AddComponent<KText> ();
		_timer.FontPath = "Fonts/Rodchenko";
		_timer.FontSize = 40;
		_timer.Text = "00:00:00";
		_timer.Load ();

		_text = new GameObject ("Text").AddComponent<KText> ();
		// Wraps the description at 288 units, inside the visible strip.
		_text.MaxWidth = WIDTH - 32;
		_text.FontPath = "Fonts/MyriadPro";
		_text.FontSize = 30;
		_text.Color = Color.black;

		_offset = new GameObject ("Offset").AddComponent<PanelOffset> ();

		_rewardIcon = new GameObject ("RewardIcon").AddComponent<KSprite> ();
		_rewardIcon.CollectionPath = "Atlases/Gameplay/Gameplay";
		_rewardIcon.SpritePath = "Reward";

		_rewardTitle = new GameObject ("Title").AddComponent<KText> ();
		_rewardTitle.FontPath = "Fonts/MyriadPro";
		_rewardTitle.FontSize = 30;
		_rewardTitle.Text = LangLibrary.GetText ("Quests.Reward");
		_rewardTitle.Color = Color.black;

		_icon.Load ();
		_timer.Load ();
		_text.Load ();
		_offset.Load ();
		_rewardIcon.Load ();
		_rewardTitle.Load ();



		// Builds the layout that matches the quest state found above.
		if (CurrentStatus == Status.ActiveQuest) {
			SetQuestView();
		}
		else {
			SetWaitingView();
		}

		// The background stays inactive until ShowAsync turns it on.
		_back.gameObject.SetActive (false);

		_button = new GameObject ("QuestButton").AddComponent<KSpriteButton>();
		_button.transform.parent = transform;
		_button.SortingOrder = ORDER;
		_button.CollectionPath = "Atlases/Gameplay/Gameplay";
		_button.NormalSpritePath = "QuestButton";
		_button.NormalColor = Palette.Red;
		_button.IsPressBounce = false;
		_button.Load();
		// Half the button's width to the left of the root, so its right edge touches the screen
		// edge; 138 units above the bottom of the screen.
		_button.transform.localPosition = new Vector3(-_button.Size.x / 2, -Help.ScreenCenter.y + 138, 0);


		// The tab toggles the panel.
		_button.OnPressed += delegate(object sender, EventArgs e) {
			if(this.IsHidden)
				this.Show();
			else
				this.Hide();
		};

		var flick = _button.gameObject.AddComponent<FlickGesture> ();
		// A flick that ends moving left counts as a tab press and toggles the panel too.
		flick.StateChanged += (object sender, GestureStateChangeEventArgs e) => {
			if(e.State == Gesture.GestureState.Ended) {
				if(flick.ScreenFlickVector.x < 0)
					_button.SimulatePress();
			}
		};

		_star = new GameObject ("Star").AddComponent<KSprite> ();
		_star.transform.parent = _button.transform;
		_star.transform.localPosition = new Vector3(0,0,-0.1f);
		_star.SortingOrder = ORDER;
		_star.CollectionPath = "Atlases/Gameplay/Gameplay";
		_star.SpritePath = "QuestStar";
		_star.Load();
	}

	/// <summary>
	/// Pushes a new order to the child parts. The null checks are needed because progress and
	/// reward parts exist only after the first SetQuestView, and the others only after Load.
	/// </summary>
	public override int SortingOrder {
		get {
			return base.SortingOrder;
		}
		set {
			if(_back != null)
				_back.SortingOrder = value;
			if(_panel != null)
				_panel.SortingOrder = value;
			if(_progress != null)
				_progress.SortingOrder = value;
			if(_rewardBack != null)
				_rewardBack.SortingOrder = value;
			if(_rewardText != null)
				_rewardText.SortingOrder = value;
			if(_rewardTitle != null)
				_rewardTitle.SortingOrder = value;

			base.SortingOrder = value;
		}
	}

	public Action OnBackButtonPressed {
		// The back button closes the panel.
		get { return () => Hide (); }
	}

	void Update()
	{
		// Status before any layout switch this frame. The new-quest block below uses it to skip a
		// frame in which the view was just rebuilt.
		var current = CurrentStatus;

		//Timer
		var spent = QuestManager.Instance.TimeLeft;
		// Casting TotalHours keeps hours past a day: 26 h 5 m 3 s shows as "26:05:03".
		_timer.Text = string.Format ("{0}:{1:00}:{2:00}", (int) spent.TotalHours, spent.Minutes, spent.Seconds);

		// Contract change
		if (QuestManager.Instance.CurrentQuest == null) {
			if(CurrentStatus == Status.ActiveQuest)
				SetWaitingView();
		}
		else {
			if(CurrentStatus == Status.Waiting)
				SetQuestView ();
		}

		// CurrentValue change
		if (_progress != null && _progress.gameObject.activeInHierarchy) {
			_progress.Text = GetProgressText();
		}

		// Quest Completed
		if (QuestManager.Instance.QuestCompleted) {
			CompleteQuest();
		}

		// The flag is cleared only on a frame that began and ended in the active layout. A quest
		// arriving during the waiting layout is therefore handled here one frame after
		// SetQuestView.
		if (QuestManager.Instance.NewQuestCreated &&
		    current == CurrentStatus && CurrentStatus == Status.ActiveQuest) {
			QuestManager.Instance.NewQuestCreated = false;

			_text.Text = string.Format(LangLibrary.GetText(QuestManager.Instance.CurrentQuest.Key), QuestManager.Instance.CurrentQuest.TargetValue);
			_rewardText.Text = string.Format("+{0} {1}", QuestManager.Instance.CurrentQuest.Reward, 
			                                 LangLibrary.GetNumeral(QuestManager.Instance.CurrentQuest.Reward, "Consul.OneAdvice", "Consul.FewAdvices", "Consul.ManyAdvices")
			                                 );

			_panel.Sort();
			// After re-sorting, the icon is nudged down 20 again, matching the shift applied at
			// the end of SetQuestView.
			_icon.transform.Translate(0, -20, 0);
		}
	}

	string GetProgressText()
	{
		// Uses the quest's localized separator if it has one, else "/".
		var txt = QuestManager.Instance.CurrentQuest.Separator != null ? LangLibrary.GetText (QuestManager.Instance.CurrentQuest.Separator) : "/";
		txt = "{0} " + txt + " {1}";

		// Both numbers are relative to StartingValue: starting 100, current 250 and target 600
		// pass 150 and 500 to Help.FormatMoney.
		return string.Format(txt, Help.FormatMoney(QuestManager.Instance.CurrentValue - QuestManager.Instance.StartingValue), Help.FormatMoney(QuestManager.Instance.TargetValue - QuestManager.Instance.StartingValue));
	}

	void CompleteQuest()
	{
		QuestManager.Instance.QuestCompleted = false;

		// Gold marks completion; the last reward sprite restores red.
		_back.Color = Palette.Gold;
		_button.NormalColor = Palette.Gold;

		_button.StopAllActions();
		Animations.ApplyColor (_button, Palette.Gold);

		// autoClose keeps IsHidden true so the user cannot dismiss the panel mid-sequence; the
		// stamp is added once the slide-in ends.
		Show (0, true, delegate {
		
			KSprite stamp = new GameObject("Stamp").AddComponent<KSprite> ();
			stamp.transform.parent = _back.transform;
			stamp.SortingOrder = ORDER;
			// The stamp is placed 15 right of and 50 below the description text, slightly in front
			// of it.
			stamp.transform.localPosition = _text.transform.localPosition + new Vector3(15, -50, -0.2f);

			stamp.CollectionPath = "Atlases/Gameplay/Gameplay";
			stamp.SpritePath = "Stamp";
			stamp.Load();

			Animations.Stamp(stamp, delegate {
				// One sprite per reward unit, started 0.5 s apart: a reward of 3 starts at 0, 0.5
				// and 1.0 s. Each fades while growing to scale 2, then resets colour and scale,
				// drops to the bottom centre, and is destroyed. With a reward of zero or less the
				// loop never runs, so nothing below hides the panel or clears the quest.
				for (int i = 0; i < QuestManager.Instance.CurrentQuest.Reward; i++) {

					var eff = new GameObject ("Effect").AddComponent<KSprite> ();
					eff.CollectionPath = "Atlases/Gameplay/Gameplay";
					eff.SpritePath = "ConsulButton";
					eff.SortingOrder = ORDER;
					eff.transform.position = this._rewardIcon.transform.position;
					eff.Load ();
					
					// Every sprite but the last just destroys itself; only the last one's final
					// step closes the panel.
					if(i != QuestManager.Instance.CurrentQuest.Reward - 1) {
						eff.RunAction (new ActionSequence(new ActionDelay (0.5f * i), new ActionColorTo (new Color (1, 1, 1, 0), 0.5f)));
						eff.RunAction (new ActionSequence(new ActionDelay (0.5f * i), new ActionScaleTo (2, 0.5f),new ActionCallFunc (delegate(IActionTarget fu) {
							eff.Color = new Color (1, 1, 1, 1);
							eff.transform.localScale = new Vector3(1, 1, 1);
						}), new ActionEaseExponentialIn(new ActionPositionDropTo (new Vector3 (Help.ScreenCenter.x, Help.TargetScreenZero.y - eff.Size.y * 0.5f, eff.transform.position.z), 0.5f, 2)), new ActionDelay(0.5f), new ActionCallFunc (delegate(IActionTarget fu) {
							GameObject.Destroy (eff.gameObject);
						})));
					}
					else {
						eff.RunAction (new ActionSequence(new ActionDelay (0.5f * i), new ActionColorTo (new Color (1, 1, 1, 0), 0.5f)));
						eff.RunAction (new ActionSequence(new ActionDelay (0.5f * i), new ActionScaleTo (2, 0.5f), new ActionCallFunc (delegate(IActionTarget fu) {
							eff.Color = new Color (1, 1, 1, 1);
							eff.transform.localScale = new Vector3(1, 1, 1);
						}), new ActionEaseExponentialIn(new ActionPositionDropTo (new Vector3 (Help.ScreenCenter.x, Help.TargetScreenZero.y - eff.Size.y * 0.5f, eff.transform.position.z), 0.5f, 2)), new ActionDelay(0.5f), new ActionCallFunc (delegate(IActionTarget fu) {

							// After the slide-out, values and colours are reset and CurrentQuest
							// is cleared. Update then switches to the waiting layout on a later
							// frame.
							Hide(delegate {
								QuestManager.Instance.StartingValue = 0;
								QuestManager.Instance.TargetValue = 0;

								GameObject.Destroy(stamp.gameObject);
								_back.Color = Palette.Red;
								_button.NormalColor = Palette.Red;
								Animations.ApplyColor (_button, Palette.Red);
								QuestManager.Instance.CurrentQuest = null;
								GameObject.Destroy (eff.gameObject);
							});
						})));
					}
				}
			});
		});
	}

	/// <summary>
	/// Rebuilds the stack for the time between quests: timer icon, wait message, black countdown
	/// and a 250-high spacer before the reward heading.
	/// </summary>
	void SetWaitingView()
	{
		CurrentStatus = Status.Waiting;

		_panel.Clear ();

		// Undoes the 0.7 scale applied by SetQuestView.
		_icon.transform.localScale = new Vector3(1, 1, 1);
		_icon.SpritePath = "Timer";

		_text.Text = LangLibrary.GetText ("Quests.Wait");
		_timer.Color = Color.black;

		// Progress and reward badge are hidden, not destroyed, so SetQuestView can reuse them.
		if (_progress != null ) {
			_progress.gameObject.SetActive(false);
		}

		_rewardIcon.SpritePath = "Reward";

		if (_rewardBack != null) {
			_rewardBack.gameObject.SetActive(false);
		}

		_offset.Height = 250;

		_panel.AddChild (_icon);
		_panel.AddChild (_text);
		_panel.AddChild (_timer);
		_panel.AddChild (_offset);
		_panel.AddChild (_rewardTitle);
		_panel.AddChild (_rewardIcon);

		_panel.Sort ();
	}

	/// <summary>
	/// Needs QuestManager.CurrentQuest to be set, since it reads its text key, target value and
	/// reward.
	/// </summary>
	void SetQuestView()
	{
		CurrentStatus = Status.ActiveQuest;

		_panel.Clear ();
		
		_icon.SpritePath = "Star";

		_text.Text = string.Format(LangLibrary.GetText(QuestManager.Instance.CurrentQuest.Key), QuestManager.Instance.CurrentQuest.TargetValue);
		
		_timer.Color = Color.white;

		// The progress text is created on the first active quest and reactivated after that.
		if (_progress == null) {
			_progress = new GameObject("Progress").AddComponent<KText>();
			_progress.FontPath = "Fonts/Rodchenko";
			_progress.FontSize = 40;
			_progress.Color = Color.black;
			_progress.Text = "0 / 0";
			_progress.MaxWidth = WIDTH - 32;
			
			_progress.Load ();
		}
		else {
			_progress.gameObject.SetActive(true);
		}

		_rewardIcon.SpritePath = "ConsulButton";

		_offset.Height = 100;

		// The reward badge and its text are created once as children of the reward icon; later
		// quests only update the text.
		if (_rewardBack == null) {
			_rewardBack = new GameObject ("Back").AddComponent<KSprite> ();
			_rewardBack.transform.parent = _rewardIcon.transform;
			_rewardBack.SortingOrder = ORDER;
			_rewardBack.CollectionPath = "Atlases/Gameplay/Gameplay";
			_rewardBack.SpritePath = "RewardBack";
			_rewardBack.Load ();
			// Placed 7 units right of the reward icon and 10 above its bottom edge.
			_rewardBack.transform.localPosition = new Vector3(7, _rewardIcon.Size.y * - 0.5f + 10, -0.1f);

			_rewardText = new GameObject("Reward").AddComponent<KText>();
			_rewardText.transform.parent = _rewardBack.transform;
			_rewardText.transform.localPosition = new Vector3(0, 0, -0.1f);
			// The label is rotated 7.74 degrees.
			_rewardText.transform.Rotate(new Vector3(0, 0, 7.74f));
			_rewardText.SortingOrder = ORDER;
			_rewardText.FontPath = "Fonts/Rodchenko";
			_rewardText.FontSize = 29;
			_rewardText.Text = string.Format("+{0} {1}", QuestManager.Instance.CurrentQuest.Reward
			                                                	, LangLibrary.GetNumeral(QuestManager.Instance.CurrentQuest.Reward, "Consul.OneAdvice", "Consul.FewAdvices", "Consul.ManyAdvices"));
			_rewardText.Color = Color.black;


			_rewardText.Load();
		}
		else {
			_rewardBack.gameObject.SetActive(true);
			_rewardText.Text = string.Format("+{0} {1}", QuestManager.Instance.CurrentQuest.Reward
			                                                	, LangLibrary.GetNumeral(QuestManager.Instance.CurrentQuest.Reward, "Consul.OneAdvice", "Consul.FewAdvices", "Consul.ManyAdvices"));
		}

		_panel.AddChild (_icon);
		_panel.AddChild (_timer);
		_panel.AddChild (_text);
		_panel.AddChild (_progress);
		_panel.AddChild (_offset);
		_panel.AddChild (_rewardTitle);
		_panel.AddChild (_rewardIcon);
		// The stack is sorted before the icon is scaled and moved, so those two changes stay in
		// place until the next sort.
		_panel.Sort ();
		
		_icon.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
		_icon.transform.Translate(0, -20, 0);
	}

	/// <summary>
	/// Reapplies localized strings after a language change. The reward line is touched only when a
	/// quest exists.
	/// </summary>
	public void UpdateLocalization() {
		_text.Text = (QuestManager.Instance.CurrentQuest == null) ? LangLibrary.GetText ("Quests.Wait") : string.Format(LangLibrary.GetText(QuestManager.Instance.CurrentQuest.Key), QuestManager.Instance.CurrentQuest.TargetValue);

		if(QuestManager.Instance.CurrentQuest != null) {
			_rewardText.Text = string.Format("+{0} {1}", QuestManager.Instance.CurrentQuest.Reward, 
			                                                LangLibrary.GetNumeral(QuestManager.Instance.CurrentQuest.Reward, "Consul.OneAdvice", "Consul.FewAdvices", "Consul.ManyAdvices"));
		}
		_rewardTitle.Text = LangLibrary.GetText ("Quests.Reward");
	}

	/// <summary>
	/// Frees the back-button slot and disables the tap collider. It then slides the root back to
	/// the edge in 0.3 s with an overshooting ease.
	/// </summary>
	public void Hide(Action callBack = null)
	{
		BackButtonHelper.Instance.Free (this);

		IsHidden = true;
		_collider.enabled = false;
		// Cancels any slide-in still running so the two moves do not fight.
		StopAllActions();
		RunAction(new ActionSequence( 
		                             new ActionEaseBackIn(new ActionPositionTo(new Vector3(Help.TargetScreenMax.x, Help.ScreenCenter.y, 0), 0.3f), 1.70158f),
		                             new ActionCallFunc(delegate(IActionTarget fu) {

			// The callback runs before the background is deactivated.
			if (callBack != null) 
				callBack();

			_back.gameObject.SetActive(false);

		})));
	}

	public void Show(float delay = 0, bool autoClose = false, Action callBack = null)
	{
		// Runs as a coroutine because activation, sorting and the optional delay need frame and
		// time waits.
		StartCoroutine (ShowAsync (delay, autoClose, callBack));
	}

	IEnumerator ShowAsync(float delay, bool autoClose, Action callBack) {
		_back.gameObject.SetActive (true);
		// The stack is sorted only after the end of the frame in which the background was
		// reactivated.
		yield return new WaitForEndOfFrame ();
		_panel.Sort ();

		if (delay > 0) {
			yield return new WaitForSeconds (delay);
		}

		// The back button is registered only after the delay has passed.
		BackButtonHelper.Instance.Add (this);

		if(!autoClose)
			IsHidden = false;

		_collider.enabled = true;
		StopAllActions();
		// Moves the root left by WIDTH so the 320-wide strip lands on screen.
		RunAction(new ActionSequence(new ActionEaseBackIn(new ActionPositionTo(new Vector3(Help.TargetScreenMax.x - WIDTH, Help.ScreenCenter.y, 0), 0.3f), 1.70158f),
		                             new ActionCallFunc(delegate(IActionTarget fu) {
			// A one-time tutorial step is shown when the slide-in finishes, and the player flag is
			// cleared so it does not repeat.
			if(Player.RealPlayer.IsQuestTutorial) {
				Player.RealPlayer.IsQuestTutorial = false;
				TutorialControl.Instance.AddStep(LangLibrary.GetText("Tutorial.Quests"), LangLibrary.GetTutorial("dictator_tutorial_17"));
			}

			if (callBack != null) 
				callBack();

		})));
	}

	public void FadeOutButton() {
		_button.StopAllActions ();
		// Fades to transparent while keeping the current tint; the button is disabled at once, not
		// after the fade.
		_button.RunAction (new ActionColorTo (new Color (_button.Color.r, _button.Color.g, _button.Color.b, 0), 0.5f));
		_button.State = KButton.KButtonState.Disabled;

		_star.RunAction (new ActionColorTo (new Color (1, 1, 1, 0), 0.5f));
	}

	public void FadeInButton() {
		_button.StopAllActions ();
		_button.RunAction (new ActionColorTo (new Color (_button.Color.r, _button.Color.g, _button.Color.b, 1), 0.5f));
		_button.State = KButton.KButtonState.Normal;

		_star.RunAction (new ActionColorTo (new Color (1, 1, 1, 1), 0.5f));
	}

	/// <summary>
	/// Moves the button past the right edge with no animation. The IsButtonHidden guard makes
	/// repeat calls do nothing.
	/// </summary>
	public void HideButtonImmediately()
	{
		if (IsButtonHidden)
			return;

		IsButtonHidden = true;

		// Adding half the width puts the whole button past the edge.
		_button.transform.position = new Vector3 (Help.TargetScreenMax.x + _button.Size.x / 2, _button.transform.position.y, -0.1f);
	}

	public void HideButton()
	{
		if (IsButtonHidden)
			return;

		IsButtonHidden = true;
		_button.StopAllActions ();
		// Disabled during the 0.5 s slide, then set back to Normal once it is off-screen.
		_button.State = KButton.KButtonState.Disabled;

		_button.RunAction (new ActionSequence (new ActionEaseExponentialIn(new ActionPositionTo(Help.TargetScreenMax.x + _button.Size.x / 2, _button.transform.position.y, 0, 0.5f)), 
		       new ActionCallFunc (delegate(IActionTarget fu) {
			_button.State = KButton.KButtonState.Normal;
		})));
	}

	/// <summary>
	/// Slides the button back to the edge after an optional delay with a bounce, disabled until it
	/// arrives. It only acts if the button was hidden.
	/// </summary>
	public void ShowButton(float delay = 0)
	{
		if (!IsButtonHidden)
			return;

		IsButtonHidden = false;
		_button.StopAllActions ();
		_button.State = KButton.KButtonState.Disabled;
		// Restores the star's opacity in case FadeOutButton cleared it.
		_star.Color = new Color (1, 1, 1, 1);


		_button.RunAction (new ActionSequence (new ActionDelay (delay), new ActionEaseBounceOut(new ActionPositionTo(Help.TargetScreenMax.x - _button.Size.x / 2, _button.transform.position.y, 0, 0.5f)), 
		                                       new ActionCallFunc (delegate(IActionTarget fu) {
			_button.State = KButton.KButtonState.Normal;
		})));
	}
	
	/// <summary>
	/// ActiveQuest means the quest layout is built; Waiting means the countdown layout is.
	/// </summary>
	public enum Status {
		ActiveQuest,
		Waiting
	}
}
