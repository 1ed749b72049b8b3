/*
 * Base node for a tree of Unity UI objects. Each item keeps a list of children and a parent link,
 * and adding or removing a child also reparents its Transform. Loading happens once, lazily,
 * through LoadIfNeed, which calls the overridable ForceLoad. A change to the children raises a
 * dirty flag on the item and on its direct parent. The flag is consumed in Start and in every
 * Update by UpdateItems, which then walks the children in turn.
 */
using System.Collections.Generic;
using UnityEngine;

namespace FenraNia {
	public class UIItem : MonoBehaviour {
		public delegate void OnAction<T> (T sender);
		public event OnAction<UIItem> OnEnableAction;
		public event OnAction<UIItem> OnDisableAction;
		public event OnAction<UIItem> OnForceLoadAction;
		public event OnAction<UIItem> OnUpdateItemsAction;
		/// <summary>
		/// Multiplier that turns zOrder into a local z coordinate: zOrder 3 gives z = -0.3.
		/// </summary>
		public readonly float ZOrderGradation = -0.1F;

		#region Static

		/// <summary>
		/// Creates a new empty GameObject with the given name and attaches T to it. Awake runs
		/// inside AddComponent, so the returned item already has its child list.
		/// </summary>
		public static T CreateItem<T> (string name) where T : UIItem {
			GameObject go = new GameObject (name);
			T item = go.AddComponent<T> ();
			return item;
		}

		#endregion Static

		/// <summary>
		/// Written only by AddItem, RemoveItem, ClearItems and OnDestroy, which keeps it in step
		/// with the parent's _items list.
		/// </summary>
		protected UIItem _parent;
		protected Transform _transform;
		protected List<UIItem> _items;
		protected bool _isLoaded = false;
		/// <summary>
		/// Starts true, so the first Start runs UpdateItems once.
		/// </summary>
		protected bool _needUpdateItems = true;
		protected int _zOrder = 1;
        
		#region Unity C# Events

		protected virtual void Awake () {
			// The child list exists only from here on, so AddItem, RemoveItem and ClearItems
			// depend on Awake having run.
			_items = new List<UIItem> (8);
		}
    
		protected virtual void Start () {
			LoadIfNeed ();
			UpdateItemsIfNeed ();
		}
    
		protected virtual void OnEnable () {
			if (OnEnableAction != null) {
				OnEnableAction (this);
			}
		}

		protected virtual void OnDisable () {
			if (OnDisableAction != null) {
				OnDisableAction (this);
			}
		}

		/// <summary>
		/// Children lose their parent link before this item removes itself from its own parent.
		/// </summary>
		protected virtual void OnDestroy () {
			_transform = null;

			if (_items.Count > 0) {
				foreach (UIItem item in _items) {
					item._parent = null;
				}
				_items.Clear ();
			}

			if (_parent != null) {
				_parent.RemoveItem (this);
			}
		}
    
		protected virtual void Update () {
			UpdateItemsIfNeed ();
		}

		#endregion Unity C# Events

		#region Members

		public void Destroy () {
			Object.DestroyObject (gameObject);
		}

		public void LoadIfNeed () {
			// The flag is set before ForceLoad, so a LoadIfNeed call made during loading returns
			// at once instead of recursing.
			if (!_isLoaded) {
				_isLoaded = true;
				ForceLoad ();
				if (OnForceLoadAction != null) {
					OnForceLoadAction (this);
				}
			}
		}

		/// <summary>
		/// Only the direct parent is marked, not ancestors further up.
		/// </summary>
		public void SetNeedUpdateItems (bool andParent = true) {
			if (andParent && _parent != null) {
				_parent._needUpdateItems = true;
			}
			_needUpdateItems = true;
		}
    
		public void UpdateItemsIfNeed () {
			// Clearing the flag before UpdateItems means a flag raised during the pass survives
			// for the next one.
			if (_needUpdateItems) {
				_needUpdateItems = false;
				UpdateItems ();
				if (OnUpdateItemsAction != null) {
					OnUpdateItemsAction (this);
				}
			}
		}

		#endregion Members

		#region Items

		public void AddItem (UIItem item) {
			// Adding an item that is already in the list does nothing, so duplicates are never
			// stored.
			if (!_items.Contains (item)) {
				_items.Add (item);
				item._parent = this;
				OnAddItem (item);
				SetNeedUpdateItems ();
			}
		}
    
		public void RemoveItem (UIItem item) {
			if (_items.Contains (item)) {
				// OnRemoveItem runs while the item is still listed and parented.
				OnRemoveItem (item);
				item._parent = null;
				_items.Remove (item);
				SetNeedUpdateItems ();
			}
		}
    
		public void ClearItems () {
			if (_items.Count > 0) {
				// OnClearItems runs while _items still holds every child, and its overrides
				// iterate that list.
				OnClearItems ();
				foreach (UIItem item in _items) {
					item._parent = null;
				}
				_items.Clear ();
				SetNeedUpdateItems ();
			}
		}

		#endregion Members

		#region Virtual members

		protected virtual void ForceLoad () {
		}

		/// <summary>
		/// Loads this item, then gives each child its own pending update. An override that skips
		/// this walk leaves children to update only through their own Update.
		/// </summary>
		protected virtual void UpdateItems () {
			LoadIfNeed ();
			foreach (UIItem item in _items) {
				item.UpdateItemsIfNeed ();
			}
		}

		protected virtual void OnAddItem (UIItem item) {
			// Local position and scale are read before reparenting, because Unity's parent setter
			// keeps world placement and would change the local values. The z value is then
			// replaced using the child's zOrder.
			Vector3 itemPosition = item.transform.localPosition;
			Vector3 itemScale = item.transform.localScale;
			item.transform.parent = transform;
			item.transform.localPosition = new Vector3 (itemPosition.x, itemPosition.y, item.zOrder * ZOrderGradation);
			item.transform.localScale = itemScale;
		}

		protected virtual void OnRemoveItem (UIItem item) {
			item.transform.parent = null;
		}

		protected virtual void OnClearItems () {
			foreach (UIItem item in _items) {
				item.transform.parent = null;
			}
		}

		#endregion Virtual members

		#region Properties

		public UIItem parent {
			get {
				return _parent;
			}
			set {
				// Going through RemoveItem and AddItem keeps both lists, the Transforms and the
				// dirty flags consistent. Assigning null only detaches the item.
				if (_parent != value) {
					if (_parent != null) {
						_parent.RemoveItem (this);
					}
					if (value != null) {
						value.AddItem (this);
					}
				}
			}
		}

		/// <summary>
		/// Hides Component.transform behind a cached copy, filled on first use and cleared in
		/// OnDestroy.
		/// </summary>
		public new Transform transform {
			get {
				if (_transform == null) {
					_transform = base.transform;
				}
				return _transform;
			}
		}
    
		/// <summary>
		/// The getter drops z. The setter rebuilds z from zOrder, so setting a position never
		/// disturbs layering.
		/// </summary>
		public virtual Vector2 positionInPoint {
			get {
				return transform.localPosition;
			}
			set {
				transform.localPosition = new Vector3 (value.x, value.y, _zOrder * ZOrderGradation);
			}
		}
    
		public virtual Vector2 sizeInPoint {
			get {
				return Vector2.zero;
			}
		}

		public float rotation {
			get {
				return transform.localEulerAngles.z;
			}
			set {
				Vector3 euler = transform.localEulerAngles;
				transform.localEulerAngles = new Vector3 (euler.x, euler.y, value);
			}
		}

		public Vector2 scale {
			get {
				return transform.localScale;
			}
			set {
				Vector3 scale = transform.localScale;
				transform.localScale = new Vector3 (value.x, value.y, scale.z);
			}
		}
    
		public int zOrder {
			get {
				return _zOrder;
			}
			set {
				if (_zOrder != value) {
					_zOrder = value;
					Vector3 itemPosition = transform.localPosition;
					transform.localPosition = new Vector3 (itemPosition.x, itemPosition.y, _zOrder * ZOrderGradation);
				}
			}
		}
    
		/// <summary>
		/// Showing an item also loads it; hiding only deactivates it.
		/// </summary>
		public bool visible {
			get {
				return gameObject.activeSelf;
			}
			set {
				gameObject.SetActive (value);
				if (value) {
					LoadIfNeed ();
				}
			}
		}

		public int itemsCount {
			get {
				return _items.Count;
			}
		}

		public bool isNeedUpdateItems {
			get {
				return _needUpdateItems;
			}
		}

		public bool isLoaded {
			get {
				return _isLoaded;
			}
		}

		#endregion Properties
	}
}
