/*
 * Builds modal dialogs on a fixed render layer. Show creates a GameObject and Load lays out an
 * icon, a vertical stack of content, and either an OK or Yes/No button row or a corner close
 * button, with Height summed from those parts. Load also subscribes OnClose to OnCloseHandler, so
 * any button that raises it disables the buttons and runs AnimateOut, which flips the pieces out
 * roughly in the reverse of AnimateIn's order. SimpleMessage and SpriteMessage add a background
 * sized to Width×Height after the base layout, and WaitingSplash turns a loaded OK message into a
 * wait overlay that Alert later switches to a notice. Load has to run before AnimateIn, AnimateOut
 * or SetLeftSideFormatting, since they read the children it creates.
 */
using Alpha;
using System;
using Action = System.Action;
using UnityEngine;
using uxLib;

public class Message : Dialog {
	public const int LAYER = 8;
	public const int ORDER = 1;
	protected const int OFFSET = 40;
	protected const int BUTTON_HEIGHT = 90;
	protected const float TRANSITION_OFFSET = 0.2f;

	private KSprite         _icon;
	private KText           _header;
	private StackPanel      _content;
	private KSpriteButton   _closeButton;
	private KSimpleButton   _yesButton;
	private KSimpleButton   _noButton;

	public float Height;
	/// <summary>
	/// Evaluated per instance at creation, so Width is 90% of the screen width at that moment, e.g.
	/// 1000 wide gives 900.
	/// </summary>
	public float Width = Help.ScreenSize.x * 0.9f;
	public MessageMode Mode = MessageMode.OkMessage;
	public string Font = "Fonts/MyriadPro";
	public int FontSize = 30;

	/// <summary>
	/// The caller's callback is added after Load has subscribed OnClose, so OnClose is invoked
	/// first. Show does not start AnimateIn.
	/// </summary>
	public static Message Show(MessageMode mode, Color textColor, DialogHandler callBack, params string[] content) {
		Message o = new GameObject("Message").AddComponent<Message>();
		o.Load(mode, textColor, content);
		o.OnCloseHandler += callBack;
		return o;
	}

	public virtual void Load(MessageMode mode, Color textColor, params string[] content) {
		// Each string becomes its own KText, named by its index, and they are stacked in order by
		// the KGUI overload of Load.
		KGUI[] gui = new KGUI[content.Length];

		for (int i = 0; i < content.Length; i ++) {
			KText text = new GameObject(i.ToString()).AddComponent<KText>();
			text.gameObject.layer = LAYER;
			text.SortingOrder = ORDER;
			text.FontPath = Font;
			text.Text = content[i];
			text.Color = textColor;
			text.FontSize = FontSize;
			// Text wraps at 90% of the dialog width, e.g. Width 900 gives 810.
			text.MaxWidth = (int)(Width * 0.9f);
			text.Load();
			gui[i] = text;
			// Scale is collapsed only after Load, so the size is measured at full scale, and the
			// line stays flat until AnimateIn flips it open.
			text.Scale = new Vector3(1, 0, 1);
		}

		Load(mode, textColor, gui);
	}

	public virtual void Load(MessageMode mode, Color textColor, params KGUI[] content) {
		Mode = mode;

		// The root sits at screen center with z 0.1, and the children are placed at local z -0.1
		// relative to it.
		transform.position = new Vector3(Help.ScreenCenter.x, Help.ScreenCenter.y, 0.1f);
		gameObject.layer = LAYER;

		// This is what makes every press of OK, Yes, No or close lead to BlockInput and the exit
		// animation.
		OnCloseHandler += OnClose;

		// icon
		_icon = new GameObject("Icon").AddComponent<KSprite>();
		_icon.gameObject.layer = LAYER;
		_icon.transform.parent = transform;
		_icon.SortingOrder = ORDER;
		_icon.CollectionPath = "Atlases/Gameplay/Gameplay";
		_icon.SpritePath = "Consul";
		_icon.Load();
		// The icon starts with zero width and is opened by VerticalFlipIn in AnimateIn.
		_icon.Scale = new Vector3(0, 1, 1);

		// content
		_content = new GameObject("Content").AddComponent<StackPanel>();
		_content.transform.parent = transform;
		_content.SortingOrder = ORDER;
		_content.gameObject.layer = LAYER;

		for (int i = 0; i < content.Length; i ++) {
			_content.AddChild(content[i]);
		}

		// Sort stacks the children, which gives _content.Size the height that the Height formula
		// below reads.
		_content.Sort();

		// height
		Height = _content.Size.y + (Mode != MessageMode.WithoutButtons ? BUTTON_HEIGHT : 0) + _icon.Size.y + OFFSET * 4;

		// The Height just computed is content height, plus 90 for the button row unless
		// WithoutButtons, plus icon height, plus four 40-unit offsets. For example, content 200
		// and icon 100 with buttons gives 200+90+100+160 = 550.
		if (Mode != MessageMode.WithoutButtons) {
			// yes button, center / left
			_yesButton = new GameObject("Button").AddComponent<KSimpleButton>();
			_yesButton.gameObject.layer = LAYER;
			_yesButton.gameObject.transform.parent = transform;
			_yesButton.FontPath = "Fonts/Rodchenko";
			_yesButton.FontSize = OFFSET;
			_yesButton.Text = string.Empty;
			_yesButton.SortingOrder = ORDER;
			_yesButton.OnPressed += (sender, e) => OnCloseHandler(DialogArgs.Yes);

			if (Mode == MessageMode.OkMessage) {
				// In OK mode the single button spans the width minus a 40 margin on each side,
				// e.g. 900 gives 820.
				_yesButton.Size = new Vector3 (Width - OFFSET * 2, BUTTON_HEIGHT, 0);
				_yesButton.Text = "OK";
				_yesButton.NormalColor = Palette.Red;
				// The button's bottom edge sits 40 above the dialog's bottom edge. With Height 550
				// and a button height of 90, y = -275+45+40 = -190.
				_yesButton.transform.localPosition = new Vector3(0, -Height * 0.5f + _yesButton.Size.y * 0.5f + OFFSET, -0.1f);
				_yesButton.Load();
				_yesButton.Scale = new Vector3(1, 0, 1);
			}
			else {
				// Two buttons share the width minus three margins, e.g. (900-120)/2 = 390 each.
				_yesButton.Size = new Vector3 ((Width - OFFSET * 3) * 0.5f, BUTTON_HEIGHT, 0);
				_yesButton.Text = LangLibrary.GetText("Game.YesAnswer");
				_yesButton.NormalColor = Palette.DarkRed;
				_yesButton.Load();
				_yesButton.Scale = new Vector3(1, 0, 1);

				// no button
				_noButton = new GameObject("DisButton").AddComponent<KSimpleButton>();
				_noButton.gameObject.layer = LAYER;
				_noButton.gameObject.transform.parent = transform;
				// This copies the Yes size, so it depends on the Yes Size having been set above.
				_noButton.Size = _yesButton.Size;
				_noButton.FontPath = "Fonts/Rodchenko";
				_noButton.FontSize = OFFSET;
				_noButton.Text = LangLibrary.GetText("Game.NoAnswer");
				_noButton.NormalColor = Palette.LightTeal;
				_noButton.TextColor = Color.black;
				_noButton.Load();
				_noButton.SortingOrder = ORDER;
				_noButton.OnPressed += (sender, e) => OnCloseHandler(DialogArgs.No);
				_noButton.Scale = new Vector3(1, 0, 1);

				// The centers are at ±(390+40)/2 = ±215, leaving a 40 gap between the buttons and
				// a 40 margin at each side of a 900-wide dialog. This runs after both Loads, so
				// both sizes are final.
				_yesButton.transform.localPosition = new Vector3(-(_noButton.Size.x + OFFSET) * 0.5f, -Height * 0.5f + _noButton.Size.y * 0.5f + OFFSET, -0.1f);
				_noButton.transform.localPosition = new Vector3(+(_yesButton.Size.x + OFFSET) * 0.5f, -Height * 0.5f + _yesButton.Size.y * 0.5f + OFFSET, -0.1f);
			}
		}
		else {
			// close button, right / top
			_closeButton = new GameObject("CloseButton").AddComponent<KSpriteButton>();
			_closeButton.gameObject.layer = LAYER;
			_closeButton.gameObject.transform.parent = transform;
			_closeButton.SortingOrder = ORDER;
			_closeButton.CollectionPath = "Atlases/Gameplay/Gameplay";
			_closeButton.NormalColor = Color.white;
			_closeButton.NormalSpritePath = "CloseButton";

			_closeButton.OnPressed += (sender, e) => OnCloseHandler(DialogArgs.No);
			_closeButton.Load();
			// The close button goes in the top-right corner, inset by OFFSET from both edges.
			_closeButton.transform.localPosition = new Vector3(Width * 0.5f - _closeButton.Size.x * 0.5f - OFFSET, Height * 0.5f - _closeButton.Size.y * 0.5f - OFFSET, -0.1f);
			_closeButton.Scale = new Vector3(0, 1, 1);
		}

		_icon.transform.localPosition = new Vector3(0, Height * 0.5f - _icon.Size.y * 0.5f - OFFSET, -0.1f);
		// The ternary reads _yesButton only when buttons exist, since it stays null in
		// WithoutButtons mode. With icon 100 and buttons, y = -50+45 = -5.
		_content.transform.localPosition = new Vector3(0, + _icon.Size.y * -0.5f + (Mode != MessageMode.WithoutButtons ? _yesButton.Size.y : 0) * 0.5f, -0.1f);

		// collider
		BoxCollider2D collider = gameObject.AddComponent<BoxCollider2D>();
		// The collider spans the whole target screen rather than just the dialog's box.
		collider.size = Help.TargetScreenSize;
	}

	/// <summary>
	/// Only the root flips in at first. Its completion callback staggers the children's delays:
	/// icon 0, header +0.2, each content line +0.1, then each button +0.2. base.AnimateIn is handed
	/// to exactly one animation, the last element of the current mode: Yes in OK mode, No in Yes/No
	/// mode, or close when there are no buttons.
	/// </summary>
	public override void AnimateIn() {
		Animations.VerticalFlipIn(new ActionTransformTarget(gameObject.transform), null, delegate {
			float t = 0.0f;
			Animations.VerticalFlipIn(_icon, t);

			// top to bottom
			if (_header != null) {
				t += TRANSITION_OFFSET;
				Animations.HorizontalFlipIn(_header, t);
			}

			for (int i = 0; i < _content.ChildsCount; i ++) {
				t += 0.1f;
				Animations.HorizontalFlipIn(_content.GetChild(i), t);
			}

			if (_yesButton != null) {
				t += TRANSITION_OFFSET;
				if (_noButton != null || _closeButton != null) {
					Animations.HorizontalFlipIn(_yesButton, t);
				} else {
					Animations.HorizontalFlipIn(_yesButton, t, base.AnimateIn);
				}
			}
			if (_noButton != null) {
				t += TRANSITION_OFFSET;
				if (_closeButton != null) {
					Animations.HorizontalFlipIn(_noButton, t);
				} else {
					Animations.HorizontalFlipIn(_noButton, t, base.AnimateIn);
				}
			}

			if (_closeButton != null) {
				t += TRANSITION_OFFSET;
				Animations.VerticalFlipIn(_closeButton, t, base.AnimateIn);
			}
		});
	}

	/// <summary>
	/// Every content child must be a KText, as the string Load creates, or the cast yields null.
	/// Call this before AnimateIn, since the header starts collapsed and AnimateIn is what flips it
	/// open. It returns this so the call can be chained after Show.
	/// </summary>
	public Message SetLeftSideFormatting(string header = null) {
		for (int i = 0; i < _content.ChildsCount; i++) {
			(_content.GetChild(i) as KText).Label.Vertical = TextLabel.VerticalAlignment.Center;
			(_content.GetChild(i) as KText).Label.Horizontal = TextLabel.HorizontalAlignment.Left;
		}

		// The content's left edge is inset by OFFSET, e.g. Width 900 gives x = -410. Y and z are
		// kept as they are.
		_content.transform.localPosition = new Vector3(Width * -0.5f + OFFSET, _content.transform.localPosition.y, _content.transform.localPosition.z);
		_icon.transform.localPosition = new Vector3(Width * -0.5f + OFFSET + _icon.Size.x * 0.5f, _icon.transform.localPosition.y, _icon.transform.localPosition.z);

		if (header != null) {
			_header = new GameObject("Header").AddComponent<KText>();
			_header.gameObject.layer = LAYER;
			_header.Text = header;
			_header.FontPath = "Fonts/Rodchenko";
			_header.Color = Color.black;
			_header.SortingOrder = ORDER;
			_header.HorizontalAlignment = TextLabel.HorizontalAlignment.Left;
			_header.VerticalAlignment = TextLabel.VerticalAlignment.Center;
			_header.FontSize = OFFSET * 2;
			_header.transform.parent = transform;
			// The header starts right of the icon, with one OFFSET between them, and shares the
			// icon's row.
			_header.transform.localPosition = new Vector3(Width * -0.5f + OFFSET * 2 + _icon.Size.x, _icon.transform.localPosition.y, _icon.transform.localPosition.z);
			_header.Load();
			_header.Scale = new Vector3(1, 0, 1);
		}

		return this;
	}

	/// <summary>
	/// The null checks matter because which buttons exist depends on the mode.
	/// </summary>
	private void BlockInput() {
		if (_closeButton != null)
			_closeButton.State = KButton.KButtonState.Disabled;

		if (_yesButton != null)
			_yesButton.State = KButton.KButtonState.Disabled;

		if (_noButton != null)
			_noButton.State = KButton.KButtonState.Disabled;
	}

	/// <summary>
	/// Pieces leave in the order close, No, Yes, content bottom to top, header, icon, each 0.2
	/// later (0.1 per content line). CallBack runs only when the Yes button's flip-out ends. The
	/// root flips at the final t, blur drops 0.2 after that, and base.AnimateOut runs once the root
	/// flip completes.
	/// </summary>
	protected override void AnimateOut() {
		float t = 0.0f;

		if (_closeButton != null) {
			t += TRANSITION_OFFSET;
			Animations.VerticalFlipOut(_closeButton, t);
		}

		if (_noButton != null) {
			t += TRANSITION_OFFSET;
			Animations.HorizontalFlipOut(_noButton, t);
		}

		if (_yesButton != null) {
			t += TRANSITION_OFFSET;
			Animations.HorizontalFlipOut(_yesButton, t, () => { if (CallBack != null) CallBack(); });
		}

		// bottom to top
		for (int i = _content.ChildsCount - 1; i >= 0; i --) {
			t += 0.1f;
			Animations.HorizontalFlipOut(_content.GetChild(i), t);
		}

		if (_header != null) {
			t += TRANSITION_OFFSET;
			Animations.HorizontalFlipOut(_header, t);
		}

		t += TRANSITION_OFFSET;
		Animations.VerticalFlipOut(_icon, t);

		DropBlur(t + TRANSITION_OFFSET);
		Animations.VerticalFlipOut(new ActionTransformTarget(gameObject.transform), t, true, ()=>base.AnimateOut());
	}

	/// <summary>
	/// Buttons are disabled before the exit animation starts.
	/// </summary>
	protected void OnClose(DialogArgs e) {
		BlockInput();
		AnimateOut();
	}
}


/// <summary>
/// Adds a solid RectMesh background. The Show overloads also turn scene touch off before the dialog
/// is created.
/// </summary>
public class SimpleMessage : Message {
	private RectMesh _back;

	/// <summary>
	/// This hides Message.Show and defaults the background to Palette.Red. The KGUI overload below
	/// does the same.
	/// </summary>
	public static new Message Show(MessageMode mode, Color textColor, DialogHandler callBack, params string[] content) {
		return Show(mode, textColor, Palette.Red, callBack, content);
	}

	public static Message Show(MessageMode mode, Color textColor, DialogHandler callBack, params KGUI[] content) {
		return Show(mode, textColor, Palette.Red, callBack, content);
	}

	public static SimpleMessage Show(MessageMode mode, Color textColor, Color backColor,DialogHandler callBack, params string[] content) {
		SceneController.Instance.TouchEnabled = false;

		SimpleMessage o = new GameObject("Message").AddComponent<SimpleMessage>();
		o.Load(mode, textColor, backColor, content);
		o.OnCloseHandler += callBack;
		return o;
	}

	public static SimpleMessage Show(MessageMode mode, Color textColor, Color backColor, DialogHandler callBack, params KGUI[] content) {
		SceneController.Instance.TouchEnabled = false;

		SimpleMessage o = new GameObject("Message").AddComponent<SimpleMessage>();
		o.Load(mode, textColor, backColor, content);
		o.OnCloseHandler += callBack;
		return o;
	}

	public void Load(MessageMode mode, Color textColor, Color backColor, params string[] content) {
		base.Load (mode, textColor, content);
		LoadBack(backColor);
	}

	public void Load(MessageMode mode, Color textColor, Color backColor, params KGUI[] content) {
		base.Load (mode, textColor, content);
		LoadBack(backColor);
	}

	private void LoadBack(Color backColor) {
		// back
		_back = gameObject.AddComponent<RectMesh>();
		// This is built after base.Load, so Width and Height are already final.
		_back.Build(new Vector3(Width, Height, 0), backColor);
		// The RectMesh lives on the dialog's own GameObject, so this translate and the layer and
		// sorting below act on the whole dialog root.
		_back.transform.Translate(0, 0, -0.1f);
		_back.GetComponent<Renderer> ().sortingOrder = ORDER;
		_back.gameObject.layer = LAYER;
	}
}


public class SpriteMessage : Message {
	private KSprite     _back;

	public static new SpriteMessage Show(MessageMode mode, Color textColor, DialogHandler callBack, params string[] content) {
		SceneController.Instance.TouchEnabled = false;
		SpriteMessage o = new GameObject("Message").AddComponent<SpriteMessage>();
		o.Load(mode, textColor, content);
		o.OnCloseHandler += callBack;
		return o;
	}

	/// <summary>
	/// The background is created first, so it becomes the first child. It is only scaled once
	/// base.Load has fixed Width and Height.
	/// </summary>
	public override void Load(MessageMode mode, Color textColor, params string[] content) {
		// back
		_back = new GameObject("Back").AddComponent<KSprite>();
		_back.transform.parent = transform;
		_back.transform.localPosition = new Vector3(0, 0, 0f);
		_back.SortingOrder = ORDER;
		_back.gameObject.layer = LAYER;
		_back.CollectionPath = "Atlases/Gameplay/Gameplay";
		_back.SpritePath = "Background";

		base.Load(mode, textColor, content);
		// This stretches the sprite to the dialog, e.g. a 100×100 sprite in a 900×550 dialog gets
		// scale 9×5.5. Z scale is 0.
		_back.transform.localScale = new Vector3(Width / _back.Size.x, Height / _back.Size.y, 0);
	}
}


public class WaitingSplash : SimpleMessage
{
	/// <summary>
	/// Static, so each Load overwrites it and it refers to the latest splash's fade.
	/// </summary>
	private static RectMesh _camFade;
    private RectMesh _back;
    private KText _text;
    private KSimpleButton _button;
    private UIWaitingIndicator _wi;

	/// <summary>
	/// Show loads, clears CallBack, registers with BackButtonHelper and starts AnimateIn itself,
	/// unlike Message.Show.
	/// </summary>
	public static WaitingSplash Show()
	{
        SceneController.Instance.TouchEnabled = false;
		WaitingSplash o = new GameObject("Message").AddComponent<WaitingSplash>();
		// use OK message to not close window on esc, close it later by BackButtonHelper
		o.Load(MessageMode.OkMessage, Color.black, Palette.Red, new string[] { LangLibrary.GetText("IAP.TransactionCanceled") });
        // With no CallBack, closing runs no action until Alert sets one.
        o.CallBack = null;
        BackButtonHelper.Instance.Add(o);
        o.AnimateIn();
		return o;
	}

    /// <summary>
    /// The three-argument base call resolves to Message's string Load, so SimpleMessage's LoadBack
    /// does not run. This method builds its own back child instead.
    /// </summary>
    public new void Load(MessageMode mode, Color textColor, Color backColor, params string[] content) {
        base.Load (mode, textColor, content);

        // camFade
        _camFade = gameObject.AddComponent<RectMesh>();

        _camFade.SortingOrder = ORDER + 1;
        _camFade.gameObject.layer = LAYER;

        // A 70%-opaque dark red rectangle covers the target screen size on the root object.
        _camFade.Build(Help.TargetScreenSize, new Color(0.3f, 0, 0, 0.7f));

        // decrease depth of message by 500
        gameObject.transform.Translate (0, 0, -0.5f);

        // upstair elements of Message by 100
        KSprite _icon = transform.FindChild ("Icon").gameObject.GetComponent<KSprite> ();
        // The icon is found by the name Message.Load gives it ("Icon"), as are "Content" and
        // "Button" below.
        _icon.SortingOrder = ORDER + 1;
        _icon.transform.Translate (0, 0, -0.1f);

        StackPanel _content = transform.FindChild ("Content").GetComponent<StackPanel> ();
        // Index 0 is the single text built from Show's one-string content.
        _text = _content.GetChild (0) as KText;
        _text.transform.Translate (0, 0, -0.1f);
        _text.SortingOrder = ORDER + 1;
        _text.Color = Color.white;
        _text.Label.Font = Resources.Load<Font> ("Fonts/Rodchenko");
        _text.FontSize = 58;
        _text.Text = "Plase wait...";

        _button = transform.FindChild ("Button").gameObject.GetComponent<KSimpleButton> ();
        _button.transform.Translate (0, 0, -0.2f);
        _button.SortingOrder = ORDER + 1;
        _button.Color = Color.black;
        _button.NormalColor = Color.black;
        // The OK button stays hidden until Alert reactivates it.
        _button.gameObject.SetActive (false);

        // indicator
        _wi = new GameObject ("Waiting").AddComponent<UIWaitingIndicator> ();
        _wi.transform.parent = this.transform;
        // The indicator sits below center at 28% of Height, e.g. Height 550 gives y = -154.
        _wi.transform.localPosition = new Vector3 (0, -Height * 0.28f, -0.2f);
        _wi.transform.localScale = new Vector3 (1, 1, 1);
        _wi.LayerId = LAYER;
        _wi.SortingOrder = ORDER + 1;
        _wi.Color = Color.white;

        _back = new GameObject ("back").AddComponent<RectMesh> ();
        _back.transform.parent = this.transform;
        _back.transform.localPosition = new Vector3 (0, 0, -0.1f);
        _back.Build (new Vector3 (Width, Height, 0), backColor);
        _back.GetComponent<Renderer> ().sortingOrder = ORDER + 1;
        _back.gameObject.layer = LAYER;
    }

    // closes the window, used by BackButtonHelper
    public void Close() {
        // Raising Yes goes through OnClose, so this disables the buttons and animates out.
        OnCloseHandler (DialogArgs.Yes);
    }

    /// <summary>
    /// Alert swaps the wait state for a notice. It restores the regular font and size, removes the
    /// indicator and shows the OK button. The callback is run by AnimateOut when that button
    /// finishes flipping out.
    /// </summary>
    public void Alert(string message, Action callback) {
        CallBack = callback;
        
        // show text and button
        _text.Label.Font = Resources.Load<Font>("Fonts/MyriadPro");
        _text.FontSize = 30;
        _text.Text = message;

        // destroy indicator
        Destroy (_wi.gameObject);

        // activate button
        _button.gameObject.SetActive (true);
    }

    /// <summary>
    /// Back closes the splash only once Alert has shown the button. Before that it returns null, so
    /// BackButtonHelper ignores the key.
    /// </summary>
    public override System.Action OnBackButtonPressed {
        get {
            if (_button.gameObject.activeInHierarchy)
                return Close;
            return null;
        }
    }
}
