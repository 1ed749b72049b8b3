/*
 * Solid-colour button drawn by a RectMesh. It tints the mesh between a normal colour and a lighter
 * pressed colour as its state changes, and keeps the label width, mesh and box collider in step
 * with its size.
 */
using UnityEngine;

[AddComponentMenu("K HUD/KSimpleButton")]
public class KSimpleButton : KButton
{
    const float COLOR_SHIFT = 0.1f;

    private Color _normalColor = Palette.Red;
    public Color NormalColor
    {
        get { return _normalColor; }
        set { _normalColor = value; _pressedColor = null; }
    }

    private Color? _pressedColor;
    public Color PressedColor
    {
        get 
        {
            // Derived lazily by adding 0.1 to each colour channel and keeping alpha, then cached
            // until NormalColor is set again. For example, (0.5, 0.2, 0.2, 1) gives (0.6, 0.3,
            // 0.3, 1).
            if (_pressedColor == null)
                _pressedColor = new Color(_normalColor.r+COLOR_SHIFT, _normalColor.g+COLOR_SHIFT, _normalColor.b+COLOR_SHIFT, _normalColor.a); 
            return _pressedColor.Value;
        }
        set { _pressedColor = value; }
    }
	
	protected RectMesh _mesh;

	public static readonly Vector2 DEFAULT_SIZE = new Vector2(235,75); 

	/// <summary>
	/// Defaults to full screen width by 190 units tall.
	/// </summary>
	private Vector3 _size = new Vector3(Help.ScreenSize.x,190,0);

	public override int SortingOrder
	{
		get
		{
			return base.SortingOrder;
		}
		set
		{
			base.SortingOrder = value;
			if(_isLoaded)
				_mesh.GetComponent<Renderer>().sortingOrder = value;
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
			if(_isLoaded){
				_mesh.gameObject.layer = value;
				Label.gameObject.layer = value;
			}
		}
	}

	public override KButtonState State {
		get {
			return _state;
		}
		set {
			_state = value;
			if (_state==KButtonState.Pressed) {				
				if(_mesh!=null)
					_mesh.Color = PressedColor;
            } else {				
				if(_mesh!=null)
            		_mesh.Color = NormalColor;
			}
        }
    }


	public override Vector3 Size
	{
		get
		{
			return _size;
		}
		set
		{   
            
			_size = value;
            if (Label != null)
                Label.MaxWidth = (int)(_size.x * 0.9f);
			if(_mesh!=null)
				_mesh.Size = _size;
			if(GetComponent<Collider2D>()!=null)
				(GetComponent<Collider2D>()as BoxCollider2D).size = new Vector2(_size.x,_size.y);
		}
	}
#region overrides
	public override void Load ()
	{
		// The mesh is built first, from the current size and normal colour.
		LoadMesh();
		base.Load();
        
		if(FontPath!=string.Empty){
            Label.MaxWidth = (int)(_size.x * 0.9f);
		}

		// Reassigning runs the override setter, which copies the stored order onto the mesh
		// renderer once _isLoaded is set.
		SortingOrder = SortingOrder;
	}

	protected virtual void LoadMesh(){
		_mesh = gameObject.AddComponent<RectMesh>();
		_mesh.Build(Size, NormalColor);
	}

	public override Color Color
	{
		get
		{
			if(!_isLoaded)Load();
			return _mesh.Color;
		}
		set
		{
			if(!_isLoaded)Load();
			if(_mesh!=null)
				_mesh.Color = value;
			if(Label!=null)
				Label.Color = new Color(Label.Color.r,Label.Color.g,Label.Color.b,value.a);
		}		
	}
#endregion
}
