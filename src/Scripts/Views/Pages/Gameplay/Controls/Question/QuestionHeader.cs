/*
 * Draws the question header: a dark red label with a matching icon to its left, centred together
 * as one group. Load picks the text and icon from the target and fades them in. Reload fades out,
 * swaps text and icon, and fades back in. The Color override changes only alpha, so fades keep the
 * dark red on both parts.
 */
using Alpha;
using UnityEngine;

public class QuestionHeader : KText
{
	private const int MARGIN = 30;
	private KSprite _icon;

	public QuestionHeader()
	{
	}

	public override void Load()
	{
		throw new System.NotSupportedException("Loading QuestionHeader without parameters doesn't supported!");
	}

	public void Load(Target target = null)
	{
		HorizontalAlignment = uxLib.TextLabel.HorizontalAlignment.Center;
		VerticalAlignment = uxLib.TextLabel.VerticalAlignment.Center;
		FontSize = 80;
		FontPath = "Fonts/Rodchenko";
		// Set through base because the override below also touches _icon, which does not exist yet
		// at this point.
		base.Color = Palette.DarkRed;

		// No target gives the consul header; a faction whose disorder has TurnsLeft at or below
		// zero shows the disorder name, any other faction an audience label, and other targets
		// their own name.
		if (target == null)
		{
			Text = LangLibrary.GetText("Game.Consul");
		}
		else if (target.GetType() == typeof(Faction) && (target as Faction).ActiveDisorder != null && (target as Faction).ActiveDisorder.TurnsLeft <= 0)
		{
			Text = (target as Faction).ActiveDisorder.Name.ToLower();
		}
		else if (target.GetType() == typeof(Faction))
		{
			Text = LangLibrary.GetText("Action.Audience").ToLower();
		}
		else
		{
			Text = target.Name;
		}

		base.Load();

		var labelSize = Label.Size;

		_icon = new GameObject("Icon").AddComponent<KSprite>();
		_icon.transform.parent = transform;
		_icon.CollectionPath = "Atlases/SmallIcons/SmallIcons";
		_icon.Color = Palette.DarkRed;
		_icon.SpritePath = target == null ? "Consul" : target.KeyName;
		// The icon sits left of the label with a 30-unit gap, and the header then moves right by
		// half of icon plus gap; with a 200-wide label and 60-wide icon the icon lands at -160 and
		// the header shifts 45.
		_icon.transform.localPosition = new Vector3(-labelSize.x*0.5f - _icon.Size.x*0.5f - MARGIN, 0, 0);

		transform.Translate((_icon.Size.x + MARGIN)*0.5f, 0, 0);
		AnimateIn();
	}

	public void Reload(Target target = null)
	{
		RunAction(new ActionSequence(
					  new ActionColorTo(new Color(Color.r, Color.g, Color.b, 0), 0.3f),
					  new ActionCallFunc(arg =>
											 {
												 // Position resets before the new text is measured,
												 // so the Translate below starts from the native spot
												 // rather than adding to the earlier shift.
												 NativePosition(0.5f, 0.83f, transform.position.z);
												 if (target == null)
												 {
													 Text = LangLibrary.GetText("Game.Consul");
												 }
												 else if (target.GetType() == typeof(Faction) && (target as Faction).ActiveDisorder != null && (target as Faction).ActiveDisorder.TurnsLeft <= 0)
												 {
													 Text = (target as Faction).ActiveDisorder.Name.ToLower();
												 }
												 else if (target.GetType() == typeof (Faction))
												 {
													 Text = LangLibrary.GetText("Action.Audience").ToLower();
												 }
												 else
												 {
													 Text = target.Name;
												 }
												 var labelSize = Label.Size;
												 _icon.SpritePath = target == null ? "Consul" : target.KeyName;
												 _icon.transform.localPosition = new Vector3(-labelSize.x*0.5f - _icon.Size.x*0.5f - MARGIN, 0, 0);
												 transform.Translate((_icon.Size.x + MARGIN)*0.5f, 0, 0);
											 }),
					  new ActionColorTo(new Color(Color.r, Color.g, Color.b, 1), 0.3f)
						  ));
	}

	public override Color Color
	{
		get { return base.Color; }
		set
		{
			base.Color = new Color(base.Color.r, base.Color.g, base.Color.b, value.a);
			_icon.Color = new Color(_icon.Color.r, _icon.Color.g, _icon.Color.b, value.a);
		}
	}

	private void AnimateIn()
	{
		Color = new Color(1, 1, 1, 0);
		RunAction(new ActionColorTo(new Color(1, 1, 1, 1), 0.5f));
	}

	public void AnimateOut(float length)
	{
		RunAction(new ActionColorTo(new Color(1, 1, 1, 0), length));
	}
}
