/*
 * Shows one achievement as a tinted badge with its icon, a caption and a wrapped description. The
 * view is laid out either centred on the origin or as a tappable row to the right of it. The
 * parameterised Load builds and loads every child before placing them, because the placement reads
 * their measured sizes. Size then reports the combined bounds, and Layer and SortingOrder forward
 * to the children once loaded.
 */
using UnityEngine;
using Alpha;
using uxLib;


public class AchievementView:KGUI
{
	private const float OFFSET = 5f;
	private KSprite _back;
	private KSprite _icon;
	private KText _caption;
	private KText _description;
	public  AchievementView(){
	}
	public override int Layer{
		get{return base.Layer;}
		set{
			base.Layer = value;
			if(_isLoaded){
				_back.Layer = value;
				_icon.Layer = value;
				_caption.Layer = value;
				_description.Layer = value;
			}
		}
	}
	public override int SortingOrder{
		get{
			return base.SortingOrder;
		}
		set{
			base.SortingOrder = value;
			if(_isLoaded){
				_back.SortingOrder = value;
				_icon.SortingOrder = value;
				_caption.SortingOrder = value;
				_description.SortingOrder = value;
			}
		}
	}
	public override void Load (){
		// A view needs an Achievement to build, so this overload always throws; callers use
		// Load(achievement, setCentered).
		throw new System.NotSupportedException("Loading AchievementView without parameters doesn't supported!");
	}

	public void Load (Achievement achievement, bool setCentered = false){
		_back = new GameObject("Back").AddComponent<KSprite>();
		_back.transform.parent = transform;
		_back.Layer = Layer;
		_back.SortingOrder = SortingOrder;
		_back.CollectionPath = "Atlases/Achievements/Achievements";
		_back.SpritePath = "Back";
        // Gained achievements get a bright gold badge; others get grey.
        _back.Color = achievement.IsGained ? Palette.GoldBright : Palette.AchievementGray;
		//-------------------------------
		_icon = new GameObject("Icon").AddComponent<KSprite>();
		_icon.transform.parent = _back.transform;
		_icon.transform.localPosition = new Vector3(0f,0f,-0.1f);
		_icon.Layer = Layer;
		_icon.SortingOrder = SortingOrder;
		_icon.CollectionPath = "Atlases/Achievements/Achievements";
		_icon.SpritePath = achievement.Name;
		_icon.Color = Color.black;
		//-------------------------------
		_caption = new GameObject("Caption").AddComponent<KText>();
		_caption.transform.parent = transform;
		_caption.Layer = Layer;
		_caption.SortingOrder = SortingOrder;
		_caption.HorizontalAlignment = TextLabel.HorizontalAlignment.Left;
		_caption.VerticalAlignment = TextLabel.VerticalAlignment.Center;
		_caption.FontPath = "Fonts/Rodchenko";
		_caption.FontSize = 29;
		_caption.Color = Color.black;
		_caption.Text = LangLibrary.GetText(achievement.Caption);
		_caption.Load();
		//-------------------------------
		_description = new GameObject("Description").AddComponent<KText>();
		_description.transform.parent = transform;
		_description.Layer = Layer;
		_description.SortingOrder = SortingOrder;
		// The wrap width leaves room for the badge: 85% of the screen width minus the badge width.
		_description.MaxWidth = Help.ScreenSize.x * 0.85f - _back.Size.x;
		_description.HorizontalAlignment = TextLabel.HorizontalAlignment.Left;
		_description.VerticalAlignment = TextLabel.VerticalAlignment.Center;
		_description.FontSize = 30;
		_description.FontPath = "Fonts/MyriadPro";
		_description.Color = Color.white;
		_description.Text = LangLibrary.GetText(achievement.Desctiption);
		_description.Load();
		//--------------------------------
		if(setCentered){
			_back.transform.localPosition = new Vector3(-_description.Size.x *0.5f - OFFSET,0f,0f);
			_description.transform.localPosition = new Vector3((_back.Size.x - _description.Size.x)*0.5f + OFFSET, -_caption.Size.y*0.5f - OFFSET,-1f);
			_caption.transform.localPosition = new Vector3(_description.transform.localPosition.x,_description.Size.y*0.5f + OFFSET,0f);
		}else{
			// In the row layout, the badge ends OFFSET left of the origin and the left-aligned
			// texts start OFFSET right of it. The description sits below the middle and the
			// caption above.
			_back.transform.localPosition = new Vector3(-OFFSET - _back.Size.x *0.5f, 0f,0f);
			_description.transform.localPosition = new Vector3(OFFSET, -_caption.Size.y *0.5f - OFFSET,-1f);
			_caption.transform.localPosition = new Vector3(OFFSET, _description.Size.y*0.5f + OFFSET,0f);
			// Only the row layout is touchable. It gets a collider sized to the whole view and
			// shifted along x to cover badge and text, plus a press gesture that bounces the view
			// when the press ends.
			var bc = _description.gameObject.AddComponent<BoxCollider2D>();
			bc.size = Size;
			bc.offset = new Vector2((Mathf.Max(_caption.Size.x, _description.Size.x) - _back.Size.x)*0.5f - OFFSET , 0f);
			var presser = _description.gameObject.AddComponent<TouchScript.Gestures.PressGesture>();
			presser.StateChanged += (object sender, TouchScript.Gestures.GestureStateChangeEventArgs e) => {
				if(e.State == TouchScript.Gestures.Gesture.GestureState.Ended)
				{ 
					// Scale is reset and running actions stopped before each bounce, so a bounce
					// begun mid-animation starts from scale 1.
					transform.localScale = new Vector3(1f,1f,1f);
					StopAllActions();
					Animations.XBounce(this);
				}
			};
		}
		base.Load();
	}
	public override Vector3 Size {
		get {
			var size = new Vector3();
			// Width is the badge width plus OFFSET plus the wider text; height is the taller of
			// the badge and the two stacked texts.
			size.x = _back.Size.x + OFFSET + Mathf.Max(_caption.Size.x, _description.Size.x);
			size.y = Mathf.Max(_back.Size.y, _caption.Size.y + _description.Size.y);
			size.z = 0;
			return size;
		}
	
	}
}
