/*
 * Builds and runs a full-version upsell popup. It has a sprite background, a vertical stack of
 * four captioned strips plus an install button, and a corner close button. Each animated element
 * goes into _targets with a flag that picks its flip axis. AnimateIn flips the background in and
 * then the elements one after another; AnimateOut reverses that order before flipping the
 * background out. Both buttons raise OnCloseHandler, whose first handler, Close, starts the
 * full-version flow on a positive result and then plays the exit.
 */
using System;
using Action = System.Action;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

using uxLib.Globalization;
using TouchScript.Gestures;

using Alpha;

using uxLib;
using uxLib.Analytics;

public class FullVersionDialog : Dialog
{
	KSprite _back;
	StackPanel _panel;

	KSpriteButton _okButton,
				  _closeButton;

	/// <summary>
	/// Elements flipped during enter and exit: true flips on the vertical axis (starting at scale x
	/// = 0), false on the horizontal axis (starting at scale y = 0). Enumeration order sets the
	/// stagger order.
	/// </summary>
	Dictionary<IActionTarget, bool> _targets;

	public static FullVersionDialog Show(Action closeAction = null)
	{
		FullVersionDialog dialog = new GameObject("FullVersionPopup").AddComponent<FullVersionDialog>();
		dialog.Load();
		// Subscribed after Load has added Close, so on close the dialog's own handling runs first
		// and the caller's closeAction after it; a null closeAction is skipped.
		dialog.OnCloseHandler += delegate(DialogArgs res) 
		{
			if(closeAction != null) closeAction.Invoke();
		};
		return dialog;
	}

	public void Load()
	{	
		this.OnCloseHandler += new DialogHandler(Close);

		_targets = new Dictionary<IActionTarget, bool>();

		_back = new GameObject("Back").AddComponent<KSprite>();
		_back.transform.parent = this.transform;
		_back.transform.localPosition = new Vector3(0, 0, 0);
		_back.gameObject.layer = 8;
		_back.SortingOrder = 1;
		_back.CollectionPath = "Atlases/Free/Free";
		_back.SpritePath = "Popup";
		_back.Load();

		_panel = new GameObject("Panel").AddComponent<StackPanel>();
		_panel.SortingOrder = 1;
		_panel.Layer = 8;
		_panel.Offset = -20;
		_panel.ZOffset = -0.1f;
		_panel.transform.parent = this.transform;
		_panel.transform.localPosition = new Vector3(10, -90, -1);
		_panel.Load();

		LoadPanel("Dark", LangLibrary.GetText("Free.Money"), 4.5f);
		LoadPanel("Light", LangLibrary.GetText("Free.Solutions"), -1f);
		LoadPanel("Dark", LangLibrary.GetText("Free.Ad"), 4.5f);
		LoadPanel("Light", LangLibrary.GetText("Free.Achievements"), -1f);

		_okButton = new GameObject("GetFullButton").AddComponent<KSpriteButton>();
		_okButton.CollectionPath = "Atlases/Free/Free";
		_okButton.NormalSpritePath = "Install";
		_okButton.NormalColor = Color.white;
		_okButton.PressedColor = Palette.LightGray;
		_okButton.IsPressBounce = false;
		_okButton.OnPressed += delegate(object sender, System.EventArgs e) 
		{
			OnCloseHandler.Invoke(DialogArgs.Yes);
		};
		_okButton.FontPath = "Fonts/Rodchenko";
		_okButton.FontSize = 40;
		_okButton.Text = LangLibrary.GetText("Free.Install");
		_okButton.TextColor = Color.black;
		_okButton.Load();
		_okButton.Label.transform.localRotation = Quaternion.Euler(0, 0, 2);

		_panel.AddChild(_okButton);
		_targets.Add(_okButton, false);
		_panel.Sort();
		// Moved 20 units down after Sort, so the shift is applied on top of the stacked position.
		_okButton.transform.Translate(0, -20, 0);

		_closeButton = new GameObject("CloseButton").AddComponent<KSpriteButton>();
		_closeButton.transform.parent = transform;
		// Reads _back.Size, so the background must be loaded first; the button sits 112 and 118
		// units in from its top-right corner.
		_closeButton.transform.localPosition = new Vector3(_back.Size.x * 0.5f-112, _back.Size.y * 0.5f-118, -2);
		_closeButton.SortingOrder = 1;
		_closeButton.Layer = 8;
		_closeButton.NormalColor = Color.white;
		_closeButton.PressedColor = Palette.Gold;
		_closeButton.CollectionPath = "Atlases/Free/Free";
		_closeButton.NormalSpritePath = "Close";
		_closeButton.IsPressBounce = false;
		_closeButton.OnPressed += delegate(object sender, EventArgs e) 
		{
			OnCloseHandler.Invoke(DialogArgs.No);	
		};
		_closeButton.Load();
		// Added last, so in AnimateIn its vertical flip is the one that carries the base.AnimateIn
		// callback; any entry added after it would take that role.
		_targets.Add(_closeButton, true);

		BoxCollider2D boxCollider = gameObject.AddComponent<BoxCollider2D>();
		boxCollider.size = Help.TargetScreenSize;
	}

	/// <summary>
	/// Creates a strip whose sprite name is the given name, stacks it in _panel, registers it for a
	/// horizontal flip and gives it a centered caption as a child.
	/// </summary>
	KSprite LoadPanel(string name, string text = "", float angle = 0)
	{
		KSprite panel = new GameObject(name).AddComponent<KSprite>();
		panel.CollectionPath = "Atlases/Free/Free";
		panel.SpritePath = name;
		panel.Load();
		_panel.AddChild(panel);
		_targets.Add(panel, false);

		KText label = new GameObject("text").AddComponent<KText>();
		label.transform.parent = panel.transform;
		label.transform.localPosition = new Vector3(0, -3, -0.1f);
		// An angle of 0 leaves the caption unrotated; Load passes 4.5 for dark strips and -1 for
		// light ones.
		if(angle != 0) label.transform.localRotation = Quaternion.Euler(0, 0, angle);
		label.SortingOrder = panel.SortingOrder;
		label.gameObject.layer = panel.gameObject.layer;
		label.HorizontalAlignment = TextLabel.HorizontalAlignment.Center;
		label.VerticalAlignment = TextLabel.VerticalAlignment.Center;
		label.FontSize = 40;
		label.FontPath = "Fonts/Rodchenko";
		label.Text = text;

		return panel;
	}

	public override void AnimateIn()
	{
		//Pre-animation initialization of targets for AnimateIn
		foreach(KeyValuePair<IActionTarget, bool> pair in _targets)
		{
			if(pair.Value == true) pair.Key.Scale = new Vector3(0, 1, 1);
			else pair.Key.Scale = new Vector3(1, 0, 1);
		}

		Animations.VerticalFlipIn(_back, null ,delegate {
			float delay = 0f;
			float offset = 0.1f;

			// Each element starts 0.1 s after the previous one; with six targets the close button,
			// last, starts at 0.5 s.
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
		});
	}

	protected override void AnimateOut()
	{
		SceneController.Instance.TouchEnabled = false;

		float offset = 0.1f;

		// Exit staggers in reverse: with six targets the first entry waits 0.6 s and the last 0.1
		// s, so the close button leaves first. The background then flips out after 0.6 s and the
		// blur drops at 0.7 s.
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

		Animations.VerticalFlipOut(_back, delay, callBack: delegate {
			base.AnimateOut();
		});
	}

	void Close(DialogArgs e)
	{
		// Only the install button's Yes result starts the full-version flow; the close button's No
		// result just plays the exit.
		if(e.IsPositive)
		{
			Help.GetFullVersion("GameResult_OpenFullVersion");
		}
		AnimateOut();
	}
}
