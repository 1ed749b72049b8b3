/*
 * Builds a settings popup in code. Show creates the object and calls Load, which creates the
 * title, two language buttons, a sound panel with mute toggles, a graphics panel with a quality
 * toggle, an OK button and a version label. Load then stacks these top to bottom and sizes the red
 * background to fit. Each animated element is stored in _targets with a flag that picks its flip
 * direction, and AnimateIn and AnimateOut walk that dictionary with a 0.05 s stagger. OK raises
 * OnCloseHandler, whose OnClose handler starts AnimateOut; the base Dialog close runs only when
 * the background's flip-out completes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using uxLib;
using System.Linq;
using SmartLocalization;
using Alpha;
using static Alpha.Player;

public class SettingsDialog : Dialog {

	/// <summary>
	/// OFFSET is the gap between stacked rows and between paired buttons; LANG_BORDER is the
	/// padding added around each flag icon.
	/// </summary>
	public const float OFFSET = 40;
	public const float LANG_BORDER = 16;

	private RectMesh _back;
	
	private KText _title;
	private KComboButton _ruButton;
	private KComboButton _enButton;
	
	private RectMesh _musicBack;
	private SettingsButton _sfxButton;
	private SettingsButton _bgmButton;
	private KText _sfxLabel;
	private KText _bgmLabel;
	
	private RectMesh _graphicBack;
	private KSprite _effectsLogo;
	private KText _effectsLabel;
	private KSimpleButton _effectsButton;

	private KSimpleButton _okButton;
	
	/// <summary>
	/// Maps each animated element to a flip flag. True means it starts at zero x scale and uses
	/// VerticalFlipIn/Out; false means zero y scale and HorizontalFlipIn/Out. Adding the same
	/// target twice would throw.
	/// </summary>
	private Dictionary<IActionTarget, bool> _targets;
	
	public SettingsDialog () {
		
	}
	
	/// <summary>
	/// Load runs before CallBack is assigned, so onClose is stored only after the whole dialog is
	/// built.
	/// </summary>
	public static SettingsDialog Show (System.Action onClose = null) {
		SettingsDialog s = new GameObject ("SettingsPopup").AddComponent<SettingsDialog> ();
		s.Load ();
		s.CallBack = onClose;
		return s;
	}

	public void Load () {
		// Lets the OK button's OnCloseHandler invocation reach OnClose and start the exit
		// animation.
		OnCloseHandler += OnClose;
		
		_targets = new Dictionary<IActionTarget, bool>();
		
		gameObject.layer = 8;
		
		_back = gameObject.AddComponent<RectMesh> ();
		_back.SortingOrder = 1;
		
		_title = new GameObject ("Title").AddComponent<KText> ();
		_title.gameObject.layer = 8;
		_title.transform.parent = transform;
		_title.transform.localPosition = new Vector3 (0, 0, 0);
		_title.SortingOrder = 1;
		_title.FontPath = "Fonts/Rodchenko";
		_title.FontSize = 40;
		_title.Color = Color.white;
		_title.Text = LangLibrary.GetText ("Settings.Title");
		_title.MaxWidth = 350;
		_title.Load ();
		_targets.Add (_title, false);
		
		_ruButton = new GameObject ("RU").AddComponent<KComboButton> ();
		_ruButton.transform.parent = transform;
		_ruButton.transform.localPosition = new Vector3 (0, 0, 0);
		_ruButton.gameObject.layer = 8;
		_ruButton.SortingOrder = 1;
		_ruButton.NormalColor = Palette.DarkRed;
		_ruButton.PressedColor = Palette.Gold;
		_ruButton.IconName = "Ru";
		_ruButton.CollectionPath = "Atlases/Settings/Settings";
		// The flag buttons form a radio pair. KComboButton keeps itself Pressed, so each handler
		// clears the other button, stores the locale on the player, switches the language manager
		// and rewrites the visible texts.
		_ruButton.OnPressed += delegate {
			_enButton.State = KButton.KButtonState.Normal;
			RealPlayer.Language = "ru-RU";
			LanguageManager.Instance.ChangeLanguage (RealPlayer.Language);
			
			UpdateMessage ();
		};
		
		_enButton = new GameObject ("EN").AddComponent<KComboButton> ();
		_enButton.transform.parent = transform;
		_enButton.transform.localPosition = new Vector3 (0, 0, 0);
		_enButton.gameObject.layer = 8;
		_enButton.SortingOrder = 1;
		_enButton.NormalColor = Palette.DarkRed;
		_enButton.PressedColor = Palette.Gold;
		_enButton.IconName = "En";
		_enButton.CollectionPath = "Atlases/Settings/Settings";
		_enButton.OnPressed += delegate {
			_ruButton.State = KButton.KButtonState.Normal;
			RealPlayer.Language = "en-US";
			LanguageManager.Instance.ChangeLanguage (RealPlayer.Language);
			
			UpdateMessage ();
		};
		
		// Set before Load so that KComboButton.Load paints the current language's button with
		// PressedColor; any language other than ru-RU selects EN.
		if (RealPlayer.Language == "ru-RU") {
			_ruButton.State = KButton.KButtonState.Pressed;
		} else {
			_enButton.State = KButton.KButtonState.Pressed;
		}
		
		_ruButton.Load ();
		// Sized only after Load, when the icon exists; a 64x64 icon gives an 80x80 button.
		_ruButton.Size = _ruButton.Icon.Size + new Vector3 (LANG_BORDER, LANG_BORDER);
		_targets.Add (_ruButton, true);
		
		_enButton.Load ();
		_enButton.Size = _enButton.Icon.Size + new Vector3 (LANG_BORDER, LANG_BORDER);
		_targets.Add (_enButton, true);

		_musicBack = new GameObject ("MusickBack").AddComponent<RectMesh> ();
		_musicBack.transform.parent = transform;
		_musicBack.SortingOrder = 1;
		_musicBack.gameObject.layer = 8;
		_musicBack.transform.localPosition = new Vector3 (0, 0, 0);
		_musicBack.Build (new Vector3 (Help.TargetScreenSize.x * 0.8f, 200, 0), Palette.Gold);
		_targets.Add (new ActionTransformTarget (_musicBack.transform), false);
		
		_sfxButton = new GameObject ("Sfx").AddComponent<SettingsButton> ();
		_sfxButton.transform.parent = _musicBack.transform;
		_sfxButton.transform.localPosition = new Vector3 (0, 0, 0);
		_sfxButton.SortingOrder = 1;
		_sfxButton.gameObject.layer = 8;
		_sfxButton.CollectionPath = "Atlases/Settings/Settings";
		_sfxButton.NormalSpritePath = "SFX";
		// Pressing toggles the mute flag; the Pressed state, set below after Load, shows the muted
		// state when the dialog opens.
		_sfxButton.OnPressed += delegate {
			SoundManager.Instance.MuteSfx = !SoundManager.Instance.MuteSfx;
		};
		_sfxButton.Load ();
		if (SoundManager.Instance.MuteSfx) {
			_sfxButton.State = KButton.KButtonState.Pressed;
		}
		_targets.Add (_sfxButton, true);
		
		_sfxLabel = new GameObject ("SfxLabel").AddComponent<KText> ();
		_sfxLabel.gameObject.layer = 8;
		_sfxLabel.transform.parent = _musicBack.transform;
		_sfxLabel.transform.localPosition = new Vector3 (0, 0, 0);
		_sfxLabel.SortingOrder = 1;
		_sfxLabel.FontPath = "Fonts/MyriadPro";
		_sfxLabel.FontSize = 30;
		_sfxLabel.Color = Color.black;
		_sfxLabel.Text = LangLibrary.GetText ("Settings.SFX");
		_sfxLabel.Load ();
		_targets.Add (_sfxLabel, false);

		_bgmButton = new GameObject ("Bgm").AddComponent<SettingsButton> ();
		_bgmButton.transform.parent = _musicBack.transform;
		_bgmButton.transform.localPosition = new Vector3 (0, 0, 0);
		_bgmButton.SortingOrder = 1;
		_bgmButton.gameObject.layer = 8;
		_bgmButton.CollectionPath = "Atlases/Settings/Settings";
		_bgmButton.NormalSpritePath = "BGM";
		_bgmButton.OnPressed += delegate {
			SoundManager.Instance.MuteMusic = !SoundManager.Instance.MuteMusic;
		};
		_bgmButton.Load ();
		if (SoundManager.Instance.MuteMusic) {
			_bgmButton.State = KButton.KButtonState.Pressed;
		}
		_targets.Add (_bgmButton, true);
		
		_bgmLabel = new GameObject ("SfxLabel").AddComponent<KText> ();
		_bgmLabel.gameObject.layer = 8;
		_bgmLabel.transform.parent = _musicBack.transform;
		_bgmLabel.transform.localPosition = new Vector3 (0, 0, 0);
		_bgmLabel.SortingOrder = 1;
		_bgmLabel.FontPath = "Fonts/MyriadPro";
		_bgmLabel.FontSize = 30;
		_bgmLabel.Color = Color.black;
		_bgmLabel.Text = LangLibrary.GetText ("Settings.BGM");
		_bgmLabel.Load ();

		_targets.Add (_bgmLabel, false);
		
		_graphicBack = new GameObject ("GraphicBack").AddComponent<RectMesh> ();
		_graphicBack.transform.parent = transform;
		_graphicBack.SortingOrder = 1;
		_graphicBack.gameObject.layer = 8;
		_graphicBack.transform.localPosition = new Vector3 (0, 0, 0);
		_graphicBack.Build (new Vector3 (Help.TargetScreenSize.x * 0.8f, 200, 0), Palette.LightTeal);
		_targets.Add (new ActionTransformTarget (_graphicBack.transform), false);
		
		_effectsLogo = new GameObject ("EffectLogo").AddComponent<KSprite> ();
		_effectsLogo.transform.parent = _graphicBack.transform;
		_effectsLogo.SortingOrder = 1;
		_effectsLogo.gameObject.layer = 8;
		_effectsLogo.transform.localPosition = new Vector3 (0, 0, 0);
		_effectsLogo.CollectionPath = "Atlases/Settings/Settings";
		_effectsLogo.SpritePath = "Logo";
		_effectsLogo.Load ();
		_targets.Add (_effectsLogo, true);
		
		_effectsLabel = new GameObject ("GraphicLabel").AddComponent<KText> ();
		_effectsLabel.transform.parent = _graphicBack.transform;
		_effectsLabel.gameObject.layer = 8;
		_effectsLabel.transform.localPosition = new Vector3 (0, 0, 0);
		_effectsLabel.SortingOrder = 1;
		_effectsLabel.FontPath = "Fonts/MyriadPro";
		_effectsLabel.FontSize = 25;
		_effectsLabel.Color = Color.black;
		_effectsLabel.Text = LangLibrary.GetText ("Settings.Graphic");
		_effectsLabel.MaxWidth = 350;
		_effectsLabel.Load ();
		_targets.Add (_effectsLabel, false);
		
		_effectsButton = new GameObject ("GraphicButton").AddComponent<KSimpleButton> ();
		_effectsButton.transform.parent = _graphicBack.transform;
		_effectsButton.gameObject.layer = 8;
		_effectsButton.transform.localPosition = new Vector3 (0, 0, 0);
		_effectsButton.SortingOrder = 1;
		_effectsButton.FontPath = "Fonts/MyriadPro";
		_effectsButton.FontSize = 30;
		_effectsButton.TextOffsetY = 5;
		_effectsButton.Size = new Vector3 (150, OFFSET);
		// UpdateEffectButton uses Label, which KButton.Load creates only because FontPath is set
		// above.
		_effectsButton.Load ();
		UpdateEffectButton ();
		
		// Flips the stored graphics flag at once; the button's colour and text change through
		// UpdateEffectButton, which is passed as the flip animation's callback.
		_effectsButton.OnPressed += delegate {
			RealPlayer.SimpleGraphic = !RealPlayer.SimpleGraphic;
			Animations.HorizontalFlip (_effectsButton, UpdateEffectButton);
		};
		_targets.Add (_effectsButton, false);
		
		_okButton = new GameObject ("Ok").AddComponent<KSimpleButton> ();
		_okButton.gameObject.layer = 8;
		_okButton.gameObject.transform.parent = transform;
		_okButton.transform.localPosition = new Vector3 (0, 0, 0);
		_okButton.SortingOrder = 1;
		_okButton.FontPath = "Fonts/Rodchenko";
		_okButton.FontSize = 29;
		_okButton.Text = "OK";
		_okButton.Size = KSimpleButton.DEFAULT_SIZE;
		_okButton.NormalColor = Color.black;
		_okButton.TextColor = Color.white;
		_okButton.Load ();
		
		_okButton.OnPressed += delegate {
			OnCloseHandler.Invoke (DialogArgs.Yes);
		};
		
		_targets.Add (_okButton, false);

		// EN shares RU's row, so only one language-button height is counted, plus a fixed 200.
		float height = _title.Size.y + _ruButton.Size.y + _musicBack.Size.y + _graphicBack.Size.y + _okButton.Size.y + 200;

		// Every element was left at its parent's origin; now that sizes are known, each row is
		// moved down from the row above by half of both heights plus OFFSET. For the title, height
		// 800 and a title height of 50 give y = (800 - 50) * 0.5 - 40 = 335.
		_title.transform.Translate (0, (height - _title.Size.y) * 0.5f - OFFSET, -1);
		// Each button shifts by half the other's width plus half OFFSET, leaving an OFFSET gap
		// between their edges; two 80-wide buttons land at x = -60 and x = 60.
		_ruButton.transform.Translate ((_enButton.Size.x + OFFSET) * -0.5f, _title.transform.localPosition.y - (_title.Size.y + _ruButton.Size.y) * 0.5f - OFFSET, -1);
		_enButton.transform.Translate ((_ruButton.Size.x + OFFSET) * 0.5f, _ruButton.transform.localPosition.y, -1);
		_musicBack.transform.Translate (0, _ruButton.transform.localPosition.y - (_musicBack.Size.y + _ruButton.Size.y) * 0.5f - OFFSET, -1);
		
		// The sound buttons straddle the panel centre, each raised by half its label's height plus
		// 5. Each label goes under its button's x, lowered by half the button's height plus 5.
		_sfxButton.transform.Translate (_bgmButton.Size.x * -0.5f - OFFSET, _sfxLabel.Size.y * 0.5f + 5, -0.1f);
		_bgmButton.transform.Translate (_sfxButton.Size.x * 0.5f + OFFSET, _bgmLabel.Size.y * 0.5f + 5, -0.1f);
		_sfxLabel.transform.Translate (_sfxButton.transform.localPosition.x, _sfxButton.Size.y * -0.5f - 5, -0.1f);
		_bgmLabel.transform.Translate (_bgmButton.transform.localPosition.x, _bgmButton.Size.y * -0.5f - 5, -0.1f);
		
		// The graphics panel is stacked directly under the sound panel, with no OFFSET gap.
		_graphicBack.transform.Translate (0, _musicBack.transform.localPosition.y - (_musicBack.Size.y + _graphicBack.Size.y) * 0.5f, -1f);
		// Logo and label sit side by side around the panel centre, each pushed by half the other's
		// width plus 10; the effects button goes under the label at the label's x.
		_effectsLogo.transform.Translate (_effectsLabel.Size.x * -0.5f - 10, 0, -0.1f);
		_effectsLabel.transform.Translate (_effectsLogo.Size.x * 0.5f + 10, _effectsButton.Size.y * 0.5f + 10, -0.1f);
		_effectsButton.transform.Translate (_effectsLabel.transform.localPosition.x, _effectsLabel.Size.y * -0.5f - 10, -0.1f);
		
		_okButton.transform.Translate (0, _graphicBack.transform.localPosition.y - (_okButton.Size.y + _graphicBack.Size.y) * 0.5f - OFFSET, -1f);
		
		// Built last, once height is known; its width matches the two panels at 80% of the target
		// screen width.
		_back.Build (new Vector3 (Help.TargetScreenSize.x * 0.8f, height), Palette.Red);
		
		KText version = new GameObject ("Version").AddComponent<KText> ();
		version.transform.parent = transform;
		version.SortingOrder = 1;
		version.Layer = 8;
		// Set as a world position from the background's half size, 10 units in from its right and
		// bottom edges.
		version.transform.position = new Vector3 (_back.Size.x * 0.5f - 10, _back.Size.y * -0.5f + 10, -2);
		version.HorizontalAlignment = TextLabel.HorizontalAlignment.Right;
		version.VerticalAlignment = TextLabel.VerticalAlignment.Top;
		version.FontSize = 22;
		version.FontPath = "Fonts/Rodchenko";
		version.Text = "v " + uxAssembly.Instance.ProductVersion;
		version.Load ();
		_targets.Add (version, false);
		
		var collider = gameObject.AddComponent<BoxCollider2D> ();
		
		// The dialog's collider spans the whole Help.TargetScreenSize area, not just the
		// background.
		collider.size = Help.TargetScreenSize;

	}
	
	/// <summary>
	/// Simple graphics shows red with white text, high graphics gold with black text; Color is
	/// reassigned from NormalColor so the new tint shows at once.
	/// </summary>
	private void UpdateEffectButton () {
		if (RealPlayer.SimpleGraphic) {
			_effectsButton.NormalColor = Palette.Red;
			_effectsButton.Label.Color = Color.white;
			_effectsButton.Text = LangLibrary.GetText ("Settings.SimpleGraphic");
		} else {
			_effectsButton.NormalColor = Palette.Gold;
			_effectsButton.Label.Color = Color.black;
			_effectsButton.Text = LangLibrary.GetText ("Settings.HighGraphic");
		}
		
		_effectsButton.Color = _effectsButton.NormalColor;
	}
	
	/// <summary>
	/// Each target is first collapsed along the axis its flag selects. Then the background flips
	/// in, and AnimateInObjects runs as its completion callback.
	/// </summary>
	public override void AnimateIn () {
		foreach (var t in _targets) {
			if (t.Value) {
				t.Key.Scale = new Vector3 (0, 1, 1);
			} else {
				t.Key.Scale = new Vector3 (1, 0, 1);
			}
		}
		
		Animations.VerticalFlipIn (new ActionTransformTarget (_back.transform), null, AnimateInObjects);
	}
	
	protected override void AnimateOut () {
		// Touch stays off for the whole exit animation.
		SceneController.Instance.TouchEnabled = false;

		float shift = 0.05f;
		// Reverse stagger: with 14 targets, the first one added waits 0.7 s and the last waits
		// 0.05 s, so elements leave in the opposite order to their entry.
		float timeout = _targets.Count * shift;
		foreach (var t in _targets) {
			if (t.Value) {
				Animations.VerticalFlipOut (t.Key, timeout);
			} else {
				Animations.HorizontalFlipOut (t.Key, timeout);
			}
			
			timeout -= shift;
		}
		
		timeout = _targets.Count * shift;

		// DropBlur gets a delay one step past the longest target delay. The background's flip-out
		// callback runs the base AnimateOut.
		DropBlur (timeout + shift);

		Animations.VerticalFlipOut (new ActionTransformTarget (_back.transform), timeout, false, () => {
			base.AnimateOut ();
		});
	}
	
	private void UpdateMessage () {
		_title.Text = LangLibrary.GetText ("Settings.Title");
		_sfxLabel.Text = LangLibrary.GetText ("Settings.SFX");
		_bgmLabel.Text = LangLibrary.GetText ("Settings.BGM");
		_effectsLabel.Text = LangLibrary.GetText ("Settings.Graphic");
		_effectsButton.Text = LangLibrary.GetText (RealPlayer.SimpleGraphic ? "Settings.SimpleGraphic" : "Settings.HighGraphic");
		
		// Positions are recomputed because the label sizes change with the new text.
		StartCoroutine (UpdatePositions ());
	}
	
	private IEnumerator UpdatePositions () {
		// Waits for the end of the frame before reading label sizes, then repeats the graphics-row
		// layout from Load as absolute positions.
		yield return new WaitForEndOfFrame ();
		
		_effectsLogo.transform.localPosition = new Vector3 (_effectsLabel.Size.x * -0.5f - 10, 0, -0.1f);
		_effectsLabel.transform.localPosition = new Vector3 (_effectsLogo.Size.x * 0.5f + 10, _effectsButton.Size.y * 0.5f + 10, -0.1f);
		_effectsButton.transform.localPosition = new Vector3 (_effectsLabel.transform.localPosition.x, _effectsLabel.Size.y * -0.5f - 10, -0.1f);

	}
	
	private void OnClose (DialogArgs e) {
		AnimateOut ();
	}
	
	private void AnimateInObjects () {
		float timeout = 0;
		float shift = 0.05f;
		
		// Targets start 0.05 s apart in dictionary enumeration order; only the last target's flip
		// is given base.AnimateIn as its completion callback.
		for (int i = 0; i < _targets.Count; i++) {
			if (_targets.ElementAt (i).Value) {
				if (i == _targets.Count - 1) {
					Animations.VerticalFlipIn (_targets.ElementAt (i).Key, timeout, base.AnimateIn);
				} else {
					Animations.VerticalFlipIn (_targets.ElementAt (i).Key, timeout);
				}
			} else {
				if (i == _targets.Count - 1) {
					Animations.HorizontalFlipIn (_targets.ElementAt (i).Key, timeout, base.AnimateIn);
				} else {
					Animations.HorizontalFlipIn (_targets.ElementAt (i).Key, timeout);
				}
			}

			timeout += shift;
		}
	}
}
