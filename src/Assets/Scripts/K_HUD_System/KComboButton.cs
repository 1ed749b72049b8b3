/*
 * Icon button that latches: a press only moves Normal to Pressed, and release plays the click
 * sound without resetting State.
 */
using UnityEngine;
using uxLib;

public class KComboButton : KIconButton
{	
	public override void Load ()
	{
		base.Load ();
	
		// Applies PressedColor for a state set before Load.
		if (State == KButtonState.Pressed)
		{
			_mesh.Color = PressedColor;
		}
	}
	
	protected override void OnPress ()
	{
		if(State == KButtonState.Normal)
			State = KButtonState.Pressed;
	}
	
	public override KButtonState State
	{
		get{ return base.State; }
		set
		{
			base.State = value;
			if(_isLoaded && State == KButtonState.Pressed)
			{
				Animations.XBounce(this);
			}
		}
	}
	
	protected override void OnUnpress ()
	{
		SoundManager.Instance.PlaySfx (ClickSfx != null? ClickSfx: ClickDefaultSfx);
	}

}
