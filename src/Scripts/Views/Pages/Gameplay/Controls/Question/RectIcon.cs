/*
 * Draws a rectangle mesh with a sprite icon centred on it, 0.1 in front. Layer and SortingOrder
 * pass their values on to the icon once Build has created it; before that they affect only the
 * rectangle.
 */
using UnityEngine;

public class RectIcon : RectMesh
{
	private KSprite _icon;

	public int Layer
	{
		get { return gameObject.layer; }
		set
		{
			gameObject.layer = value;

			if(_icon != null)
				_icon.Layer = value;
		}
	}

	public override int SortingOrder
	{
		get { return base.SortingOrder; }
		set
		{
			if (_icon != null)
				_icon.SortingOrder = value;

			base.SortingOrder = value;
		}
	}

	public void Build(Vector3 size, Color color, string collection, string iconName)
	{
		Build(size, color);

		_icon = new GameObject("Icon").AddComponent<KSprite>();
		_icon.transform.parent = transform;
		_icon.gameObject.layer = Layer;
		_icon.SortingOrder = SortingOrder;
		_icon.transform.localPosition = new Vector3(0, 0, -0.1f);
		_icon.CollectionPath = collection;
		_icon.SpritePath = iconName;
	}
}
