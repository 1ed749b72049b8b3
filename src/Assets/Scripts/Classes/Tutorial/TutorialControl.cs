/*
 * Shows a queue of tutorial steps as a presenter figure with a speech cloud, an optional pointing
 * hand and an optional voice line. AddStep enqueues a step and loads it at once when nothing is
 * shown yet. Each step ends one second after its voice clip (eleven seconds without one), on a
 * press, or on the back button. Ending a step runs its callback, replaces the cloud and loads the
 * next step; with the queue empty the object animates out and destroys itself, and Instance then
 * builds a fresh one.
 */
using UnityEngine;
using Alpha;
using System.Collections;
using System.Collections.Generic;
using uxLib;

public class TutorialControl : KGUI, IBackCatcher
{
  static TutorialControl _instance;
  public static TutorialControl Instance
  {
    get
    {
      // A controller that is already animating out counts as gone, so a step added after Destroy
      // gets a new object instead of joining the dying one.
      if(_instance == null || _instance._destroying)
      {
        _instance = new GameObject("Tutor").AddComponent<TutorialControl>();
      }

      return _instance;
    }
  }

  const int BOTTOM_OFFSET = 250;

  /// <summary>
  /// One step; a null Hand means no pointing hand, and CallBack runs once when the step ends.
  /// </summary>
  public class Data
  {
    public string Text;
    public AudioClip Voice;
    public Vector3? Hand;
    public bool FlipHand;
    public System.Action CallBack;
  }

  public TalkCloud Cloud;
  public Queue<Data> Steps = new Queue<Data>();

  KSprite _man;
  KSprite _arrow;
  System.Action _callBack;
  /// <summary>
  /// Set by Destroy; it blocks press skipping and the delayed cloud animation while the object
  /// animates out.
  /// </summary>
  bool _destroying;

  /// <summary>
  /// Timer of the current step, kept so Skip can stop it before ending the step early.
  /// </summary>
  IEnumerator _destroyCoroutine;

  public override int Layer
  {
    get { return gameObject.layer; }
    // The setter touches _man, _arrow and Cloud, which exist only after the first Load.
    set
    {
      gameObject.layer = value;
      _man.gameObject.layer = value;
      _arrow.Layer = value;
      Cloud.Layer = value;
    }
  }

  public override void Load()
  {
    throw new System.NotSupportedException("Loading TutorialControl without parameters doesn't supported!");
  }

  public void Load(Data data)
  {
    _callBack = data.CallBack;

    // The figure, the full-screen collider, the press handler and the back-button registration are
    // made once per object; later steps only add a new cloud.
    if(_man == null)
    {
      _man = new GameObject("Man").AddComponent<KSprite>();
      _man.transform.parent = transform;
      _man.SortingOrder = 2;
      _man.transform.position = new Vector3(Help.TargetScreenMax.x, Help.TargetScreenZero.y + BOTTOM_OFFSET, -5f);
      _man.CollectionPath = "Atlases/Tutorial/Tutorial";
      _man.SpritePath = "TutorMan";
      _man.Load();

      BoxCollider2D manCollider = _man.gameObject.AddComponent<BoxCollider2D>();
      // The figure sits at the right edge, 250 above the bottom; this offset moves the box centre
      // half a screen left and half a screen up minus those 250, so a screen-sized box covers the
      // target screen.
      manCollider.offset = new Vector2(Help.TargetScreenSize.x * -0.5f, Help.TargetScreenSize.y * 0.5f - BOTTOM_OFFSET);
      manCollider.size = Help.TargetScreenSize;

      gameObject.AddComponent<TouchScript.Gestures.PressGesture>().StateChanged += (sender, e) =>
      {
        if(e.State == TouchScript.Gestures.Gesture.GestureState.Ended && !_destroying)
        {
          Skip();
        }
      };

      BackButtonHelper.Instance.Add(this);
    }

    CreateCloud(data.Text);
    // First step: base load plus the scale-in of figure and cloud; later steps only animate the
    // new cloud in.
    if(!_isLoaded)
    {
      base.Load();
      AnimateIn();
    }
    else
    {
      Cloud.AnimateIn(null);
    }

    if(data.Hand != null)
    {
      GameObject hand = new GameObject("Hand");
      hand.AddComponent<TutorialHand>().Load(data.Hand.Value, data.FlipHand);
    }

    if(data.Voice != null)
    {
      SoundManager.Instance.PlayVoice(data.Voice, 0.5f);
      // A 3 s clip gives a 4 s step, because DestroyAsync adds one second.
      _destroyCoroutine = DestroyAsync(data.Voice.length);
    }
    else
    {
      _destroyCoroutine = DestroyAsync(10f);
    }

    StartCoroutine(_destroyCoroutine);
  }

  public void AddStep(string text, AudioClip voice = null, System.Action callBack = null, Vector3? handTarget = null, bool flipHand = false)
  {
    Steps.Enqueue(new Data() { Text = text, Voice = voice, Hand = handTarget, FlipHand = flipHand, CallBack = callBack });

    // While a step is showing, the new one waits in Steps until SkipStep dequeues it.
    if(!_isLoaded)
    {
      Load(Steps.Dequeue());
    }
  }

  public void CreateCloud(string text)
  {
    KText textLabel = new GameObject("Text").AddComponent<KText>();
    textLabel.transform.parent = transform;
    textLabel.SortingOrder = SortingOrder;
    textLabel.HorizontalAlignment = TextLabel.HorizontalAlignment.Center;
    textLabel.VerticalAlignment = TextLabel.VerticalAlignment.Center;
    textLabel.FontSize = 30;
    textLabel.FontPath = "Fonts/MyriadPro";
    textLabel.Color = Color.white;
    textLabel.Text = text;
    textLabel.MaxWidth = Help.TargetScreenSize.x * 0.8f;
    textLabel.Load();

    // The cloud sits 5% of the screen width in from the right edge and 330 above the figure; the
    // arrow below is its child, 150 to its left.
    Cloud = TalkCloud.Create(gameObject, textLabel, new Vector3(Help.TargetScreenMax.x - Help.TargetScreenSize.x * 0.05f, _man.transform.position.y + 330f, 0f),
                             "Atlases/Tutorial/Tutorial", "Cloud", Palette.Darkness, true, true, false);
    Cloud.Layer = Layer;

    _arrow = new GameObject("Arrow").AddComponent<KSprite>();
    _arrow.transform.parent = Cloud.transform;
    _arrow.gameObject.layer = Layer;
    _arrow.transform.localScale = new Vector3(1f, 1f, 1f);
    _arrow.SortingOrder = 2;
    _arrow.transform.localPosition = new Vector3(-150f, 0f, -4f);
    _arrow.Color = Palette.Darkness;
    _arrow.CollectionPath = "Atlases/Tutorial/Tutorial";
    _arrow.SpritePath = "Arrow";
    _arrow.Load();
  }

  public void AnimateIn()
  {
    // Both start at zero scale; the cloud grows only after the figure's 0.5 s elastic scale-in,
    // and not at all once Destroy has begun.
    _man.transform.localScale = new Vector3(0f, 0f, 0f);
    Cloud.transform.localScale = new Vector3(0f, 0f, 0f);

    _man.RunAction(
      new ActionSequence(
        new ActionEaseElasticOut(new ActionScaleTo(new Vector3(1f, 1f, 1f), 0.5f), Mathf.PI * 0.25f),
        new ActionCallFunc((f) => { if(!_destroying) Cloud.AnimateIn(null); })
                    ));
  }

  public void Destroy()
  {
    _destroying = true;

    BackButtonHelper.Instance.Free(this);
    // The cloud goes first; then after 0.3 s the figure shrinks over 0.5 s, and only then is the
    // GameObject destroyed.
    Cloud.Destroy(() =>
                  {
                    _man.RunAction(
                      new ActionSequence(
                        new ActionDelay(0.3f),
                        new ActionEaseElasticIn(new ActionScaleTo(new Vector3(0f, 0f, 0f), 0.5f), -Mathf.PI * 0.25f),
                        new ActionCallFunc((f) => { Destroy(gameObject); })
                                  ));
                  }, 0f);
  }

  public void Skip()
  {
    // Stopping the timer keeps it from calling SkipStep a second time for the same step.
    if(_destroyCoroutine != null)
    {
      StopCoroutine(_destroyCoroutine);
      _destroyCoroutine = null;
    }

    SkipStep();
  }

  void SkipStep()
  {
    SoundManager.Instance.StopVoice();

    // No steps left: the last callback runs, then the whole controller is torn down.
    if(Steps.Count == 0)
    {
      if(_callBack != null)
      {
        _callBack();
        _callBack = null;
      }

      Destroy();
      return;
    }

    if(TutorialHand.Instance != null)
    {
      Animations.DestroyHand(TutorialHand.Instance);
    }

    // The next step loads inside the cloud's destroy callback, after the ending step's callback
    // has run.
    Cloud.Destroy(() =>
                {
                  if(_callBack != null)
                  {
                    _callBack();
                    _callBack = null;
                  }

                  Load(Steps.Dequeue());
                }, 1f);
  }

  IEnumerator DestroyAsync(float delay)
  {
    yield return new WaitForSeconds(delay + 1f);

    SkipStep();
  }

  #region IBackCatcher implementation

  public System.Action OnBackButtonPressed
  {
    // Each read returns a new delegate routing the back button to Skip, the same path as a press.
    get { return new System.Action(()=>Skip()); }
  }

  #endregion
}
