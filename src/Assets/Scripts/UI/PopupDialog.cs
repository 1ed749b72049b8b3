using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

using uxLib.Globalization;
using TouchScript.Gestures;

using Alpha;

/// <summary>
/// Modal popup whose buttons, layout and close behaviour follow MessageMode.
/// </summary>
public class PopupDialog : Dialog 
{
	public enum MessageMode //Different buttons setting of the message box
	{
		Share,	//Shows an icon button and a message box
		Buy,	//Used in the shop
		Ask,	//Asks a generic question with yes / no
		OkOnly,	//Shows just a button with text as parameter
		AutoClose   //Shows a no button that disappear after some seconds
	}

	public enum HeaderStyle //Style of header
	{
		Left,
		Center
	}

	#region Fields
	const int COST_BUTTON_HEIGHT = 175;
	const int YES_BUTTON_HEIGHT = 130;
	const int NO_BUTTON_OFFSET = 35;
	const int MARGIN = 20;
	const int HIGHLIGHTER_OFFSET = 40;

	int _headerHeight = 80; //the height of the header part of the popup. This value can change if HeaderStyle == Center

	IEnumerator _closingCoroutine; //Used only and if mode is set to MessageMode.AutoClose
	float _secondsAlive = 10;

	AudioClip _openSFX;

	RectMesh _back;
	KText _title;

	Dictionary<IActionTarget, bool> _targets;
	#endregion

	#region Properties
	public Vector3 Size { get{ return _back.Size; } }
	public MessageMode Mode;

	public float Height;
	public float Width;

	public KSprite TitleIcon; //Icon rendered on top of the panel (not __KGUI__: add with base.AddChild(YOUR_ITEM))

	public KSimpleButton YesButton; //button in the bottom side (ok!)
	public KSimpleButton NoButton;	//button in the bottom side (no!) (optional: well need to use bools for that)

	public SocialButton ShareButton; //If MessageMode is set to share, this is rendered in center of the panel	

	protected int _cost; //optional		
	protected KGUI _content;			
	#endregion

	#region Methods
	public static PopupDialog Show(
		MessageMode mode, 
		KGUI content, 
		string title, 
		string icon, 
		Color iconColor, 
		Color titleColor, 
		int headerAdditionalHeight, 
		HeaderStyle headerStyle, 
	 	Color backColor, 
		int cost, 
		DialogHandler onClose, 
		string openSFX = null)
	{
		PopupDialog dialogue = new GameObject("Message").AddComponent<PopupDialog>();
		dialogue.Load(mode, content, title, icon, iconColor, titleColor, headerAdditionalHeight, headerStyle, backColor, cost);
		if(onClose != null)
		{
			// The dialog's own OnClose was subscribed in Load, so it runs first and starts the out
			// animation before the caller's handler.
			dialogue.OnCloseHandler += onClose;
		}
		if(openSFX!=null)
		{
			dialogue._openSFX = SoundManager.Instance.GetClip(openSFX);
		}
		return dialogue;
	}

	void Load(MessageMode mode, KGUI content, string title, string icon, Color iconColor, Color titleColor, int headerAdditionalHeight, HeaderStyle headerStyle, Color backColor, int cost)
	{	
		this.OnCloseHandler += new DialogHandler(OnClose);

		_targets = new Dictionary<IActionTarget, bool>();

		_back = gameObject.AddComponent<RectMesh>();
		_back.SortingOrder = 1;
		gameObject.layer = 8;

		_content = content;
		Mode = mode;

		Width = Help.ScreenSize.x * 0.9f;

		TitleIcon = new GameObject("Icon").AddComponent<KSprite>();
		TitleIcon.gameObject.layer = 8;
		TitleIcon.transform.parent = this.transform;
		TitleIcon.SortingOrder = 1;
		TitleIcon.CollectionPath = "Atlases/Gameplay/Gameplay";
		TitleIcon.SpritePath = icon;
		TitleIcon.Color = iconColor;
		TitleIcon.Load();

		_title = new GameObject("Title").AddComponent<KText>();
		_title.gameObject.layer = 8;
		_title.transform.parent = this.transform;
		_title.SortingOrder = 1;
		_title.FontPath = "Fonts/Rodchenko";
		_title.FontSize = HIGHLIGHTER_OFFSET;
		_title.Color = titleColor;
		_title.Text = title;
		_title.Load();

		_content.transform.parent = transform;
		_content.transform.localPosition = new Vector3(0, 0, -0.1f);
		_content.Layer = 8;
		_content.SortingOrder = 1;

		_targets.Add(TitleIcon, true);
		_targets.Add(_title, false);
		_targets.Add(_content, false);

		//A no button for every mode but not for OkOnly and AutoClose
		if(mode != MessageMode.OkOnly && mode != MessageMode.AutoClose)
		{
			NoButton = new GameObject("NoButton").AddComponent<KSimpleButton>();
			NoButton.gameObject.layer = 8;
			NoButton.gameObject.transform.parent = transform;
			NoButton.SortingOrder = 1;
			NoButton.FontPath = "Fonts/Rodchenko";
			NoButton.FontSize = 29;
			NoButton.Text = (Mode == MessageMode.Share) ? LangLibrary.GetText("Message.Continue") : LangLibrary.GetText("Message.No");
			NoButton.Size = KSimpleButton.DEFAULT_SIZE;
			NoButton.NormalColor = Color.black;
			NoButton.TextColor = Color.white;
			NoButton.Load();
			NoButton.OnPressed += delegate(object sender, EventArgs e) 
			{
				OnCloseHandler.Invoke(DialogArgs.No);
			};
		}
		else
		{
			// With no no-button, the back key acts as Yes.
			DefaultBackAction = BackAction.Yes;
		}

		if(headerStyle == HeaderStyle.Center)
		{
			// Centered header stacks icon over title with 10 between. E.g. a 60-tall icon and a
			// 40-tall title give 110 instead of the default 80.
			_headerHeight = (int) (TitleIcon.Size.y + _title.Size.y + 10);
		}

		//A yes button for every mode but not for Share and AutoClose
		if(Mode != MessageMode.Share && Mode != MessageMode.AutoClose) //Add yes button for every other mode
		{
			YesButton = new GameObject("YesButton").AddComponent<KSimpleButton>();
			YesButton.gameObject.layer = 8;
			YesButton.gameObject.transform.parent = transform;
			YesButton.SortingOrder = 1;
			YesButton.FontPath = "Fonts/Rodchenko";
			YesButton.FontSize = 58;
			YesButton.OnPressed += new EventHandler(OnYesButtonPressed);
			// Ask gets a 130-tall yes button; Buy and OkOnly get 175.
			YesButton.Size = new Vector3(Width,(Mode == MessageMode.Ask) ? YES_BUTTON_HEIGHT : COST_BUTTON_HEIGHT);
			_targets.Add(YesButton, false);

			if(NoButton)
			{
				_targets.Add(NoButton, false);
				// Header, extra header, content, 80 of padding, both buttons and 70 between. E.g.
				// 80 + 0 + 200 + 80 + 130 = 490, plus the no button's height and 70.
				Height = _headerHeight + headerAdditionalHeight + _content.Size.y + 80 + YesButton.Size.y + NoButton.Size.y + 70;
			}
			else
			{
				Height = _headerHeight + headerAdditionalHeight + _content.Size.y + 80 + YesButton.Size.y;
			}
		}
		else if (Mode == MessageMode.Share) //Otherwise simple button in the middle
		{
			ShareButton = new GameObject("Facebook").AddComponent<SocialButton>();
			ShareButton.transform.parent = this.transform;
			ShareButton.gameObject.layer = 8;
			ShareButton.SortingOrder = 1;
			ShareButton.FontPath = "Fonts/Rodchenko";
			ShareButton.FontSize = 40;
			ShareButton.Text = LangLibrary.GetText("Result.Share").Split(new char[] {' '})[0];
			ShareButton.Load();
			ShareButton.OnPressed += delegate(object sender, EventArgs e) {
				OnCloseHandler.Invoke(DialogArgs.Yes);
			};
			ShareButton.Size = new Vector3(350, 114);
			_targets.Add(ShareButton, false);
			// 114 is the share button's height. Share mode always has a NoButton, so reading its
			// Size here is sound.
			Height = _headerHeight + headerAdditionalHeight + _content.Size.y + 80 + 114 + NoButton.Size.y + 70;
		}
		else
		{
			// AutoClose has no buttons: header, content and 80 of padding only.
			Height = _headerHeight + headerAdditionalHeight + _content.Size.y + 80;
		}

		//Build background rect
		_back.Build(new Vector3(Width,Height), backColor);

		float halfHeight = Height * 0.5f;
		// Centre line of the header band at the top of the panel.
		float headerY = halfHeight - _headerHeight * 0.5f;
		//Header setup
		if(headerStyle == HeaderStyle.Left)
		{
			// Left style sets icon and title side by side, centred as a pair with 5 on each side
			// of the middle.
			TitleIcon.transform.localPosition = new Vector3(-_title.Size.x * 0.5f - 5, headerY, -0.1f);
			_title.transform.localPosition = new Vector3(TitleIcon.Size.x * 0.5f + 5, headerY, -0.2f);
		}
		else
		{
			TitleIcon.transform.localPosition = new Vector3(0, headerY + _title.Size.y * 0.5f + 5, -0.1f);
			_title.transform.localPosition = new Vector3(0, headerY - TitleIcon.Size.y * 0.5f - headerAdditionalHeight - 5, -0.2f);
		}
		//content
		_content.transform.localPosition = new Vector3(0, halfHeight - _headerHeight - headerAdditionalHeight - _content.Size.y * 0.5f - 40, -0.1f);
		//buttons
		if(NoButton)
		{
			// The no button's lower edge sits 35 above the panel's bottom.
			NoButton.transform.localPosition = new Vector3(0, -halfHeight + NoButton.Size.y * 0.5f + NO_BUTTON_OFFSET, -0.1f);
		}

		if(Mode == MessageMode.Share)
		{
			// 57 is half the 114-tall share button, so its lower edge is 70 above the no button's
			// height from the bottom.
			float y = -halfHeight + 57 + 70 + NoButton.Size.y;
			ShareButton.transform.localPosition = new Vector3(0, y, -0.1f);
		}
		else if(mode != MessageMode.AutoClose)
		{
			if(NoButton)
			{
				// Same stacking as Share: the yes button's lower edge is 70 above the no button's
				// height from the bottom.
				YesButton.transform.localPosition = new Vector3(0, -halfHeight + NoButton.Size.y + 70 + YesButton.Size.y * 0.5f, -0.1f);
			}
			else
			{
				// OkOnly: the yes button sits flush with the bottom edge.
				YesButton.transform.localPosition = new Vector3(0, -halfHeight + YesButton.Size.y  * 0.5f, -0.1f);
			}
		}
		else
		{
			// AutoClose closes as No on a tap anywhere; isClosing stops a tap during the out
			// animation from closing twice.
			TapGesture t = gameObject.AddComponent<TapGesture>();
			t.StateChanged += delegate(object sender, GestureStateChangeEventArgs e) {
				if(e.State == Gesture.GestureState.Ended  && !isClosing) {
					OnCloseHandler.Invoke(DialogArgs.No);
				}
			};
		}

		// Covers the whole screen so taps anywhere land on this object, which the AutoClose tap
		// gesture relies on.
		BoxCollider2D boxCollider = gameObject.AddComponent<BoxCollider2D>();
		boxCollider.size = Help.TargetScreenSize;
	}

	public override void AnimateIn()
	{
		//Pre-animation initialization of targets for AnimateIn
		foreach(KeyValuePair<IActionTarget, bool> pair in _targets)
		{
			// true entries start at zero x scale and use VerticalFlipIn; false ones start at zero
			// y and use HorizontalFlipIn. Keep the two pairings together.
			if(pair.Value == true) pair.Key.Scale = new Vector3(0, 1, 1);
			else pair.Key.Scale = new Vector3(1, 0, 1);
		}

		Animations.VerticalFlipIn(new ActionTransformTarget(_back.transform, true), null ,delegate {
			float delay = 0f;
			float offset = 0.1f;

			for(int i=0; i<_targets.Count;i++)
			{
				if(_targets.ElementAt(i).Value == true) //if vertical animation is to be performed
				{
					if(i == _targets.Count-1){ //If this is the last item into the dictionary we don't want base.AnimateIn to be called multiple time
						Animations.VerticalFlipIn(_targets.ElementAt(i).Key, delay, delegate {
							base.AnimateIn();
						});
					}
					else Animations.VerticalFlipIn(_targets.ElementAt(i).Key, delay);
				}
				else //if horizontal animation is to be performed
				{
					if(i == _targets.Count-1){ //If this is the last item into the dictionary we don't want base.AnimateIn to be called multiple time
						Animations.HorizontalFlipIn(_targets.ElementAt(i).Key, delay, delegate {
							base.AnimateIn();
						});
					}
					else Animations.HorizontalFlipIn(_targets.ElementAt(i).Key, delay);
				}
				delay += offset;
			}

			// The countdown starts once the back has flipped in, not at Show; it runs
			// _secondsAlive, 10 s.
			if(Mode == MessageMode.AutoClose)
			{
				_closingCoroutine = CloseAsync();
				StartCoroutine(_closingCoroutine);
			}

			if(_openSFX != null)
			{
				SoundManager.Instance.PlaySfx(_openSFX, true);
			}
		});
	}

	void OnYesButtonPressed(object sender, EventArgs e)
	{
		OnCloseHandler.Invoke(DialogArgs.Yes);
	}

	/// <summary>
	/// Lets the caller take over the yes press: after this, pressing it no longer closes the dialog
	/// through OnCloseHandler.
	/// </summary>
	public void DisableStdYesHandler()
	{
		if(YesButton != null)
		{
			YesButton.OnPressed -= new EventHandler(OnYesButtonPressed);
		}
	}

	protected override void AnimateOut()
	{
		SceneController.Instance.TouchEnabled = false;

		float offset = 0.1f;

		// Reverse stagger: the first target waits Count × 0.1 s and the last 0.1 s. The back waits
		// the full Count × 0.1, and the blur drops 0.1 s after that.
		float delay = _targets.Count * offset;
		foreach(KeyValuePair<IActionTarget, bool> pair in _targets)
		{
			if(pair.Value == true) Animations.VerticalFlipOut(pair.Key, delay);
			else Animations.HorizontalFlipOut(pair.Key, delay);
			delay -= offset;
		}
		delay = _targets.Count * offset;
		//Drop blur will always start after delay + offset
		DropBlur(delay+offset);

		Animations.VerticalFlipOut(new ActionTransformTarget(_back.transform, true), delay, callBack: delegate {
			base.AnimateOut();
		});
	}

	public void OnClose(DialogArgs e)
	{
		// Stops a pending AutoClose timer, so it can't invoke a second close after a manual one.
		if(_closingCoroutine != null)
		{
			StopCoroutine(_closingCoroutine);
		}
		AnimateOut();
	}

	IEnumerator CloseAsync()
	{
		yield return new WaitForSeconds(_secondsAlive);
		OnCloseHandler.Invoke(DialogArgs.No);
	}
	#endregion
}
