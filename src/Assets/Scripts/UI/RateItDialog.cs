/*
 * Builds and runs a rate-the-app popup: a red rectangle sized to a stacked title, star, text and
 * rate button, with a close button in its corner. Elements are registered in _targets with a flag
 * choosing their flip axis. AnimateIn and AnimateOut stagger them around the background's own
 * flip, with the exit in reverse order. Both buttons raise OnCloseHandler, handled by Close. A
 * positive result opens the rate-and-review page and marks the player as having rated, any other
 * result logs a cancel event, and both paths play the exit.
 */
using System;
using Action = System.Action;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

using uxLib.Globalization;
using TouchScript.Gestures;
using uxLib.Analytics;

using Alpha;

using uxLib;

public class RateItDialog : Dialog
{
	RectMesh _back;
	StackPanel _panel;

	KText _title,
		  _text;

	KSprite _star;

	KSpriteButton _closeButton;
	KSimpleButton _okButton;

	/// <summary>
	/// True flips on the vertical axis, false on the horizontal; insertion order sets the stagger
	/// order, and the last entry carries the base.AnimateIn callback.
	/// </summary>
	Dictionary<IActionTarget, bool> _targets;

	/// <summary>
	/// Set once the positive path runs, so the cancel event is not logged for that close.
	/// </summary>
	private bool _flurry_logged = false;

	public static RateItDialog Show(Action closeAction = null)
	{
		RateItDialog dialog = new GameObject("RateItPopup").AddComponent<RateItDialog>();
		dialog.Load();
		// closeAction is stored in the base CallBack rather than added to OnCloseHandler.
		dialog.CallBack = closeAction;
		return dialog;
	}

	public void Load()
	{	
		this.OnCloseHandler += new DialogHandler(Close);
		
		_targets = new Dictionary<IActionTarget, bool>();
		
		_back = new GameObject("Back").AddComponent<RectMesh>();
		_back.transform.parent = this.transform;
		_back.transform.localPosition = new Vector3(0, 0, 0);
		_back.gameObject.layer = 8;
		_back.SortingOrder = 1;
		
		_panel = new GameObject("Panel").AddComponent<StackPanel>();
		_panel.SortingOrder = 1;
		_panel.Layer = 8;
		_panel.Offset = 30;	
		_panel.transform.parent = this.transform;
		_panel.transform.localPosition = new Vector3(0, 0, -1);
		_panel.Load();
		
		_title = new GameObject("Title").AddComponent<KText>();
		_title.FontPath = "Fonts/Rodchenko";
		_title.FontSize = 40;
		_title.Color = Color.white;
		_title.Text = LangLibrary.GetText("Rate.Title");
        _title.Load();
		_panel.AddChild(_title);
		_targets.Add(_title, false);

		_star = new GameObject("Star").AddComponent<KSprite>();
		_star.CollectionPath = "Atlases/Gameplay/Gameplay";
		_star.SpritePath = "Star";
		_star.Load();
		_panel.AddChild(_star);
		_targets.Add(_star, true);
		
		_text = new GameObject("Text").AddComponent<KText>();
		_text.Text = LangLibrary.GetText("Rate.Text");
		_text.FontPath = "Fonts/MyriadPro";
		_text.FontSize = 30;
		_text.Color = Color.black;
		_text.MaxWidth = Help.ScreenSize.x * 0.8f;
		_text.Load();
		_panel.AddChild(_text);
		_targets.Add(_text, false);    
		
		_okButton = new GameObject("RateButton").AddComponent<KSimpleButton>();
		_okButton.FontPath = "Fonts/Rodchenko";
		_okButton.FontSize = 29;
		_okButton.Text = LangLibrary.GetText("Rate.Button");
		_okButton.Size = KSimpleButton.DEFAULT_SIZE;
		_okButton.NormalColor = Color.black;
		_okButton.TextColor = Color.white;
		_okButton.OnPressed += delegate(object sender, System.EventArgs e) {
			OnCloseHandler.Invoke(DialogArgs.Yes);
		};
		_okButton.Load();
		_panel.AddChild(_okButton);
		_targets.Add(_okButton, false);       

		_panel.Sort();
	
		// Built after Sort so _panel.Size holds the stacked height; the background is 90% of
		// screen width and 50 units taller than the stack.
		_back.Build(new Vector3(Help.ScreenSize.x * 0.9f,_panel.Size.y + 50), Palette.Red);

		_closeButton = new GameObject("CloseButton").AddComponent<KSpriteButton>();
		_closeButton.transform.parent = transform;
		// Placed after Build because it reads _back.Size: 50 units in from the top-right corner
		// and in front at z -2.
		_closeButton.transform.localPosition = new Vector3(_back.Size.x * 0.5f-50, _back.Size.y * 0.5f-50, -2);
		_closeButton.SortingOrder = 1;
		_closeButton.Layer = 8;
		_closeButton.NormalColor = Palette.DarkRed;
		_closeButton.PressedColor = Palette.Gold;
		_closeButton.CollectionPath = "Atlases/Result/Result";
		_closeButton.NormalSpritePath = "Close";
		_closeButton.IsPressBounce = false;
		_closeButton.OnPressed += delegate(object sender, EventArgs e) 
		{
			OnCloseHandler.Invoke(DialogArgs.No);	
		};
		_closeButton.Load();
		// Added last, so with five targets its vertical flip starts at 0.4 s and calls
		// base.AnimateIn.
		_targets.Add(_closeButton, true);
		
		BoxCollider2D boxCollider = gameObject.AddComponent<BoxCollider2D>();
		boxCollider.size = Help.TargetScreenSize;
	}

	public override void AnimateIn()
	{
		//Pre-animation initialization of targets for AnimateIn
		foreach(KeyValuePair<IActionTarget, bool> pair in _targets)
		{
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
		});
	}

	protected override void AnimateOut()
	{
		SceneController.Instance.TouchEnabled = false;

		float offset = 0.1f;

		// With five targets the delays run from 0.5 down to 0.1 s, so the close button leaves
		// first; the background flips out at 0.5 s and the blur drops at 0.6 s.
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

	void Close(DialogArgs e)
	{
		if(e.IsPositive)
		{
			Application.OpenURL(uxAssembly.Instance.GetRateAndReviewUrl(null));
            Player.RealPlayer.IsApplicationRated = true;
			_flurry_logged = true;
		}

		// Logs the cancel event only when this close was not positive and no earlier positive
		// close set the flag.
		if(!_flurry_logged)
		{
			uxFlurry.Instance.LogEvent("RateIt", "Result", "Canceled");
		}

		AnimateOut();
	}
}
