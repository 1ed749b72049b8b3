// Stands in for 2D Toolkit's tk2dSlicedSprite: a nine-slice sprite with dimensions in pixels (the sprite's size until set), borders as fractions of the sprite and an anchor.
using UnityEngine;

public class tk2dSlicedSprite : tk2dBaseSprite
{
    public float borderLeft;
    public float borderBottom;
    public float borderRight;
    public float borderTop;
    public Anchor anchor = Anchor.LowerLeft;

    Vector2? _dimensions;

    public Vector2 dimensions
    {
        get { return _dimensions ?? SpriteSize; }
        set { _dimensions = value; }
    }

    public void SetBorder(float left, float bottom, float right, float top)
    {
        borderLeft = left;
        borderBottom = bottom;
        borderRight = right;
        borderTop = top;
    }

    protected override Rect LocalRect
    {
        get
        {
            Vector2 size = dimensions;
            switch (anchor)
            {
                case Anchor.MiddleCenter:
                    return new Rect(-size.x * 0.5f, -size.y * 0.5f, size.x, size.y);
                case Anchor.UpperLeft:
                    return new Rect(0, -size.y, size.x, size.y);
                // Other anchors fall to LowerLeft here; tk2d places all nine.
                default:
                    return new Rect(0, 0, size.x, size.y);
            }
        }
    }
}
