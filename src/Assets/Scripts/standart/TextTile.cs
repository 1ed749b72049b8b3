/*
 * A text block drawn over a solid background rectangle. Load limits the text to 85% of Width
 * before the text loads. It then builds a background Width wide and at least MinHeight tall, or
 * the text height plus 40 if that is larger. Size reports the background's size, so it works only
 * after Load.
 */
using UnityEngine;
using uxLib;

public class TextTile : KText
{
    private RectMesh _back;

   public float MinHeight = 100;
   public float Width = Help.TargetScreenSize.x * 0.9f;

   public Color BackColor = Color.white;

    public override void Load()
    {
        MaxWidth = Width*0.85f;
        base.Load();
        Vector3 textSize = base.Size;

        _back = new GameObject("Back").AddComponent<RectMesh>();
        _back.transform.parent = transform;
        // The background sits 0.1 away on z from the text.
        _back.transform.localPosition = new Vector3(0, 0, 0.1f);
        _back.Build(new Vector3(Width, Mathf.Max(MinHeight, textSize.y + 40), 0), BackColor);
    }

    public override Vector3 Size
    {
        get { return _back.Size; }
    }

}
