/*
 * Builds the audience screen: a consul header over a grid of faction buttons, from which the
 * player picks one faction to receive. Load lays the buttons out in rows of three and disables the
 * faction heard last. It then checks the reputation achievements and the all-jailed revolution,
 * may start the oil tutorial, and records the Audience state in the session. Pressing a faction
 * updates its audience counts and hands off to Destroy. Destroy flips the other buttons away,
 * card-flips the chosen one, then shows its splash. Close removes the screen without a choice.
 */
using System;
using Action = System.Action;
using Alpha;

using UnityEngine;
using System.Collections.Generic;
using uxLib.Analytics;

public class AudienceFactions:KGUI {
	public const int MARGIN = 2;
	private const int IN_ROW = 3;
	private ConsulHeader _header;
	private FactionButton[] _items;
	public Action OnPreviewClose;

	public AudienceFactions() {
	}

	public override void Load() {
		_header = new GameObject("Header").AddComponent<ConsulHeader>();
		_header.transform.parent = transform;
		_header.transform.localPosition = new Vector3(0f,340f,-1f);
		_header.Text = LangLibrary.GetText("Game.Audience");
		_header.Load();
		_items = new FactionButton[Factions.Instance.All.Length];

		// There are two rows only when there are more than three factions; the first row sits 102
		// above the centre and the second 102 below.
		float yOffset = Factions.Instance.All.Length > IN_ROW? 102f : 0f;
		float xOffset = 0f;
		bool checkFactionsForAchievementsCategoryHitler = true;
		bool checkFactionsForAchievementsCategoryAllGold = true;
		bool checkFactionsForRevolution = true;
		bool loadSecurity = false;
		// i walks the buttons and j counts within the row. Each row starts at x = 0 or -102, then
		// alternates: a negative x mirrors to positive, and a non-negative x jumps to -x - 204.
		// For six factions both rows get 0, -204, 204, which places the buttons centre, left,
		// right.
		for(int i = 0, j = 0; i < Factions.Instance.All.Length; i++, j++) {
			if(j == 0) {
				if(Factions.Instance.All.Length <= IN_ROW && (Factions.Instance.All.Length % 2) == 0
					|| Factions.Instance.All.Length > IN_ROW && i == 0)
				{
					xOffset = (Factions.Instance.All.Length - IN_ROW)%2==0? -102f: 0f;
				}
			} else {
				if(j == IN_ROW) {
					j = 0;
					if((Factions.Instance.All.Length - IN_ROW)%2 == 0)
					{
						xOffset = -102f;
					}
					else
					{
						xOffset = 0;
					}
				} else if(xOffset < 0) {
					xOffset = -xOffset;
				} else {
					xOffset = -xOffset - 200f - MARGIN * 2f;
				}
			}
			// Factions.ORDER maps display slot i to an index in Factions.Instance.All.
			var faction = Factions.Instance.All[Factions.ORDER[i]];
			if(faction.ActiveDisorder != null)
				Debug.LogFormat("Faction: {0}, disorder: {1}, {2} turns left!", faction.Name, faction.ActiveDisorder.Name, faction.ActiveDisorder.TurnsLeft);

			// An active Attempt disorder on any faction makes the security purchase button
			// eligible below.
			if(faction.ActiveDisorder != null && faction.ActiveDisorder.Type == Disorder.Types.Attempt)
				loadSecurity = true;

			_items[i] = new GameObject(faction.Name).AddComponent<FactionButton>();
			_items[i].transform.parent = transform;
			_items[i].transform.localPosition = new Vector3(xOffset, i >= IN_ROW? -yOffset : yOffset, 0f);
			_items[i].Load(faction);
			_items[i].OnPressed += (sender, e) => {
				Gameplay.Instance.DestroyAdditionalButton();

				var btn = sender as FactionButton;
				btn.State = KButton.KButtonState.Disabled;

				if(OnPreviewClose != null)
					OnPreviewClose();

				AchievementProgress.IncreaseBy("Thinker", 1);

				if(GameSession.Current.Turns == 1)
					uxFlurry.Instance.LogEvent("Gameplay_FirstFraction", "Name", btn.Faction.KeyName);

				// The current and total audience counts for the faction each rise by one. The
				// faction is stored as the last audience faction, which the next Load disables.
				Player.RealPlayer.SetAudienceCount(btn.Faction, Player.RealPlayer.GetAudienceCount(btn.Faction) + 1);
				Player.RealPlayer.SetTotalAudienceCount(btn.Faction, Player.RealPlayer.GetTotalAudienceCount(btn.Faction) + 1);
				GameSession.Current.LastAudienceFaction = btn.Faction;

				Destroy(btn, delegate { Gameplay.Instance.ShowSplash(btn.Faction, btn.Icon); });
			};

			// The faction heard last starts disabled and is shown flipped inactive.
			if(GameSession.Current.LastAudienceFaction == faction)
			{
				_items[i].State = KButton.KButtonState.Disabled;
				_items[i].FlipInactive();
			}

			// These flags stay true only if every faction passes: all reputations at most 3, all
			// above 10, or no button enabled, respectively. They are read after the loop.
			checkFactionsForAchievementsCategoryHitler &= (_items[i].Faction.Reputation <= 3);
			checkFactionsForAchievementsCategoryAllGold &= (_items[i].Faction.Reputation > 10);
			checkFactionsForRevolution &= (_items[i].State == KButton.KButtonState.Disabled);
		}

        if (checkFactionsForAchievementsCategoryHitler)
            AchievementProgress.IncreaseBy("Hitler", 1);

        if (checkFactionsForAchievementsCategoryAllGold)
            AchievementProgress.IncreaseBy("AllGold", 1);

        // If no faction button is enabled, the revolution dialog opens with reason AllJailed.
        if (checkFactionsForRevolution)
            SceneController.Instance.DialogsPool.ShowDialog(RevolutionDialog.Show(true, RevolutionReason.AllJailed, null));

		base.Load();
		Gameplay.Instance.RootControl = this;
		AnimateIn();

		if(!Player.RealPlayer.IsMainTutorial && !Player.RealPlayer.IsConsulTutorial
		   && Player.RealPlayer.OilUpdateTutorial)
		{
			// During the oil tutorial, all faction buttons stay disabled until the oil derrick is
			// pressed. OilTutorialHandler then re-enables them, removes the tutorial hand and
			// unsubscribes itself. The flag is cleared here so the step runs once.
			DisableAllButtons();
			Gameplay.Instance.OilDerrick.OnPressed += OilTutorialHandler;
			TutorialControl.Instance.AddStep(LangLibrary.GetText("Tutorial.OilUpdate"), LangLibrary.GetTutorial("dictator_tutorial_27"),
			                                 null, Gameplay.Instance.OilDerrick.gameObject.transform.position + new Vector3(0f, Gameplay.Instance.OilDerrick.Size.y * 0.5f, 0f), true);
			Player.RealPlayer.OilUpdateTutorial = false;
		}

		GameSession.Current.State =
			new GameState { Type = GameState.State.Audience, Values = new Dictionary <string, SerializableValue>() };

		// The security button is offered only with a pending attempt, no security bought yet and
		// at least 500000 money. The outcome is stored under LoadSecurityButton either way.
		if(loadSecurity && !GameSession.Current.SecurityBought && GameSession.Current.Money >= 500000)
		{
			Gameplay.Instance.LoadBuySecurityButton();
			GameSession.Current.State.Values.Add("LoadSecurityButton", true);
		}
		else
			GameSession.Current.State.Values.Add("LoadSecurityButton", false);
		AdHelper.ShowStagedInterstitial(1);
	}

	private void OilTutorialHandler(object sender, System.EventArgs e)
	{
		EnableAllButtons();

		Animations.DestroyHand(TutorialHand.Instance);
		Gameplay.Instance.OilDerrick.OnPressed -= OilTutorialHandler;
	}

	private void AnimateIn() {
		foreach(var item in _items)
			Animations.VerticalFlipIn(item);
		SceneController.Instance.TouchEnabled = true;
	}

	public void DisableAllButtons()
	{
		foreach(var item in _items)
			item.State = KButton.KButtonState.Disabled;
	}

	public void EnableAllButtons()
	{
		foreach(var item in _items)
			item.State = KButton.KButtonState.Normal;
	}


	/// <summary>
	/// The chosen button's actions are stopped and the header fades out. When the card flip
	/// finishes, the callback runs first and the whole view is destroyed after it. Midway through
	/// the flip, the icon switches to the big-icon atlas at 0.7 scale, its status is hidden and the
	/// fold sound plays.
	/// </summary>
	private void Destroy(FactionButton target, Action callBack = null) {
		target.StopAllActions();
		_header.AnimateOut();
		foreach(var item in _items) {
			if(item != target)
				Animations.VerticalFlipOut(item);
		}

		Animations.CardFlip(target, 0.5f, () => {
			if(callBack != null)
				callBack();
			Destroy(gameObject);
		}, () => {
			target.Icon.CollectionPath = "Atlases/BigIcons/BigIcons";
			target.Icon.ReloadSprite();
			target.Icon.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
			if(target.Status != null)
				target.Status.gameObject.SetActive(false);
			SoundManager.Instance.PlaySfx("Audio/SFX/ui_icon_big_fold", false);
		});
	}

	public override void Close(Action callBack) {
		_header.AnimateOut();
		// One randomly chosen button is flipped out separately from the rest; its completion
		// callback runs callBack and then destroys the view.
		var targetToStay = Help.Random.Next(0, _items.Length);
		var item = _items[targetToStay];
		for(int j = 0; j < _items.Length; j++) {
			if(j != targetToStay)
				Animations.VerticalFlipOut(_items[j]);
		}
		Animations.VerticalFlipOut(item, 0.5f, true, () => {
			if(callBack != null)
				callBack();
			Destroy(gameObject);
		});

	}
}
