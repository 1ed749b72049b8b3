// Stands in for 2D Toolkit's tk2dBaseSprite: a sprite keeps its collection, sprite name, colour, sorting order and flips; bounds come from the sprite's size (1 world unit = 1 pixel).
using System;
using UnityEngine;

public class tk2dBaseSprite : MonoBehaviour
{
    public enum Anchor { LowerLeft, MiddleCenter, UpperLeft }

    tk2dSpriteCollectionData _collection;
    string _spriteName;
    bool _flipX;
    bool _flipY;

    public event Action<tk2dBaseSprite> SpriteChanged;

    public Color color = Color.white;

    public int SortingOrder
    {
        get { return RequireMesh().sortingOrder; }
        set { RequireMesh().sortingOrder = value; }
    }

    void Awake()
    {
        RequireMesh();
    }

    // The real sprite requires a MeshFilter and a MeshRenderer on its object.
    Renderer RequireMesh()
    {
        if (GetComponent<MeshFilter>() == null)
        {
            gameObject.AddComponent<MeshFilter>();
        }
        return GetComponent<Renderer>() ?? gameObject.AddComponent<MeshRenderer>();
    }

    public bool FlipX
    {
        get { return _flipX; }
        // Only the flag is stored, used by GetBounds, unlike 2D Toolkit, where a flip changes the
        // sprite's scale.
        set { _flipX = value; }
    }

    public bool FlipY
    {
        get { return _flipY; }
        set { _flipY = value; }
    }

    public bool SetSprite(tk2dSpriteCollectionData newCollection, string spriteName)
    {
        if (newCollection.GetSpriteDefinition(spriteName) == null)
        {
            Debug.LogError("SetSprite - Sprite not found in collection: " + spriteName);
            return false;
        }
        _collection = newCollection;
        _spriteName = spriteName;
        ForceBuild();
        return true;
    }

    public tk2dSpriteDefinition GetCurrentSpriteDef()
    {
        return _collection == null ? null : _collection.GetSpriteDefinition(_spriteName);
    }

    public void ForceBuild()
    {
        // Unlike 2D Toolkit, no mesh is built here: a box collider may be added and SpriteChanged
        // raised.
        var definition = GetCurrentSpriteDef();
        if (definition != null && definition.collider && GetComponent<BoxCollider2D>() == null)
        {
            gameObject.AddComponent<BoxCollider2D>().size = definition.size;
        }
        if (SpriteChanged != null)
        {
            SpriteChanged(this);
        }
    }

    public Bounds GetBounds()
    {
        Rect rect = LocalRect;
        return new Bounds(new Vector3(rect.center.x * (_flipX ? -1 : 1), rect.center.y * (_flipY ? -1 : 1), 0), new Vector3(rect.width, rect.height, 0));
    }

    protected Vector2 SpriteSize
    {
        get { return _collection == null ? Vector2.zero : GetCurrentSpriteDef().size; }
    }

    protected virtual Rect LocalRect
    {
        get { return new Rect(-SpriteSize.x * 0.5f, -SpriteSize.y * 0.5f, SpriteSize.x, SpriteSize.y); }
    }
}
