/*
 * A pointing-hand sprite that scales in at a given position, then bobs 20 units down and back
 * forever, or up and back when flipped; the last one created is reachable through Instance.
 */
using UnityEngine;
using Alpha;

public class TutorialHand : KSprite
{

  public static TutorialHand Instance;
  void Awake()
  {
    // Each new hand replaces the static reference, so only the latest hand can be found and
    // removed.
    Instance = this;
  }

  public override void Load()
  {
    throw new System.NotSupportedException("Loading TutorialControl without parameters doesn't supported!");
  }

  public void Load(Vector3 position, bool flip = false)
  {
    SortingOrder = 2;
    transform.localPosition = position;
    CollectionPath = "Atlases/Tutorial/Tutorial";
    SpritePath = "Hand";
    base.Load();
    transform.localScale = new Vector3(0f, 0f, 0f);

    // Flip turns the sprite upside down and also reverses the bob direction below.
    Sprite.FlipY = flip;

    RunAction(
      new ActionSequence(
        new ActionEaseElasticOut(new ActionScaleTo(new Vector3(1f, 1f, 1f), 0.5f), Mathf.PI * 0.25f),
        new ActionCallFunc((f) =>
  {
    RunAction(
  new ActionRepeatForever(
    new ActionSequence(
      new ActionEaseExponentialOut(new ActionPositionBy(0f, flip ? 20 : -20, 0f, 0.5f)),
      new ActionEaseExponentialIn(new ActionPositionBy(0f, flip ? -20 : 20, 0f, 0.5f))
    )
  )
);
  })
      )
    );
  }
}
