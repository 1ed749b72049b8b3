// Stands in for 2D Toolkit's tk2dClippedSprite: a sprite drawn only inside ClipRect (fractions of the sprite, whole sprite by default).
using UnityEngine;

public class tk2dClippedSprite : tk2dBaseSprite
{
    Rect _clipRect = new Rect(0, 0, 1, 1);

    public Rect ClipRect
    {
        get { return _clipRect; }
        set { _clipRect = value; }
    }

    protected override Rect LocalRect
    {
        get
        {
            Vector2 size = SpriteSize;
            return new Rect((_clipRect.x - 0.5f) * size.x, (_clipRect.y - 0.5f) * size.y, _clipRect.width * size.x, _clipRect.height * size.y);
        }
    }
}
