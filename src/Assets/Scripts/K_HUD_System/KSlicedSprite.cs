/*
 * Variant of KSprite that draws a nine-sliced tk2d sprite anchored at its centre, with dimensions
 * and border that can be set directly.
 */
using UnityEngine;

public class KSlicedSprite : KSprite
{
	tk2dSlicedSprite _sprite;

	public override tk2dBaseSprite Sprite
	{
		get
		{
			if(!_isLoaded)Load();
			return _sprite;
		}
	}

	public override Vector3 Size
	{
		get
		{
			return _sprite.dimensions;
		}
	}

	/// <summary>
	/// Acts on the sprite without loading it, so Load must already have run; assigning Size instead
	/// reaches the KGUI setter, which throws.
	/// </summary>
	public void SetSize(Vector2 size)
	{
		_sprite.dimensions = size;
	}
    
	public void SetBorder(float left, float bottom, float right, float top)
	{
		_sprite.SetBorder(left, bottom, right, top);
	}

	/// <summary>
	/// Replaces KSprite's load rather than extending it, so no plain tk2dSprite is added, and it
	/// sets the loaded flag itself.
	/// </summary>
	public override void Load ()
	{
		tk2dSpriteCollectionData data = Resources.Load(CollectionPath, typeof(tk2dSpriteCollectionData)) as tk2dSpriteCollectionData;
		
		_sprite = gameObject.AddComponent<tk2dSlicedSprite>();
		_sprite.SetSprite(data, SpritePath);
		_sprite.SortingOrder = SortingOrder;
		_sprite.gameObject.layer = Layer;
		_sprite.color = Color;
		_sprite.anchor = tk2dBaseSprite.Anchor.MiddleCenter;
		if(CalculateNormals)
		{
			Mesh mesh = gameObject.GetComponent<MeshFilter>().mesh;
			mesh.RecalculateNormals(); 
		}
		if(MakeBoxCollider)
			gameObject.AddComponent<BoxCollider2D>();
		_isLoaded = true;
	}
}
