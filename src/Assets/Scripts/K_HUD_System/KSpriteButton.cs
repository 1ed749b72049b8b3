/*
 * A KButton drawn with a tk2d sprite from a Resources collection. It tints the sprite NormalColor
 * or PressedColor as State changes and can bounce on press. Load destroys the object when
 * NormalSpritePath is empty; otherwise it builds the sprite through the virtual LoadSprite, runs
 * the base Load, then applies NormalColor. Sorting order, layer and color reach the sprite and
 * label once they exist.
 */
using UnityEngine;

[AddComponentMenu("K HUD/KSpriteButton")]
public class KSpriteButton : KButton
{
	const float COLOR_SHIFT = 0.1f;

    private Color _normalColor = Palette.Red;
    public Color NormalColor
    {
        get { return _normalColor; }
        // Clearing the cached pressed color makes it be derived again from the new normal color on
        // the next read.
        set { _normalColor = value; _pressedColor = null; }
    }

    private Color? _pressedColor;
    public Color PressedColor
    {
        get 
        {
            // Each RGB channel gets COLOR_SHIFT added and alpha is kept. Example: normal (0.5,
            // 0.2, 0.2) gives (0.6, 0.3, 0.3). Channels are not clamped here.
            if (_pressedColor == null)
                _pressedColor = new Color(_normalColor.r+COLOR_SHIFT, _normalColor.g+COLOR_SHIFT, _normalColor.b+COLOR_SHIFT, _normalColor.a); 
            return _pressedColor.Value;
        }
        set { _pressedColor = value; }
    }

    protected tk2dSpriteCollectionData _data;
    protected tk2dBaseSprite _sprite;

	public string NormalSpritePath = string.Empty;
	public string PressedSpritePath = string.Empty;
	public string DisabledSpritePath = string.Empty;
	public string CollectionPath = string.Empty;
	public bool IsPressBounce = true;

	public override int SortingOrder
	{
		get
		{
			return base.SortingOrder;
		}
		set
		{
			base.SortingOrder = value;
			if(_sprite!=null)
				_sprite.SortingOrder = value;
			if(Label!=null)
				Label.SortingOrder = value;
		}
	}

	public override int Layer
	{
		get
		{
			return base.Layer;
		}
		set
		{
			base.Layer = value;
			if(_sprite!=null)
				_sprite.gameObject.layer = value;
			if(Label!=null)
				Label.gameObject.layer = value;
		}
	}

	public override KButtonState State {
		get {
			return _state;
		}
		set {
			_state = value;
			if (_state==KButtonState.Pressed) {				
				Color = PressedColor;
				if(IsPressBounce)
					Animations.XBounce(this,0.25f);
            } else {
				Color = NormalColor;
			}
        }
    }


	public override Vector3 Size
	{
		get
		{
			return _sprite.GetBounds().size;
		}
	}

	public override void Load ()
	{
		if(NormalSpritePath==string.Empty){
			// Without a normal sprite, the GameObject is destroyed and _sprite stays null, which
			// is the case the null checks in Color and the forwarding setters cover.
			Destroy(gameObject);
			return;
		}
		LoadSprite();
		base.Load();
		// Runs after the sprite exists, so the initial tint reaches it.
		Color = NormalColor;
	}

	protected virtual void LoadSprite()
	{
		_data = Resources.Load(CollectionPath, typeof(tk2dSpriteCollectionData)) as tk2dSpriteCollectionData;
		
		_sprite = gameObject.AddComponent<tk2dSprite>();
		_sprite.SetSprite(_data, NormalSpritePath);
		_sprite.SortingOrder = SortingOrder;
	}

	public override Color Color
	{
		get
		{
			if(!_isLoaded)Load();
			// Falls back to NormalColor when no sprite was created.
			return _sprite!=null ? _sprite.color : NormalColor;
		}
		set
		{
			if(!_isLoaded)Load();
			if(_sprite!=null)
				_sprite.color = value;
			// The label keeps its own RGB and takes only the alpha, so fades carry over to the
			// text without retinting it.
			if(Label!=null)
				Label.Color =new Color(Label.Color.r,Label.Color.g,Label.Color.b,value.a);
		}		
	}
}
