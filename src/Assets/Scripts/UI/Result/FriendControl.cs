using UnityEngine;
using uxLib;

/// <summary>
/// The best friend's photo with the turns they reached, shown left of the result status
/// </summary>
public class FriendControl : KGUI
{
    private const int MARGIN = 5;

    private RectMesh _photo;
    private KText _turns;

    public void Load(Texture2D photo, int turns)
    {
        Vector3 photoSize = FacebookHelper.DEFAULT_AVATAR_SIZE;

        var material = new Material(Shader.Find("Sprites/Default"));
        material.mainTexture = photo;

        _photo = new GameObject("Photo").AddComponent<RectMesh>();
        _photo.transform.parent = transform;
        // The photo spans from minus its width to 0, so its right edge lies on this control's
        // origin.
        _photo.transform.localPosition = new Vector3(photoSize.x * -0.5f, 0, 0);
        _photo.Build(material, photoSize);

        _turns = new GameObject("Turns").AddComponent<KText>();
        _turns.transform.parent = transform;
        // Top-aligned under the photo, MARGIN below its lower edge, and centred on it.
        _turns.transform.localPosition = new Vector3(photoSize.x * -0.5f, photoSize.y * -0.5f - MARGIN, 0);
        _turns.HorizontalAlignment = TextLabel.HorizontalAlignment.Center;
        _turns.VerticalAlignment = TextLabel.VerticalAlignment.Top;
        _turns.FontPath = "Fonts/Rodchenko";
        _turns.FontSize = 40;
        _turns.Color = Palette.Red;
        _turns.Text = turns.ToString();
        _turns.Load();

        base.Load();
    }

    public override Vector3 Size
    {
        // Width is the photo's alone; height stacks photo, MARGIN and the turns text.
        get { return new Vector3(_photo.Size.x, _photo.Size.y + MARGIN + _turns.Size.y, 0); }
    }

    /// <summary>
    /// Where the crown starts: it rises 45 from here to sit on the photo's top edge
    /// </summary>
    public Vector3 GetCrownPosition()
    {
        // 45 below the photo's top edge; the crown rises 45 from here to sit on it.
        return _photo.transform.position + new Vector3(0, _photo.Size.y * 0.5f - 45, 0);
    }
}
