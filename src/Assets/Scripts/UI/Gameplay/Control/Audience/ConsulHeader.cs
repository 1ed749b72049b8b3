/*
 * Header text with the consul icon 85 units above it; it fades in on Load and fades out through
 * AnimateOut.
 */
using Alpha;
using UnityEngine;
using uxLib;

public class ConsulHeader:KText {
	private KSprite _icon;

	public ConsulHeader() {
	}

	public override void Load() {
		FontPath = "Fonts/MyriadPro";
		HorizontalAlignment = TextLabel.HorizontalAlignment.Center;
		VerticalAlignment = TextLabel.VerticalAlignment.Bottom;
		FontSize = 36;
		MaxWidth = Help.ScreenSize.x * 0.9f;
		base.Color = Color.black;
		_icon = new GameObject("ConsulIcon").AddComponent<KSprite>();
		_icon.transform.parent = gameObject.transform;
		_icon.CollectionPath = "Atlases/Gameplay/Gameplay";
		_icon.SpritePath = "Consul";
		_icon.transform.localPosition = new Vector3(0f, 85f, 0f);
		base.Load();
		AnimateIn();
	}

	public override Color Color {
		get {
			return base.Color;
		}
		set {
			// The text keeps its black RGB and takes only the alpha, while the icon takes the
			// whole colour, so the fades tint the icon white.
			base.Color = new Color(base.Color.r, base.Color.g, base.Color.b, value.a);
			_icon.Color = value;
		}
	}

	private void AnimateIn() {
		Color = new Color(1f, 1f, 1f, 0f);
		RunAction(new ActionColorTo(new Color(1f, 1f, 1f, 1f), 0.5f));
	}

	public void AnimateOut() {
		RunAction(new ActionColorTo(new Color(1f, 1f, 1f, 0f), 0.3f));
	}
}
