/*
 * Static helpers that build tween sequences from the Alpha action types and start them on an
 * IActionTarget. A helper may first set a start state directly, such as alpha 0, zero scale or an
 * offset position, and then calls RunAction one or more times. Each call gets its own sequence led
 * by the same delay, so fade, movement and scale are timed to begin after the same wait. Optional
 * action delegates run partway through, often when the target is edge-on or its motion starts, and
 * callBack delegates run after the last timed step. Some helpers build on others: HorizontalFlip
 * on HorizontalFlipOut and HorizontalFlipIn, and ShadeVoid on Void and ApplyColor.
 */
using UnityEngine;
using System;
using Action = System.Action;
using Alpha;

public static class Animations
{
	/// <summary>
	/// Three sequences share the delay and last 0.7 s each: alpha fades to 0, the target moves to
	/// 75 units above screen centre, and x scale goes to 0 in 0.35 s and then up to 1.5 in another
	/// 0.35 s. The fade colour keeps the rgb that target.Color has at call time.
	/// </summary>
	public static void CardFlip (IActionTarget target, float delay = 0, Action callBack = null, Action action = null)
	{
		target.RunAction (new ActionSequence (
			new ActionDelay (delay),
			new ActionEaseExponentialIn (new ActionColorTo (new Color (target.Color.r, target.Color.g, target.Color.b, 0), 0.7f))));
		target.RunAction (new ActionSequence (
			new ActionDelay (delay),
			new ActionEaseExponentialInOut (new ActionPositionTo (Help.ScreenCenter + new Vector3 (0, 75, 0), 0.7f))));
		target.RunAction (new ActionSequence (
			new ActionDelay (delay),
			new ActionEaseExponentialIn (new ActionScaleTo (new Vector3 (0f, 1.25f, 1.25f), 0.35f)),
			new ActionCallFunc ((IActionTarget arg) => {
				// Runs at the 0.35 s mark, when x scale is 0 and the target is edge-on, so
				// anything swapped here is not seen changing.
				if (action != null) {
					action ();
				}
			}),
			new ActionEaseExponentialOut (new ActionScaleTo (new Vector3 (1.5f, 1.5f, 1.5f), 0.35f)),
			new ActionCallFunc ((IActionTarget arg) => {
				// Fires 0.7 s after the delay, which is also when the fade and the move end.
				if (callBack != null) {
					callBack ();
				}
			})));
	}

	/// <summary>
	/// Collapses y and z to 0, swaps the rotation while the target is flat, then grows back to
	/// scale 1 on every axis, so any earlier scale is lost.
	/// </summary>
	public static void VerticalFlip (IActionTarget target, float delay = 0)
	{
		target.RunAction (new ActionSequence (
			new ActionDelay (delay),
			new ActionEaseExponentialIn (new ActionScaleTo (new Vector3 (1f, 0, 0), 0.15f)),
			new ActionCallFunc ((IActionTarget arg) => {
				// Toggles between 0 and 180 degrees: a z rotation within (179, 181) becomes 0, and
				// anything else becomes 180. For example, 180 gives 0, 0 gives 180, and 90 gives
				// 180.
				target.Rotation = new Vector3 (0, 0, target.Rotation.z > 179 && target.Rotation.z < 181 ? 0 : 180);
			}),
			new ActionEaseExponentialOut (new ActionScaleTo (new Vector3 (1f, 1f, 1f), 0.15f))));
	}

	public static void VerticalFlipIn (IActionTarget target, float? delay = null, Action callBack = null)
	{
		// The x scale starts at 0 so the target appears to open outward from its vertical centre
		// line.
		target.Scale = new Vector3 (0, 1, 1);
		// A null delay picks a random wait from 0 to 0.3 s, so several targets started together
		// open at staggered times. Passing 0 gives no wait.
		target.RunAction (new ActionSequence (
			new ActionDelay (delay == null ? UnityEngine.Random.Range (0, 0.3f) : (float)delay),
			new ActionEaseExponentialOut (new ActionScaleTo (new Vector3 (1f, 1f, 1f), 0.3f)),
			new ActionCallFunc ((IActionTarget arg) => {
				if (callBack != null) {
					callBack ();
				}
			})));
	}

	public static void VerticalFlipOut (IActionTarget target, float? delay = null, bool playSound = false, Action callBack = null)
	{
		// A null delay picks a random wait from 0 to 0.5 s. The sound plays after that wait, as
		// the shrink starts, not at call time.
		target.RunAction (new ActionSequence (
			new ActionDelay (delay == null ? UnityEngine.Random.Range (0, 0.5f) : (float)delay),
			new ActionCallFunc ((IActionTarget arg) => {
				if (playSound) {
					SoundManager.Instance.PlaySfx (Audio.FlipSfx);
				}
			}),
			new ActionEaseExponentialIn (new ActionScaleTo (new Vector3 (0f, 1f, 1f), 0.3f)),
			new ActionDelay (0.5f),
			new ActionCallFunc ((IActionTarget arg) => {
				// The 0.5 s hold after the 0.3 s shrink puts callBack 0.8 s after the delay.
				if (callBack != null) {
					callBack ();
				}
			})));
	}

	public static void HorizontalFlipIn (IActionTarget target, float delay = 0, Action callBack = null, float scale = 1)
	{
		// Only y starts at 0; x and z jump straight to scale, so the target opens vertically at
		// its final width.
		target.Scale = new Vector3 (scale, 0, scale);
		target.RunAction (new ActionSequence (
			new ActionDelay (delay),
			new ActionEaseExponentialOut (new ActionScaleTo (new Vector3 (scale, scale, scale), 0.3f)),
			new ActionCallFunc ((IActionTarget arg) => {
				if (callBack != null) {
					callBack ();
				}
			})));
	}

	public static void HorizontalFlipOut (IActionTarget target, float delay = 0, Action callBack = null)
	{
		// Sets x and z to 1 while y shrinks to 0, so a target scaled to anything else snaps to
		// width 1 first.
		target.RunAction (new ActionSequence (
			new ActionDelay (delay),
			new ActionEaseExponentialIn (new ActionScaleTo (new Vector3 (1, 0, 1), 0.3f)),
			new ActionCallFunc ((IActionTarget arg) => {
				if (callBack != null) {
					callBack ();
				}
			})));
	}

	public static void HorizontalFlip (IActionTarget target, Action action = null)
	{
		// Out then in, 0.6 s in total. action runs while the target is flat, and the default scale
		// of HorizontalFlipIn leaves the target at scale 1.
		HorizontalFlipOut (target, callBack: () => {
			if (action != null) {
				action ();
			}
			HorizontalFlipIn (target);
		});
	}

	public static void Stamp (IActionTarget target, Action callBack = null)
	{
		target.Color = new Color (target.Color.r, target.Color.g, target.Color.b, 0);
		// Starts the target twice as far from ScreenCenter in x and y, then moves it back. With
		// centre (400, 300) and position (500, 350), it starts at (600, 400) and returns to (500,
		// 350), shrinking from 1.5 to 1 and fading in, all over 0.7 s.
		Vector3 reserve = target.Position;
		target.Position = new Vector3 (Help.ScreenCenter.x + (reserve.x - Help.ScreenCenter.x) * 2,
			Help.ScreenCenter.y + (reserve.y - Help.ScreenCenter.y) * 2,
			reserve.z);
		target.Scale = new Vector3 (1.5f, 1.5f, 1.5f);

		target.RunAction (new ActionEaseExponentialIn (new ActionPositionTo (reserve, 0.7f)));
		target.RunAction (new ActionEaseExponentialIn (new ActionScaleTo (new Vector3 (1f, 1f, 1f), 0.7f)));
		// This colour is built after alpha was zeroed, so only alpha changes, to 1; callBack
		// follows at 0.7 s.
		target.RunAction (new ActionSequence (
			new ActionEaseExponentialIn (new ActionColorTo (new Color (target.Color.r, target.Color.g, target.Color.b, 1), 0.7f)),
			new ActionCallFunc ((IActionTarget arg) => {
				if (callBack != null) {
					callBack ();
				}
			})));
	}

	public static void Void (IActionTarget target, float delay = 0, Action action = null, Action callBack = null)
	{
		// Scale and fade both take 0.4 s after the delay, so callBack comes when the target has
		// shrunk to 0 and is fully transparent. action runs as they start.
		target.RunAction (new ActionSequence (
			new ActionDelay (delay),
			new ActionEaseBackIn (new ActionScaleTo (0, 0.4f), 1.70158f)));
		target.RunAction (new ActionSequence (
			new ActionDelay (delay),
			new ActionCallFunc ((IActionTarget arg) => {
				if (action != null) {
					action ();
				}
			}),
			new ActionEaseExponentialIn (new ActionColorTo (new Color (target.Color.r, target.Color.g, target.Color.b, 0), 0.4f)),
			new ActionCallFunc ((IActionTarget arg) => {
				if (callBack != null) {
					callBack ();
				}
			})));
	}

	public static void ShadeVoid (IActionTarget target, float delay = 0, Action action = null)
	{
		// After Void ends, the target is restored to scale 1 as transparent white, then ApplyColor
		// tints it toward Palette.MiddleGray over 0.2 s.
		Void (target, delay, action, () => {
			target.Scale = new Vector3 (1, 1, 1);
			target.Color = new Color (1, 1, 1, 0);
			ApplyColor (target, Palette.MiddleGray);
		});
	}

	public static void Shield (IActionTarget target, float delay = 0, Action callBack = null)
	{
		// Starts at zero scale and grows to 1 over 0.3 s after the delay.
		target.Scale = new Vector3 (0, 0, 0);
		target.RunAction (new ActionSequence (
			new ActionDelay (delay),
			new ActionEaseBackOut (new ActionScaleTo (1, 0.3f), 1.70158f),
			new ActionCallFunc ((IActionTarget arg) => {
				if (callBack != null) {
					callBack ();
				}
			})));
	}

	public static void BreakShield (IActionTarget target, bool right, float delay = 0, Action callBack = null)
	{
		// right picks the direction: true moves toward +x and rotates -20 degrees, false mirrors
		// both. The fade and rotation start at delay + 0.5 s, together with the 15-unit slide that
		// follows a 0.01 s nudge of 4 units.
		target.RunAction (new ActionSequence (
			new ActionDelay (delay + 0.5f),
			new ActionColorTo (new Color (target.Color.r, target.Color.g, target.Color.b, 0), 0.4f)));
		target.RunAction (new ActionSequence (
			new ActionDelay (delay + 0.5f),
			new ActionRotateBy (new Vector3 (0, 0, right ? -20 : 20), 0.4f)));
		target.RunAction (new ActionSequence (
			new ActionDelay (delay),
			new ActionPositionBy (right ? 4 : -4, 0, 0, 0.01f),
			new ActionDelay (0.5f),
			new ActionPositionBy (right ? 15 : -15, 0, 0, 0.4f),
			new ActionCallFunc ((IActionTarget arg) => {
				if (callBack != null) {
					callBack ();
				}
			})));
	}

	public static void ApplyColor (IActionTarget target, Color color, float delay = 0, Action action = null)
	{
		target.RunAction (new ActionSequence (
			new ActionDelay (delay),
			new ActionCallFunc ((IActionTarget arg) => {
				if (action != null) {
					action ();
				}
			}),
			new ActionColorTo (color, 0.2f)));
	}

	public static void FlyAway (IActionTarget target, float delay = 0, Action action = null, Action callBack = null)
	{
		// The target is hidden until the delay, shown in 0.01 s, and rises 30 units over 1 s. The
		// second sequence fades it from delay + 1.5 s to delay + 2 s and then fires callBack,
		// giving a 0.5 s hold at the top.
		target.Color = new Color (target.Color.r, target.Color.g, target.Color.b, 0);
		target.RunAction (new ActionSequence (
			new ActionDelay (delay),
			new ActionCallFunc ((IActionTarget arg) => {
				if (action != null) {
					action ();
				}
			}),
			new ActionColorTo (new Color (target.Color.r, target.Color.g, target.Color.b, 1), 0.01f),
			new ActionEaseExponentialOut (new ActionPositionBy (0, 30, 0, 1))));
		target.RunAction (new ActionSequence (
			new ActionDelay (delay + 1.5f),
			new ActionColorTo (new Color (target.Color.r, target.Color.g, target.Color.b, 0), 0.5f),
			new ActionCallFunc ((IActionTarget arg) => {
				if (callBack != null) {
					callBack ();
				}
			})));
	}

	public static void BlowRight (IActionTarget target, float delay, float zOffset, Action callBack = null)
	{
		// One random duration, 1 to 1.5 s, is shared by the rotation and the move so they end
		// together.
		float rand = 1 + UnityEngine.Random.Range (0f, 0.5f);
		target.RunAction (new ActionSequence (
			new ActionDelay (delay),
			new ActionRotateBy (new Vector3 (0, 0, UnityEngine.Random.Range (20, 60)), rand)));
		// The integer Range overloads exclude the maximum: the turn is 20 to 59 degrees and the y
		// drift is -40 to 39. The target ends 100 units past TargetScreenMax.x with z set to
		// zOffset.
		target.RunAction (new ActionSequence (
			new ActionDelay (delay),
			new ActionPositionTo (new Vector3 (Help.TargetScreenMax.x + 100,
				target.Position.y + UnityEngine.Random.Range (-40, 40), zOffset), rand),
			new ActionCallFunc ((IActionTarget arg) => {
				if (callBack != null) {
					callBack ();
				}
			})));
	}

	public static void DropDown (IActionTarget target, float delay = 0, Action action = null, Action callBack = null)
	{
		// The target starts transparent at scale 4. It fades in over 0.3 s while bouncing down to
		// scale 1 over 0.6 s, and callBack waits for the longer scale step.
		target.Color = new Color (target.Color.r, target.Color.g, target.Color.b, 0);
		target.Scale = new Vector3 (4, 4, 4);
		target.RunAction (new ActionSequence (
			new ActionDelay (delay),
			new ActionColorTo (new Color (target.Color.r, target.Color.g, target.Color.b, 1), 0.3f)));
		target.RunAction (new ActionSequence (
			new ActionDelay (delay),
			new ActionCallFunc ((IActionTarget arg) => {
				if (action != null) {
					action ();
				}
			}),
			new ActionEaseBounceOut (new ActionScaleTo (new Vector3 (1, 1, 1), 0.6f)),
			new ActionCallFunc ((IActionTarget arg) => {
				if (callBack != null) {
					callBack ();
				}
			})));
	}

	public static void Bubble (IActionTarget target)
	{
		// Starts at once with no delay and ends by settling to scale 1 with a bounce, 0.8 s in
		// total.
		target.RunAction (new ActionSequence (
			new ActionEaseBackIn (new ActionScaleBy (0.3f, 0.4f), 1.70158f),
			new ActionEaseBounceOut (new ActionScaleTo (1, 0.4f))));
	}

	public static void GoTo (IActionTarget target, Vector3 position, float delay = 0)
	{
		target.RunAction (new ActionSequence (
			new ActionDelay (delay),
			new ActionEaseBounceOut (new ActionPositionTo (position, 0.4f))));
	}

	public static void XBounce (IActionTarget target, float x = 0.25f)
	{
		// With the default x of 0.25 the target stretches to (1.25, 0.875, 1), then bounces back
		// to 1 over another 0.3 s.
		target.RunAction (new ActionSequence (
			new ActionEaseElasticIn (new ActionScaleTo (new Vector3 (1 + x, 1 - x * 0.5f, 1), 0.3f)),
			new ActionEaseBounceOut (new ActionScaleTo (1, 0.3f))));
	}

	public static void DestroyHand (IActionTarget target)
	{
		target.RunAction (new ActionSequence (
			new ActionEaseElasticIn (new ActionScaleTo (new Vector3 (0, 0, 0), 0.5f)),
			new ActionCallFunc ((IActionTarget fu) => {
				// Only a KSprite target has its GameObject destroyed; any other target stays at
				// zero scale.
				if (target as KSprite != null) {
					UnityEngine.Object.Destroy (((KSprite)target).gameObject);
				}
			})));
	}

	public static void MMFlyIn (IActionTarget target, float width, float delay = 0)
	{
		Vector3 reserved = target.Position;
		// Shifts the target left by half of (screen width + width) and 60 down, then springs back.
		// With TargetScreenSize.x 800 and width 200, it starts 500 units left.
		target.Position += new Vector3 ((Help.TargetScreenSize.x + width) * -0.5f, -60f, 0);
		target.RunAction (new ActionSequence (
			new ActionDelay (delay),
			new ActionEaseElasticOut (new ActionPositionTo (reserved, 0.5f))));
	}

	public static void MMBubble (IActionTarget target, float delay)
	{
		target.Scale = new Vector3 (0, 0, 0);
		target.RunAction (new ActionSequence (
			new ActionDelay (delay),
			new ActionEaseBackOut (new ActionScaleTo (1, 0.5f), 1.70158f)));
	}

	public static void FadeOut (IActionTarget target, float delay, float scaleFactor = 2, Action callBack = null, float callBackDelay = 0)
	{
		// Scale and fade both run 0.7 s after the delay; callBack then waits a further
		// callBackDelay.
		target.RunAction (new ActionSequence (
			new ActionDelay (delay),
			new ActionEaseBackOut (new ActionScaleTo (scaleFactor, 0.7f), 1.70158f)));
		target.RunAction (new ActionSequence (
			new ActionDelay (delay),
			new ActionEaseBackOut (new ActionColorTo (new Color (target.Color.r, target.Color.g, target.Color.b, 0), 0.7f), 1.70158f),
			new ActionDelay (callBackDelay),
			new ActionCallFunc ((IActionTarget fu) => {
				if (callBack != null) {
					callBack ();
				}
			})));
	}

	public static void FadeIn (IActionTarget target, float delay, float scaleFactor = 2, Action callBack = null, float callBackDelay = 0)
	{
		// The reverse of FadeOut: it starts transparent at scaleFactor, then shrinks to 1 and
		// fades to alpha 1.
		target.Color = new Color (target.Color.r, target.Color.g, target.Color.b, 0);
		target.Scale = new Vector3 (scaleFactor, scaleFactor, scaleFactor);
		target.RunAction (new ActionSequence (
			new ActionDelay (delay),
			new ActionEaseBackOut (new ActionScaleTo (1, 0.7f), 1.70158f)));
		target.RunAction (new ActionSequence (
			new ActionDelay (delay),
			new ActionEaseBackOut (new ActionColorTo (new Color (target.Color.r, target.Color.g, target.Color.b, 1), 0.7f), 1.70158f),
			new ActionDelay (callBackDelay),
			new ActionCallFunc ((IActionTarget fu) => {
				if (callBack != null) {
					callBack ();
				}
			})));
	}

	public static void Shake (IActionTarget target)
	{
		// The turns of +5, -10 and +5 degrees cancel, so the target ends at its starting rotation
		// after 0.4 s.
		target.RunAction (new ActionSequence (
			new ActionEaseExponentialOut (new ActionRotateBy (new Vector3 (0, 0, 5), 0.1f)),
			new ActionEaseExponentialInOut (new ActionRotateBy (new Vector3 (0, 0, -10), 0.2f)),
			new ActionEaseExponentialIn (new ActionRotateBy (new Vector3 (0, 0, 5), 0.1f))
		));
	}

	public static void Bomb (IActionTarget target, float transparent, float delay)
	{
		Vector3 newPosit = new Vector3 (-400, -400, 0);
		// Subtracting (-400, -400, 0) puts the target 400 units up and right. PositionBy with the
		// same vector brings it back over 0.5 s while alpha rises from 0 to transparent.
		target.Position -= newPosit;
		target.Color = new Color (target.Color.r, target.Color.g, target.Color.b, 0);
		target.RunAction (new ActionSequence (
			new ActionDelay (delay), 
			new ActionEaseExponentialOut (new ActionPositionBy (newPosit, 0.5f))));
		target.RunAction (new ActionSequence (
			new ActionDelay (delay),
			new ActionEaseExponentialOut (new ActionColorTo (new Color (target.Color.r, target.Color.g, target.Color.b, transparent), 0.5f))
		));
	}

	public static void MagneticBlowUp (IActionTarget target, Vector3 collapsePoint, Action callBack = null)
	{
		// First the target moves 30% of the way to collapsePoint over 2 s; from (0, 0) toward
		// (100, 0) it reaches (30, 0). ActionPositionRandom then takes 1 s.
		target.RunAction (new ActionSequence (
			new ActionEaseExponentialOut (new ActionPositionTo (Vector3.Lerp (target.Position, collapsePoint, 0.3f), 2f)),
			new ActionEaseExponentialOut (new ActionPositionRandom (collapsePoint, 300, 100, 1))));
		// The rotation steps last 2 s and 1 s, matching the position steps so both finish at 3 s.
		target.RunAction (new ActionSequence (
			new ActionEaseExponentialOut (new ActionRotateBy (new Vector3 (0, 0, Help.Random.Next (-45, 45)), 2)),
			new ActionEaseExponentialOut (new ActionRotateBy (new Vector3 (0, 0, Help.Random.Next (-90, 90)), 1))));
	}
}
