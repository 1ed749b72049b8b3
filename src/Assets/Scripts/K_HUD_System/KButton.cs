/*
 * Touch button built on KGUI. Load creates an optional child text label, then adds TouchScript
 * press, release and tap gestures and a 2D box collider. Press sets Pressed, release restores
 * Normal and plays a click sound, and tap raises OnPressed. The Disabled state blocks all three
 * and dims the button. Values set before Load are cached and copied to the label when it is
 * created; later changes are forwarded to it.
 */
using UnityEngine;
using uxLib;
using TextLabel = uxLib.TextLabel;
using TouchScript.Gestures;

public class KButton : KGUI {

	/// <summary>
	/// State values compared by reference; the protected constructor lets subclasses define further
	/// states, and ToString returns the name.
	/// </summary>
	public class KButtonState {

		protected KButtonState (string value) {
			Value = value;
		}
		
		public string Value { get; private set; }
		
		public override string ToString () {
			return Value;
		}
		
		public static readonly KButtonState Normal = new KButtonState ("Normal");
		public static readonly KButtonState Pressed = new KButtonState ("Pressed");
		public static readonly KButtonState Disabled = new KButtonState ("Disabled");

	}

	#region Fields

	public TextLabel.HorizontalAlignment TextHorizontalAnchor;
	public TextLabel.VerticalAlignment TextVerticalAnchor;
	public string FontPath = string.Empty;
	public int FontSize = 36;
	public float TextOffsetX;

	private string _text = string.Empty;
	private KText _label;
	protected KButtonState _state = KButtonState.Normal;

	public Color TextColor = new Color (1, 1, 1, 1.0f);
	
	private PressGesture _pressGesture;
	private ReleaseGesture _releaseGesture;
	private TapGesture _tapGesture;
	
	public AudioClip ClickSfx;
	public AudioClip InactiveClickSfx;
	public static AudioClip ClickDefaultSfx = null;
	
	public event System.EventHandler OnPressed;

	public float ScaleFactor = 0.92f;
	public float TransparencyFactor = 0.6f;
	public float TextOffsetY = 0.08f;

	#endregion

	
	#region KGUI implementation

	public override int SortingOrder {
		get {
			return base.SortingOrder;
		}
		set {
			base.SortingOrder = value;
			
			// Forwarded so the label draws in the same order as the button; before Load there is
			// no label, and Load copies the value instead.
			if (Label != null) {
				Label.SortingOrder = value;
			}
		}
	}
	
	public override int Layer {
		get {	
			return base.Layer;
		}
		set {
			base.Layer = value;
			
			if (Label != null) {
				Label.Layer = value;
			}
		}
	}
	
	public virtual KButtonState State	{
		get {
			return _state;
		}
		set {
			_state = value;
			// Disabled dims the button and label to TransparencyFactor alpha (0.6 by default) and
			// keeps the label's RGB; every other state restores full opacity and a white button
			// tint.
			if (_state == KButtonState.Disabled) {
				Color = new Color (1, 1, 1, TransparencyFactor);
				if (Label != null) {
					Label.Color = new Color (Label.Color.r, Label.Color.g, Label.Color.b, TransparencyFactor);
				}
			} else {
				Color = new Color (1, 1, 1, 1);
				if (Label != null) {
					Label.Color = new Color (Label.Color.r, Label.Color.g, Label.Color.b, 1);
				}
			}
		}
	}
	
	public string Text
	{
		get {
			return Label == null? _text: Label.Text;
		}
		set {
			_text = value;
			
			if (Label != null) {
				Label.Text = value;
			}
		}
	}
	
	public KText Label
	{
		get {
			return _label;
		}
	}
	
	public override void Load () {
		// A label is created only when a font path is set; with an empty FontPath, Label stays
		// null and Text lives only in _text.
		if (FontPath != string.Empty) {
			_label = new GameObject ("Label").AddComponent<KText>();
			_label.Layer = Layer;
			_label.transform.parent = gameObject.transform;
			_label.SortingOrder = SortingOrder;
			_label.transform.localPosition = new Vector3(TextOffsetX, TextOffsetY, -0.02f);          
			_label.FontPath = FontPath;
			_label.FontSize = FontSize;
			_label.Text = _text;
			_label.Color = TextColor;
			_label.HorizontalAlignment = TextHorizontalAnchor;
			_label.VerticalAlignment = TextVerticalAnchor;
			_label.Load ();
		}
		
		_pressGesture = gameObject.AddComponent<PressGesture> ();
		_releaseGesture = gameObject.AddComponent<ReleaseGesture> ();
		_tapGesture = gameObject.AddComponent<TapGesture>();

		BoxCollider2D collider = gameObject.AddComponent <BoxCollider2D> ();

		// Vector3.Max works per component, so each axis gets at least Help.TouchAreaMinSize; if
		// the minimum were 60x60, a 200x30 collider would become 200x60.
		collider.size = Vector3.Max (collider.size, Help.TouchAreaMinSize);
		
		_pressGesture.StateChanged += (object sender, GestureStateChangeEventArgs args) => {
			// A disabled button reacts to a press only when InactiveClickSfx is set; it then calls
			// OnInactivePress and plays that clip.
			if (args.State == Gesture.GestureState.Ended) {
				if (State != KButtonState.Disabled) {
					OnPress();
				} else if (InactiveClickSfx != null) {
					OnInactivePress();
					SoundManager.Instance.PlaySfx (InactiveClickSfx);
				}
			}
		};
		
		_releaseGesture.StateChanged += (object sender, GestureStateChangeEventArgs args) => {
			if (args.State == Gesture.GestureState.Ended && State != KButtonState.Disabled) {
				OnUnpress ();
			}
		};
				
		_tapGesture.StateChanged += (object sender, GestureStateChangeEventArgs args) => {
			// OnPressed fires from the tap gesture, not from press or release, and never while
			// Disabled.
			if (args.State == Gesture.GestureState.Ended && OnPressed != null && State != KButtonState.Disabled) {
				OnPressed(this, System.EventArgs.Empty);
			}
		};
		
		base.Load ();
	}

	/// <summary>
	/// Raises OnPressed directly, without checking State or playing a sound.
	/// </summary>
	public void SimulatePress () {
		if (OnPressed != null) {
			OnPressed (this, System.EventArgs.Empty);
		}
	}
	
	protected virtual void OnPress () {
		State = KButtonState.Pressed;
	}
	
	protected virtual void OnInactivePress () {
	}
	
	protected virtual void OnUnpress () {
		
		State = KButtonState.Normal;
		
		// Falls back to the shared static ClickDefaultSfx when no per-button clip is set.
		SoundManager.Instance.PlaySfx (ClickSfx != null? ClickSfx: ClickDefaultSfx);
	}
	
	#endregion
}
