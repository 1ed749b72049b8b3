/*
 * Scroll view that pans, and optionally zooms, a child "Scrollable" object using TouchScript pan
 * and scale gestures. On first load it sets up a BoxCollider2D and both gestures and creates the
 * Scrollable, under which every added item is placed. The gesture handlers change _contentOffset
 * and _contentZoom, clamp them with ConfinedOffset and ConfinedZoom, and allow a damped overshoot
 * when bouncing is on. Each handler disables the other gesture while it runs. A gesture that ends
 * with velocity left, or out of bounds, hands over to Update, which moves the content with
 * friction every frame until it settles.
 */
using TouchScript.Gestures;
using UnityEngine;

namespace FenraNia {
	public class UIScroll : UIItem {
		public event OnAction<UIScroll> OnBeganDragAction;
		public event OnAction<UIScroll> OnMovedDragAction;
		public event OnAction<UIScroll> OnEndedDragAction;
		public event OnAction<UIScroll> OnBeganZoomAction;
		public event OnAction<UIScroll> OnMovedZoomAction;
		public event OnAction<UIScroll> OnEndedZoomAction;
		public event OnAction<UIScroll> OnBeganDecelerateAction;
		public event OnAction<UIScroll> OnEndedDecelerateAction;

		#region Fields public accesors

		public GameObject ScrollableObject;

		#endregion Fields public accesors

		#region Fields protected

		protected bool _dragEnabled = true;
		protected bool _zoomEnabled;
		/// <summary>
		/// Size of the touch area. Half of it sets how far content must extend before it can scroll
		/// at all (see ConfinedOffset).
		/// </summary>
		protected Vector2 _colliderSize = new Vector2 (100F, 100F);
		protected Vector2 _contentOffset = Vector2.zero;
		protected float _contentZoom = 1F;
		/// <summary>
		/// How far the content reaches from the Scrollable's origin in each direction, before zoom.
		/// All start at zero, which pins the offset at zero.
		/// </summary>
		protected float _contentSizeTop;
		protected float _contentSizeBottom;
		protected float _contentSizeLeft;
		protected float _contentSizeRight;
		/// <summary>
		/// Kept in force by ConfinedZoom. Zooming itself is off until _zoomEnabled is set.
		/// </summary>
		protected float _contentZoomMin = 0.5F;
		protected float _contentZoomMax = 2F;
		protected bool _bounces = true;
		protected bool _bounceTop = true;
		protected bool _bounceBottom = true;
		/// <summary>
		/// Left and right bouncing start off, so horizontal overshoot stops at the bound while
		/// vertical overshoot is damped.
		/// </summary>
		protected bool _bounceLeft;
		protected bool _bounceRight;
		protected bool _bounceZoom = true;
		/// <summary>
		/// Fraction of each drag or zoom step that is applied once the content is past a bound.
		/// </summary>
		protected float _bouncesRatio = 0.1F;
		/// <summary>
		/// Together with density, size sets the friction term in Update: density × π × size², about
		/// 3.14 with the defaults. Twice the weight gives the time step, 0.4.
		/// </summary>
		protected float _decelerateSize = 10F;
		protected float _decelerateWeight = 0.2F;
		protected float _decelerateDensity = 0.01F;
		/// <summary>
		/// Factor applied to the velocity, and to the pull back toward a bound, when deceleration
		/// crosses that bound.
		/// </summary>
		protected float _decelerateBouncesRatio = 0.85F;
		/// <summary>
		/// Deceleration ends once the drag speed falls to this value or below.
		/// </summary>
		protected float _decelerateMin = 5F;
		protected BoxCollider2D _boxCollider;
		protected Transform _scrollableTransform;
		protected PanGesture _dragGesture;
		protected ScaleGesture _zoomGesture;
		protected Vector2 _dragLocation = Vector2.zero;
		protected Vector2 _dragLastLocation = Vector2.zero;
		/// <summary>
		/// Holds the negative of the motion per second: DragChanged divides by _dragLastTime -
		/// _dragTime, which is negative, and Update subtracts it, so the content keeps moving the
		/// way it was dragged.
		/// </summary>
		protected Vector2 _dragVelocity = Vector2.zero;
		protected bool _isDragging;
		protected bool _isZooming;
		protected bool _isDecelerating;
		protected float _dragTime;
		protected float _dragLastTime;
		/// <summary>
		/// Touch count seen at the previous drag event.
		/// </summary>
		protected int _dragLastActiveTouch;
		protected float _zoomTime;
		protected float _zoomLastTime;
		protected float _zoomLocation;
		protected float _zoomLastLocation;
		protected float _zoomVelocity;

		#endregion Fields protected

		#region Unity C# Events

		protected override void OnDestroy () {
			_boxCollider = null;
			ScrollableObject = null;
			_scrollableTransform = null;
			_dragGesture = null;
			_zoomGesture = null;
			base.OnDestroy ();
		}

		protected override void Update () {
			base.Update ();
			// Skipped when deltaTime is zero, since the steps below divide by it.
			if (_isDecelerating && Time.deltaTime > 0F) {
				float timeStep = 2F * _decelerateWeight;
				float frictionValue = _decelerateDensity * Mathf.PI * Mathf.Pow (_decelerateSize, 2F);
				// Calculate new position
				if (Mathf.Abs (_dragVelocity.magnitude) > Mathf.Epsilon || ConfinedOffset (_contentOffset) != _contentOffset) {
					// Each frame the offset moves by v × timeStep / (timeStep / dt + friction).
					// With the defaults at 60 frames per second this is v × 0.4 / (24 + 3.14),
					// about 0.0147 v. The velocity rebuilt below then becomes about 0.88 v, so
					// speed drops by roughly 12% a frame.
					Vector2 currentOffset = _contentOffset - _dragVelocity * timeStep / (timeStep / (Time.deltaTime) + frictionValue);
					if (_bounces) {
						// Check for bounces and confine offset when needed
						Vector2 confinedOffset = ConfinedOffset (currentOffset);
						Vector2 confinedDelta = confinedOffset - currentOffset;
						Vector2 overOffset = currentOffset - confinedOffset;
						// On an axis past its bound, a side with bouncing on gets a target moved
						// from the current offset back toward the bound by _decelerateBouncesRatio
						// of the overshoot, and that velocity axis is scaled by the same ratio. A
						// side with bouncing off is snapped to the bound and its velocity axis is
						// zeroed.
						if (Mathf.Abs (overOffset.x) > 0F) {
							if (overOffset.x < 0F) {
								if (_bounceLeft) {
									confinedOffset.x = _contentOffset.x + confinedDelta.x * _decelerateBouncesRatio;
									_dragVelocity.x *= _decelerateBouncesRatio;
								}
								else {
									currentOffset.x = confinedOffset.x;
									_dragVelocity.x = 0F;
								}
							}
							else {
								if (_bounceRight) {
									confinedOffset.x = _contentOffset.x + confinedDelta.x * _decelerateBouncesRatio;
									_dragVelocity.x *= _decelerateBouncesRatio;
								}
								else {
									currentOffset.x = confinedOffset.x;
									_dragVelocity.x = 0F;
								}
							}
						}
						if (Mathf.Abs (overOffset.y) > 0F) {
							if (overOffset.y < 0F) {
								if (_bounceTop) {
									confinedOffset.y = _contentOffset.y + confinedDelta.y * _decelerateBouncesRatio;
									_dragVelocity.y *= _decelerateBouncesRatio;
								}
								else {
									currentOffset.y = confinedOffset.y;
									_dragVelocity.y = 0F;
								}
							}
							else {
								if (_bounceBottom) {
									confinedOffset.y = _contentOffset.y + confinedDelta.y * _decelerateBouncesRatio;
									_dragVelocity.y *= _decelerateBouncesRatio;
								}
								else {
									currentOffset.y = confinedOffset.y;
									_dragVelocity.y = 0F;
								}
							}
						}
						// recalculate position without visual artifacts
						Vector2 calibratedOffset = confinedOffset - currentOffset;
						// Rather than jumping to the target, the offset eases toward it. With the
						// defaults the result is the proposed offset plus about 12% of the gap to
						// the target, so the return inside the bounds is spread over several
						// frames.
						if (Mathf.Abs (calibratedOffset.magnitude) > Mathf.Epsilon) {
							currentOffset = confinedOffset - calibratedOffset / Time.deltaTime * timeStep / (timeStep / (Time.deltaTime) + frictionValue);
						}
					}
					else {
						// Without bouncing the content simply stops at the bound.
						currentOffset = ConfinedOffset (currentOffset);
					}
					// Calculate velocity
					Vector2 decelerateDelta = _contentOffset - currentOffset;
					Vector2 newDragVelocity = decelerateDelta / Time.deltaTime;
					if (_contentOffset == currentOffset) {
						newDragVelocity *= 0.5F;
					}
					// Update drag content position
					else {
						_contentOffset = currentOffset;
						if (_scrollableTransform != null) {
							_scrollableTransform.localPosition = _contentOffset;
						}
					}
					// An infinite component is replaced with zero.
					_dragVelocity.x = newDragVelocity.x != Mathf.Infinity ? newDragVelocity.x : 0F;
					_dragVelocity.y = newDragVelocity.y != Mathf.Infinity ? newDragVelocity.y : 0F;
				}
				// Calculate new zoom
				if (Mathf.Abs (_zoomVelocity) > Mathf.Epsilon || ConfinedZoom (_contentZoom) != _contentZoom) {
					float currentZoom = _contentZoom - _zoomVelocity * timeStep / (timeStep / (Time.deltaTime) + frictionValue);
					if (_bounces) {
						// Check for bounces and confine zoom when needed
						float confinedZoom = ConfinedZoom (currentZoom);
						float recalculatedZoom = ResolveZoom (_contentZoom, currentZoom, confinedZoom, confinedZoom - currentZoom, _decelerateBouncesRatio);
						// Recalculate zoom without visual artifacts
						float recalculatedDelta = recalculatedZoom - currentZoom;
						if (Mathf.Abs (recalculatedDelta) > Mathf.Epsilon) {
							currentZoom = recalculatedZoom - recalculatedDelta / Time.deltaTime * timeStep / (timeStep / (Time.deltaTime) + frictionValue);
						}
					}
					// Calculate velocity
					float decelerateDelta = _contentZoom - currentZoom;
					float newZoomVelocity = decelerateDelta / Time.deltaTime;
					if (_contentZoom == currentZoom) {
						newZoomVelocity *= 0.5F;
					}
					// Update zoom
					else {
						_contentZoom = currentZoom;
						// Update drag content position after zoom to resolve bounds
						_contentOffset = ConfinedOffset (_contentOffset);
						if (_scrollableTransform != null) {
							_scrollableTransform.localPosition = _contentOffset;
							_scrollableTransform.localScale = new Vector3 (_contentZoom, _contentZoom, 1F);
						}
					}
					// An infinite value becomes Epsilon, which still counts as settled in the
					// check below.
					_zoomVelocity = newZoomVelocity != Mathf.Infinity ? newZoomVelocity : Mathf.Epsilon;
				}
				// Check for deceleration complete
				if (Mathf.Abs (_dragVelocity.magnitude) <= _decelerateMin && Mathf.Abs (_zoomVelocity) <= Mathf.Epsilon) {
					_isDecelerating = false;
					if (OnEndedDecelerateAction != null) {
						OnEndedDecelerateAction (this);
					}
				}
			}
		}

		#endregion Unity C# Events

		#region Virtual members

		/// <summary>
		/// Runs through LoadIfNeed, from Start, from visible or from OnAddItem, and _isLoaded keeps
		/// the handlers from being subscribed twice. An existing BoxCollider2D, PanGesture or
		/// ScaleGesture is reused and any missing one is added. The Scrollable child is created at
		/// the current offset and zoom.
		/// </summary>
		protected override void ForceLoad () {
			base.ForceLoad ();
			// Create collider
			_boxCollider = GetComponent<BoxCollider2D> ();
			if (_boxCollider == null) {
				_boxCollider = gameObject.AddComponent<BoxCollider2D> ();
			}
			_boxCollider.size = _colliderSize;
			// Create scrollable
			ScrollableObject = new GameObject ("Scrollable");
			_scrollableTransform = ScrollableObject.transform;
			_scrollableTransform.parent = transform;
			_scrollableTransform.localPosition = _contentOffset;
			_scrollableTransform.localScale = new Vector3 (_contentZoom, _contentZoom, 1F);
			// Register drag gestures
			_dragGesture = gameObject.GetComponent<PanGesture> ();
			if (_dragGesture == null) {
				_dragGesture = gameObject.AddComponent<PanGesture> ();
			}
			_dragGesture.PanStarted += DragStarted;
			_dragGesture.Panned += DragChanged;
			_dragGesture.PanCompleted += DragCompleted;
			// Register zoom gestures
			_zoomGesture = gameObject.GetComponent<ScaleGesture> ();
			if (_zoomGesture == null) {
				_zoomGesture = gameObject.AddComponent<ScaleGesture> ();
			}
			_zoomGesture.ScaleStarted += ZoomStarted;
			_zoomGesture.Scaled += ZoomChanged;
			_zoomGesture.ScaleCompleted += ZoomCompleted;
		}

		protected override void OnAddItem (UIItem item) {
			// Loading first makes sure ScrollableObject exists before items are reparented under
			// it.
			LoadIfNeed ();
			Vector3 itemPosition = item.transform.localPosition;
			Vector3 itemScale = item.transform.localScale;
			item.transform.parent = ScrollableObject.transform;
			item.transform.localPosition = new Vector3 (itemPosition.x, itemPosition.y, item.zOrder * ZOrderGradation);
			item.transform.localScale = itemScale;
		}

		protected override void OnRemoveItem (UIItem item) {
			item.transform.parent = null;
		}

		protected override void OnClearItems () {
			foreach (UIItem item in _items) {
				item.transform.parent = null;
			}
		}

		#endregion Virtual members

		#region Members

		/// <summary>
		/// Both methods take the world origins of the item and of the Scrollable and divide their
		/// difference by _contentZoom. They differ only in sign, and z is dropped when the result
		/// becomes a Vector2.
		/// </summary>
		public Vector2 ContentOffsetByItem (UIItem item) {
			Vector3 itemWorldPosition = item.transform.localToWorldMatrix.MultiplyPoint3x4 (Vector3.zero);
			Vector3 contentWorldPosition = _scrollableTransform.localToWorldMatrix.MultiplyPoint3x4 (Vector3.zero);
			return (contentWorldPosition - itemWorldPosition) / _contentZoom;
		}

		public Vector2 ContentPositionByItem (UIItem item) {
			Vector3 itemWorldPosition = item.transform.localToWorldMatrix.MultiplyPoint3x4 (Vector3.zero);
			Vector3 contentWorldPosition = _scrollableTransform.localToWorldMatrix.MultiplyPoint3x4 (Vector3.zero);
			return (itemWorldPosition - contentWorldPosition) / _contentZoom;
		}

		#endregion Members

		#region Gesture delegates

		/// <summary>
		/// Starting a drag stops any deceleration, clears both velocities and disables the zoom
		/// gesture until DragCompleted. The call is ignored while dragging is disabled or a drag is
		/// already running.
		/// </summary>
		protected void DragStarted (object sender, System.EventArgs e) {
			if (_dragEnabled && !_isDragging) {
				_dragTime = Time.realtimeSinceStartup;
				_dragLastTime = _dragTime;
				_dragLastActiveTouch = _dragGesture.ActiveTouches.Count;
				_dragLocation = _dragGesture.ScreenPosition;
				_dragLastLocation = _dragLocation;
				_dragVelocity = Vector2.zero;
				_zoomVelocity = 0F;
				_zoomGesture.enabled = false;
				_isDecelerating = false;
				_isDragging = true;
				if (OnBeganDragAction != null) {
					OnBeganDragAction (this);
				}
			}
		}

		protected void DragChanged (object sender, System.EventArgs e) {
			if (_dragEnabled && _isDragging) {
				_dragTime = Time.realtimeSinceStartup;
				_dragLocation = _dragGesture.ScreenPosition;
				// When the number of touches changes, the last location is reset, so this event's
				// delta is zero instead of a jump.
				if (_dragLastActiveTouch != _dragGesture.ActiveTouches.Count) {
					_dragLastActiveTouch = _dragGesture.ActiveTouches.Count;
					_dragLastLocation = _dragLocation;
				}
				// Confine offset to the bounds of scroll view
				// Apply bounce when needed
				Vector2 deltaDrag = _dragLocation - _dragLastLocation;
				// Example: from offset 0 with yMax 20, a drag of 30 on y gives 0 + 30 × 0.1 = 3
				// when that side bounces, or exactly 20 when it does not.
				Vector2 proposedOffset = _contentOffset + deltaDrag;
				Vector2 confinedOffset = ConfinedOffset (proposedOffset);
				if (_bounces) {
					_contentOffset = ResolveOffset (_contentOffset, proposedOffset, confinedOffset, deltaDrag, bouncesRatio);
				}
				else {
					_contentOffset = confinedOffset;
				}
				if (_scrollableTransform != null) {
					_scrollableTransform.localPosition = _contentOffset;
				}
				// Dividing by _dragLastTime - _dragTime stores the reversed-sign velocity that
				// Update expects.
				_dragVelocity = deltaDrag / (_dragLastTime - _dragTime);
				_dragLastLocation = _dragLocation;
				_dragLastTime = _dragTime;
				if (OnMovedDragAction != null) {
					OnMovedDragAction (this);
				}
			}
		}

		protected void DragCompleted (object sender, System.EventArgs e) {
			if (_dragEnabled && _isDragging) {
				// Calculate confined offset
				Vector2 confinedOffset = ConfinedOffset (_contentOffset);
				// On release, deceleration starts if velocity is left or the content is out of
				// bounds; otherwise the content stays clamped. The zoom gesture is enabled again
				// in either case.
				if (Mathf.Abs (_dragVelocity.magnitude) > Mathf.Epsilon || confinedOffset != _contentOffset) {
					_isDecelerating = true;
					if (OnBeganDecelerateAction != null) {
						OnBeganDecelerateAction (this);
					}
				}
				else {
					_contentOffset = confinedOffset;
					if (_scrollableTransform != null) {
						_scrollableTransform.localPosition = _contentOffset;
					}
				}
				_zoomGesture.enabled = true;
				_isDragging = false;
				if (OnEndedDragAction != null) {
					OnEndedDragAction (this);
				}
			}
		}

		protected void ZoomStarted (object sender, System.EventArgs e) {
			// Needs zooming enabled (off by default) and no drag in progress. Like DragStarted, it
			// stops deceleration and disables the other gesture.
			if (_zoomEnabled && !_isZooming && !_isDragging) {
				_zoomTime = Time.realtimeSinceStartup;
				_zoomLastTime = _zoomTime;
				_zoomLocation = _contentZoom;
				_zoomLastLocation = _zoomLocation;
				_zoomVelocity = 0F;
				_dragVelocity = Vector2.zero;
				_dragGesture.enabled = false;
				_isDecelerating = false;
				_isZooming = true;
				if (OnBeganZoomAction != null) {
					OnBeganZoomAction (this);
				}
			}
		}

		protected void ZoomChanged (object sender, System.EventArgs e) {
			if (_zoomEnabled && _isZooming) {
				_zoomTime = Time.realtimeSinceStartup;
				// _zoomLocation starts at the current zoom and is multiplied by each event's scale
				// factor, and the change since the last event is added to _contentZoom. Example:
				// zoom 1 and a factor of 1.1 give a location of 1.1, a delta of 0.1 and a proposed
				// zoom of 1.1.
				_zoomLocation *= _zoomGesture.LocalDeltaScale;
				// Confine zoom to the bounds of scroll view
				// Apply bounce when needed
				float deltaZoom = _zoomLocation - _zoomLastLocation;
				float proposedZoom = _contentZoom + deltaZoom;
				float confinedZoom = ConfinedZoom (proposedZoom);
				if (_bounces) {
					_contentZoom = ResolveZoom (_contentZoom, proposedZoom, confinedZoom, deltaZoom, bouncesRatio);
				}
				else {
					_contentZoom = confinedZoom;
				}
				// Update drag content position after zoom to resolve bounds
				_contentOffset = ConfinedOffset (_contentOffset);
				if (_scrollableTransform != null) {
					_scrollableTransform.localPosition = _contentOffset;
					_scrollableTransform.localScale = new Vector3 (_contentZoom, _contentZoom, 1F);
				}
				// The same reversed-sign velocity as in DragChanged.
				_zoomVelocity = deltaZoom / (_zoomLastTime - _zoomTime);
				_zoomLastLocation = _zoomLocation;
				_zoomLastTime = _zoomTime;
				if (OnMovedZoomAction != null) {
					OnMovedZoomAction (this);
				}
			}
		}

		protected void ZoomCompleted (object sender, System.EventArgs e) {
			if (_zoomEnabled && _isZooming) {
				// Calculate confined zoom
				float confinedZoom = ConfinedZoom (_contentZoom);
				// Mirrors DragCompleted: deceleration starts if zoom velocity is left or the zoom
				// is out of range; otherwise zoom and offset are clamped. The drag gesture is
				// enabled again either way.
				if (Mathf.Abs (_zoomVelocity) > Mathf.Epsilon || confinedZoom != _contentZoom) {
					_isDecelerating = true;
					if (OnBeganDecelerateAction != null) {
						OnBeganDecelerateAction (this);
					}
				}
				else {
					_contentZoom = confinedZoom;
					// Update drag content position after zoom to resolve bounds
					_contentOffset = ConfinedOffset (_contentOffset);
					if (_scrollableTransform != null) {
						_scrollableTransform.localPosition = _contentOffset;
						_scrollableTransform.localScale = new Vector3 (_contentZoom, _contentZoom, 1F);
					}
				}
				_dragGesture.enabled = true;
				_isZooming = false;
				if (OnEndedZoomAction != null) {
					OnEndedZoomAction (this);
				}
			}
		}

		#endregion Gesture delegates

		#region Confine calculations

		/// <summary>
		/// Each axis bound is the content extent times zoom minus half the collider, and it never
		/// crosses zero. With a 100×100 collider, contentSizeRight 200, contentSizeLeft 0 and zoom
		/// 1: xMax = 200 − 50 = 150 and xMin = min(50, 0) = 0, so x stays in [0, 150].
		/// </summary>
		protected Vector2 ConfinedOffset (Vector2 offset) {
			Vector2 halfCollideSize = _colliderSize * 0.5F;
			float xMin = Mathf.Min (-(_contentSizeLeft * _contentZoom - halfCollideSize.x), 0F);
			float xMax = Mathf.Max (_contentSizeRight * _contentZoom - halfCollideSize.x, 0F);
			float yMax = Mathf.Max (_contentSizeTop * _contentZoom - halfCollideSize.y, 0F);
			float yMin = Mathf.Min (-(_contentSizeBottom * _contentZoom - halfCollideSize.y), 0F);
			float x = Mathf.Max (xMin, Mathf.Min (offset.x, xMax));
			float y = Mathf.Max (yMin, Mathf.Min (offset.y, yMax));
			return new Vector2 (x, y);
		}

		/// <summary>
		/// Starts from the proposed offset. On an axis beyond its bound, a side with bouncing on
		/// moves the current offset by confinedDelta × bouncesRatio, and a side with bouncing off
		/// snaps to the bound. Snapping on x also zeroes the x velocity.
		/// </summary>
		protected Vector2 ResolveOffset (Vector2 currentOffset, Vector2 proposedOffset, Vector2 confinedOffset, Vector2 confinedDelta, float bouncesRatio) {
			float x = proposedOffset.x;
			float y = proposedOffset.y;
			Vector2 overOffset = proposedOffset - confinedOffset;
			if (Mathf.Abs (overOffset.x) > 0F) {
				if (overOffset.x < 0F) {
					if (_bounceLeft) {
						x = currentOffset.x + confinedDelta.x * bouncesRatio;
					}
					else {
						x = confinedOffset.x;
						_dragVelocity.x = 0F;
					}
				}
				else {
					if (_bounceRight) {
						x = currentOffset.x + confinedDelta.x * bouncesRatio;
					}
					else {
						x = confinedOffset.x;
						_dragVelocity.x = 0F;
					}
				}
			}
			if (Mathf.Abs (overOffset.y) > 0F) {
				if (overOffset.y < 0F) {
					if (_bounceTop) {
						y = currentOffset.y + confinedDelta.y * bouncesRatio;
					}
					else {
						y = confinedOffset.y;
					}
				}
				else {
					if (_bounceBottom) {
						y = currentOffset.y + confinedDelta.y * bouncesRatio;
					}
					else {
						y = confinedOffset.y;
					}
				}
			}
			return new Vector2 (x, y);
		}

		/// <summary>
		/// If the minimum exceeds the maximum, the result is the minimum.
		/// </summary>
		protected float ConfinedZoom (float zoom) {
			return Mathf.Max (_contentZoomMin, Mathf.Min (zoom, _contentZoomMax));
		}

		/// <summary>
		/// The same rule for zoom, switched by _bounceZoom. ZoomChanged passes the raw step, while
		/// Update passes the pull back toward the bound.
		/// </summary>
		protected float ResolveZoom (float currentZoom, float proposedZoom, float confinedZoom, float confinedDelta, float bouncesRatio) {
			float resolvedZoom = proposedZoom;
			if (Mathf.Abs (proposedZoom - confinedZoom) > 0F) {
				if (_bounceZoom) {
					resolvedZoom = currentZoom + confinedDelta * bouncesRatio;
				}
				else {
					resolvedZoom = confinedZoom;
				}
			}
			return resolvedZoom;
		}

		#endregion Confine calculations

		#region Properties

		public bool dragEnabled {
			get {
				return _dragEnabled;
			}
			set {
				_dragEnabled = value;
			}
		}

		public bool zoomEnabled {
			get {
				return _zoomEnabled;
			}
			set {
				_zoomEnabled = value;
			}
		}

		public Vector2 colliderSize {
			get {
				return _colliderSize;
			}
			set {
				// A new collider size changes the bounds, so the offset is clamped again. The
				// collider itself is resized only once loading has created it.
				if (_colliderSize != value) {
					_colliderSize = value;
					contentOffset = ConfinedOffset (_contentOffset);
					if (_boxCollider != null) {
						_boxCollider.size = _colliderSize;
					}
				}
			}
		}

		public Vector2 contentOffset {
			get {
				return _contentOffset;
			}
			set {
				// Assigned offsets are always clamped, with no bounce, and the Scrollable moves
				// only if it exists.
				Vector2 confinedOffset = ConfinedOffset (value);
				if (_contentOffset != confinedOffset) {
					_contentOffset = confinedOffset;
					if (_scrollableTransform != null) {
						_scrollableTransform.localPosition = _contentOffset;
					}
				}
			}
		}

		public float contentSizeTop {
			get {
				return _contentSizeTop;
			}
			set {
				_contentSizeTop = value;
				// A new extent clamps the current offset again through contentOffset.
				contentOffset = ConfinedOffset (_contentOffset);
			}
		}

		public float contentSizeBottom {
			get {
				return _contentSizeBottom;
			}
			set {
				_contentSizeBottom = value;
				contentOffset = ConfinedOffset (_contentOffset);
			}
		}

		public float contentSizeLeft {
			get {
				return _contentSizeLeft;
			}
			set {
				_contentSizeLeft = value;
				contentOffset = ConfinedOffset (_contentOffset);
			}
		}

		public float contentSizeRight {
			get {
				return _contentSizeRight;
			}
			set {
				_contentSizeRight = value;
				contentOffset = ConfinedOffset (_contentOffset);
			}
		}

		public float contentZoom {
			get {
				return _contentZoom;
			}
			set {
				// Values are clamped to the zoom range before they are applied.
				float confinedZoom = ConfinedZoom (value);
				if (_contentZoom != confinedZoom) {
					_contentZoom = confinedZoom;
					if (_scrollableTransform != null) {
						_scrollableTransform.localScale = new Vector3 (_contentZoom, _contentZoom, 1F);
					}
				}
			}
		}

		public float contentZoomMin {
			get {
				return _contentZoomMin;
			}
			set {
				_contentZoomMin = value;
				// Changing a limit clamps the current zoom again through contentZoom.
				contentZoom = ConfinedZoom (_contentZoom);
			}
		}

		public float contentZoomMax {
			get {
				return _contentZoomMax;
			}
			set {
				_contentZoomMax = value;
				contentZoom = ConfinedZoom (_contentZoom);
			}
		}

		public bool bounces {
			get {
				return _bounces;
			}
			set {
				_bounces = value;
			}
		}

		public bool bounceTop {
			get {
				return _bounceTop;
			}
			set {
				_bounceTop = value;
			}
		}

		public bool bounceBottom {
			get {
				return _bounceBottom;
			}
			set {
				_bounceBottom = value;
			}
		}

		public bool bounceLeft {
			get {
				return _bounceLeft;
			}
			set {
				_bounceLeft = value;
			}
		}

		public bool bounceRight {
			get {
				return _bounceRight;
			}
			set {
				_bounceRight = value;
			}
		}

		public float bouncesRatio {
			get {
				return _bouncesRatio;
			}
			set {
				_bouncesRatio = value;
			}
		}

		public float decelerateSize {
			get {
				return _decelerateSize;
			}
			set {
				_decelerateSize = value;
			}
		}

		public float decelerateWeight {
			get {
				return _decelerateWeight;
			}
			set {
				_decelerateWeight = value;
			}
		}

		public float decelerateDensity {
			get {
				return _decelerateDensity;
			}
			set {
				_decelerateDensity = value;
			}
		}

		public float decelerateBouncesRatio {
			get {
				return _decelerateBouncesRatio;
			}
			set {
				_decelerateBouncesRatio = value;
			}
		}

		public bool isDragging {
			get {
				return _isDragging;
			}
		}

		public bool isDecelerating {
			get {
				return _isDecelerating;
			}
		}

		#endregion Properties
	}
}
