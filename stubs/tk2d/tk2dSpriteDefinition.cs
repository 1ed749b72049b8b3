// Stands in for 2D Toolkit's tk2dSpriteDefinition: a sprite's name, size in pixels, attach points and whether the sprite brings its own box collider.
using UnityEngine;

public class tk2dSpriteDefinition
{
    public class AttachPoint
    {
        public string name;
        public Vector3 position;
    }

    public string name;
    public Vector2 size;
    public bool collider;
    public AttachPoint[] attachPoints = new AttachPoint[0];
}
