/*
 * Wraps a KGUI content in a nine-sliced speech-bubble sprite sized to fit it, with optional
 * press-to-dismiss. Create records the layout flags and calls Load. Load sizes the sprite from the
 * content plus borders, reparents the content inside it and positions it for the anchor. AnimateIn
 * and Destroy scale the bubble in and out with elastic easing. Both block touch while they run,
 * and Destroy removes the GameObject when it finishes.
 */
using System;
using Alpha;
using TouchScript.Gestures;
using UnityEngine;
using uxLib;

public class TalkCloud : UnityObject
{
    public const int ORDER = 3;

    /// <summary>
    /// Slice borders as fractions of the sprite's width. The thin value is used only for the top
    /// edge when _thin is set.
    /// </summary>
    private float BORDER = 0.4f;
    private const float THIN_BORDER = 0.22f;

    public tk2dSlicedSprite Sprite;
    public KGUI Content;

    private bool _flip = false;

    /// <summary>
    /// Setting the layer also moves the content to it, so both render on the same layer.
    /// </summary>
    public int Layer
    {
        get { return gameObject.layer; }
        set
        {
            gameObject.layer = value;
            Content.Layer = value;
        }
    }

    private ActionTk2dBaseSpriteTarget _cloudTarget;

    /// <summary>
    /// The flags must be stored before Load runs, because Load reads _flip, _thin and _anchor.
    /// </summary>
    public static TalkCloud Create(GameObject parent, KGUI content, Vector3 localPosition, string atlas, string sprite,
        Color cloudColor, bool flip = false, bool center = true,
            bool buildCollider = true, bool thin = true, tk2dBaseSprite.Anchor anchor = tk2dBaseSprite.Anchor.UpperLeft)
    {
        TalkCloud cloud = new GameObject("Cloud").AddComponent<TalkCloud>();
        cloud.transform.parent = parent.transform;
        cloud.transform.localPosition = localPosition;
        cloud.Content = content;
        cloud._flip = flip;
        cloud._thin = thin;
        cloud._anchor = anchor;
        cloud.Load(atlas, sprite, cloudColor, center, buildCollider);
        return cloud;
    }

    private void Load(string atlas, string sprite, Color cloudColor, bool center, bool buildCollider)
    {
        Sprite = gameObject.AddComponent<tk2dSlicedSprite>();
        Sprite.SetSprite(Resources.Load<tk2dSpriteCollectionData>(atlas), sprite);
        Sprite.anchor = _anchor;
        Sprite.SetBorder(BORDER, THIN_BORDER, BORDER, BORDER);
        Sprite.color = cloudColor;
        Sprite.SortingOrder = ORDER;

        // Bounds are measured before the dimensions change, and every border is a fraction of the
        // sprite's width. For example, with width 100 and thin set, the top border is 22 and the
        // others are 40, giving sprBorderX 80 and sprBorderY 62. Content of 200x50 then gives
        // dimensions of 280x112.
        Bounds bounds = Sprite.GetBounds();
        float spLefBorder = bounds.size.x*BORDER;
        float spRightBorder = bounds.size.x*BORDER;
        float spTopBorder = bounds.size.x*(_thin ? THIN_BORDER : BORDER);
        float spBottomBorder = bounds.size.x*BORDER;
        float sprBorderX = spLefBorder + spRightBorder;
        float sprBorderY = spTopBorder + spBottomBorder;

        if (_flip)
            Sprite.FlipX = true;

        Vector3 contentSize = Content.Size;
        Sprite.dimensions = new Vector2(contentSize.x + sprBorderX, contentSize.y + sprBorderY);

        Content.transform.parent = Sprite.transform;
        // With the example numbers and UpperLeft, the content centre lands at (140, -65), or at x
        // -140 when flipped, since the flip subtracts the full bubble width. Any other anchor
        // leaves the position that reparenting produced.
        switch (_anchor)
        {
            case tk2dBaseSprite.Anchor.UpperLeft:
                Content.transform.localPosition = new Vector3(contentSize.x*0.5f + spLefBorder - (_flip ? contentSize.x + sprBorderX : 0),
                    contentSize.y * -0.5f - spBottomBorder,
                    -1.1f);
                break;
            case tk2dBaseSprite.Anchor.LowerLeft:
                Content.transform.localPosition = new Vector3(contentSize.x * 0.5f + spLefBorder - (_flip ? contentSize.x + sprBorderX : 0),
                   contentSize.y * 0.5f + spTopBorder,
                   -1.1f);
                break;

        }
        
        Content.SortingOrder = ORDER;

        // Shifting left by half the content width lines the content's centre up with where its
        // left edge would otherwise be.
        if (!center)
            Content.transform.Translate(contentSize.x*-0.5f, 0, 0);

        _cloudTarget = new ActionTk2dBaseSpriteTarget(Sprite, true);

        // The collider is offset so that it covers the target screen area centred on the screen
        // centre. Any press that ends on it dismisses the cloud.
        if (buildCollider)
        {
            BoxCollider2D collider = gameObject.AddComponent<BoxCollider2D>();
            collider.offset = Help.ScreenCenter - new Vector3(transform.position.x, transform.position.y, transform.position.z);
            collider.size = Help.TargetScreenSize;
            gameObject.AddComponent<PressGesture>().StateChanged += (sender, e) =>
            {
                if (e.State == Gesture.GestureState.Ended) Destroy(callBack: null);
            };
        }
    }

    /// <summary>
    /// Touch stays off from the moment the scale is zeroed until the elastic scale-in completes,
    /// then the optional callback runs.
    /// </summary>
    public void AnimateIn(System.Action callBack = null)
    {
        SceneController.Instance.TouchEnabled = false;
        transform.localScale = new Vector3(0f, 0f, 1);

        _cloudTarget.RunAction(
            new ActionSequence(
                       new ActionEaseElasticOut(
                new ActionScaleTo(new Vector3(1f, 1f, 1), 0.5f), (float) (Math.PI/4)),
                new ActionCallFunc(arg =>
                {
                    
                    SceneController.Instance.TouchEnabled = true;

                    if (callBack != null)
                        callBack();
                })));
    }

    private bool _thin;
    private tk2dBaseSprite.Anchor _anchor;

    /// <summary>
    /// Only the first call takes effect. Later calls return early, so a second press cannot queue
    /// another exit. The callback runs after the scale-out and the optional delay, and just before
    /// the GameObject is destroyed.
    /// </summary>
    public void Destroy(System.Action callBack, float callBackDelay = 0)
    {
        if (_destroying)
            return;
        _destroying = true;
        SceneController.Instance.TouchEnabled = false;
        _cloudTarget.RunAction(
            new ActionSequence(
                new ActionEaseElasticIn(new ActionScaleTo(new Vector3(0f, 0f, 1), 0.4f),-1 * (float)(Math.PI/4)),
                new ActionDelay(callBackDelay),
                new ActionCallFunc(arg =>
                {
                    SceneController.Instance.TouchEnabled = true;

                    if (callBack != null)
                        callBack();

                    Destroy(gameObject);
                })));
    }

    public Vector3 Size
    {
        // Reports the sprite's current bounds, so the size reflects the dimensions set in Load.
        get { return Sprite.GetBounds().size; }
    }

    bool _destroying = false;

    /// <summary>
    /// Stops any running scale action so it does not keep driving a destroyed sprite.
    /// </summary>
    protected void OnDestroy()
    {
        _cloudTarget.StopAllActions();
    }
}
