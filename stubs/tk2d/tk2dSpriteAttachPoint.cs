// Stands in for 2D Toolkit's tk2dSpriteAttachPoint: child transforms named after the current sprite's attach points, kept at their positions.
using UnityEngine;

public class tk2dSpriteAttachPoint : MonoBehaviour
{
    tk2dBaseSprite _sprite;

    void Awake()
    {
        _sprite = GetComponent<tk2dBaseSprite>();
        if (_sprite != null)
        {
            HandleSpriteChanged(_sprite);
        }
    }

    void OnEnable()
    {
        if (_sprite != null)
        {
            _sprite.SpriteChanged += HandleSpriteChanged;
        }
    }

    void OnDisable()
    {
        if (_sprite != null)
        {
            _sprite.SpriteChanged -= HandleSpriteChanged;
        }
    }

    void HandleSpriteChanged(tk2dBaseSprite sprite)
    {
        var definition = sprite.GetCurrentSpriteDef();
        if (definition == null)
        {
            return;
        }
        foreach (var point in definition.attachPoints)
        {
            var t = transform.Find(point.name);
            if (t == null)
            {
                t = new GameObject(point.name).transform;
                t.parent = transform;
            }
            t.localPosition = point.position;
            // Identity here; tk2d turns each point by its angle.
            t.localRotation = Quaternion.identity;
            t.localScale = Vector3.one;
        }
    }
}
