/*
 * HUD wrapper around a tk2d sprite loaded from a sprite collection under Resources. Sorting order,
 * layer, colour and sprite name set before loading are kept and applied when Load creates the
 * sprite. After loading, they are pushed straight to it.
 */
using UnityEngine;

[AddComponentMenu("K HUD/KSprite")]
public class KSprite : KGUI {
 
	string _spritePath;
	public string SpritePath
	{
		get
		{
			return _spritePath;
		}
		set
		{
			_spritePath = value;
			// Before loading, only the name is stored, and Load picks it up.
			if(_isLoaded && Sprite!=null)
			{
				tk2dSpriteCollectionData data = Resources.Load(CollectionPath, typeof(tk2dSpriteCollectionData)) as tk2dSpriteCollectionData;
				Sprite.SetSprite(data, _spritePath);
			}
		}
	}
	public string CollectionPath;
	public bool MakeBoxCollider;
	public bool CalculateNormals;


	tk2dSprite _sprite;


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
				Sprite.SortingOrder = value;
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
			if(_isLoaded)
				Sprite.gameObject.layer = value;
		}
	}

	public virtual tk2dBaseSprite Sprite
	{
		get
		{
			// The first access builds the sprite, so CollectionPath and SpritePath must be set
			// before then.
			if(!_isLoaded)Load();
			return _sprite;
		}
	}

	public void ReloadSprite()
	{
		tk2dSpriteCollectionData data = Resources.Load(CollectionPath, typeof(tk2dSpriteCollectionData)) as tk2dSpriteCollectionData;
		Sprite.SetSprite(data, SpritePath);
	}

    public override void Load ()
	{
		tk2dSpriteCollectionData data = Resources.Load(CollectionPath, typeof(tk2dSpriteCollectionData)) as tk2dSpriteCollectionData;
		
		_sprite = gameObject.AddComponent<tk2dSprite>();
		_sprite.SetSprite(data, SpritePath);
		_sprite.SortingOrder = SortingOrder;
        _sprite.gameObject.layer = Layer;
		_sprite.color = Color;
		if(CalculateNormals)
		{
			Mesh mesh = gameObject.GetComponent<MeshFilter>().mesh;
			mesh.RecalculateNormals(); 
		}
		if(MakeBoxCollider)
			gameObject.AddComponent<BoxCollider2D>();
		base.Load();
	}

	public override Vector3 Size
	{
		get
		{
			// Taken from the sprite's bounds; with no setter here, assigning Size reaches the KGUI
			// one, which throws.
			return Sprite.GetBounds().size;
		}
	}

	public override Color Color
	{
		get
		{
			return base.Color;
		}
		set
		{
			base.Color = value;
			if(_isLoaded)
			{
				Sprite.color = value;
			}
		}
	}
}
