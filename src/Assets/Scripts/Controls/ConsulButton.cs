/*
 * Builds the consul button: a sprite button with a gold counter badge. Pressing it either asks to
 * spend one consul or offers to buy more. Load sets the sprite paths, wires the press handler,
 * creates the badge sprite and its text child, and adds ConsulUpdater before calling base.Load.
 * State, Layer, SortingOrder and Color pass their changes on to the badge, so the badge exists
 * only once Load has run.
 */
using System;
using Action = System.Action;
using Alpha;
using UnityEngine;
using uxLib;

public class ConsulButton:KSpriteButton {
	private KSprite _icon;
	private KText _counter;

		public ConsulButton() {
		}

		public bool IsShown { get; set; }

		public override KButton.KButtonState State {
			get {
				return _state;
			}
			set {
				_state = value;
				// Disabled swaps to the inactive sprite and greys the badge; every other state
				// uses the normal sprite and gold. The null check covers State being set before
				// Load has created the badge.
				if(_state == KButton.KButtonState.Disabled) {
					_sprite.SetSprite(_data, DisabledSpritePath);
					if(_icon != null)
						_icon.Color = Palette.MiddleGray;
				} else {
					_sprite.SetSprite(_data, NormalSpritePath);
					if(_icon != null)
						_icon.Color = Palette.Gold;
				}
			}
		}

		public override int SortingOrder {
			get{ return base.SortingOrder; }
			set {
				base.SortingOrder = value;
				// The badge and counter exist only after Load, so before that only the base value
				// changes.
				if(_isLoaded) {
					_icon.SortingOrder = value;
					_counter.SortingOrder = value;
				}
			}
		}

		public override int Layer {
			get { return base.Layer; }
			set {
				base.Layer = value;
				if(_isLoaded) {
					_icon.Layer = value;
					_counter.Layer = value;
				}
			}
		}

		public override void Load() {
		CollectionPath = "Atlases/Gameplay/Gameplay";
		NormalSpritePath = "ConsulButton";
		DisabledSpritePath = "ConsulButtonInactive";
		OnPressed += (sender, e) => {
				// With consuls left, the player confirms spending one; at zero, a purchase dialog
				// opens instead.
				if(Player.RealPlayer.Consul > 0)
				{
					SceneController.Instance.DialogsPool.ShowDialog(Dialogs.UseConsulDialog(res => {
						if(!res.IsPositive) return;
						// Touch input stays off until other code turns it back on, such as
						// AudienceFactions.AnimateIn.
						SceneController.Instance.TouchEnabled = false;
						Gameplay.Instance.Consul.State = KButton.KButtonState.Disabled;
						Player.RealPlayer.Consul--;
						Player.RealPlayer.ConsulUsed++;
						AchievementProgress.IncreaseBy("Brain", 1);
						// During the consul tutorial, unless the question tutorial is still
						// running, two steps are queued. The first clears the consul tutorial
						// flag; the second shows quest button 0 and the oil derrick.
						if(Player.RealPlayer.IsConsulTutorial && !Player.RealPlayer.IsQuestionTutorial) {
							TutorialControl.Instance.AddStep(LangLibrary.GetText("Tutorial.ConsulYay"), LangLibrary.GetTutorial("dictator_tutorial_11"), delegate {
								Player.RealPlayer.IsConsulTutorial = false;
							});
							TutorialControl.Instance.AddStep(
								LangLibrary.GetText("Tutorial.ThatIsAll"),
								LangLibrary.GetTutorial("dictator_tutorial_15"), delegate {
									QuestControl.Instance.ShowButton(0);
									Gameplay.Instance.OilDerrick.Show();
								});
						}
					}));
				}
				else {
					SceneController.Instance.DialogsPool.ShowDialog(Dialogs.BuyConsulDialog());
				}
		};
		_icon = new GameObject("CounterBack").AddComponent<KSprite>();
		_icon.transform.parent = gameObject.transform;
		_icon.CollectionPath = "Atlases/Gameplay/Gameplay";
		_icon.SpritePath = "ConsulCounter";
			_icon.Color = Palette.Gold;
			_icon.transform.localPosition = new Vector3(50f, -45f, -0.1f);
			_counter = new GameObject("Counter").AddComponent<KText>();
			// The counter is parented to the badge so it moves with it; its offset of (-1, -2) is
			// relative to the badge centre.
			_counter.transform.parent = _icon.gameObject.transform;
			_counter.FontPath = "Fonts/Rodchenko";
			_counter.HorizontalAlignment = TextLabel.HorizontalAlignment.Center;
			_counter.VerticalAlignment = TextLabel.VerticalAlignment.Center;
			_counter.FontSize = 40;
            _counter.Color = Color.black;
			_counter.transform.localPosition = new Vector3(-1f, -2f, -0.1f);
			gameObject.AddComponent<ConsulUpdater>();
			base.Load();
		}

		public void Show() {
			IsShown = true;
			Animations.VerticalFlipIn(this, 0f);
		}

		public void Hide(Action callBack = null) {
			IsShown = false;
			Animations.VerticalFlipOut(this, 0f, false, callBack);
		}

		public override Color Color {
			get {
				return base.Color;
			}
			set {
				// Only the alpha of the new value is used, and each part keeps its own RGB. So a
				// fade leaves the gold badge and black counter tinted as before.
				base.Color = new Color(base.Color.r, base.Color.g, base.Color.b, value.a);
				_icon.Color = new Color(_icon.Color.r, _icon.Color.g, _icon.Color.b, value.a);
				_counter.Color = new Color(_counter.Color.r, _counter.Color.g, _counter.Color.b, value.a);
			}
		}

}
