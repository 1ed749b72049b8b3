/*
 * Base HUD component that keeps sorting order, layer, transform, colour and visibility, and hands
 * animations to the scene's action manager. Subclasses override Load to build their renderers and
 * call the base to mark themselves loaded. Start runs Load only if nothing has done so yet, so
 * touching a property early can trigger loading before Start. On destroy, every action on this
 * object is stopped before the optional callback runs.
 */
using UnityEngine;
using System;
using Alpha;

public class KGUI : UnityObject, IActionTarget
{
	

	private int _sortingOrder;
	public bool IsLocked;
	protected bool _isLoaded;
	protected System.Action _onDestroy;
	private bool _local;
#region pops	
	public virtual int SortingOrder
	{
		get
		{
			return _sortingOrder;
		}
		set
		{
			_sortingOrder = value;
		}
	}

	public virtual int Layer
	{
		get
		{
			return gameObject.layer;
		}
		set
		{
			gameObject.layer = value;
		}
	}
#endregion	

	public virtual void Load()
	{
		_isLoaded = true;
	}

	private void Start()
	{
		if(!_isLoaded)Load();
	}
	
	/// <summary>
	/// Each axis is read in one of three ways: above 1 as pixels, below 0 as an offset back from
	/// the screen's far edge, and from 0 to 1 as a fraction of screen size. With a width of 800, x
	/// = 300 gives 300, x = -100 gives 700 and x = 0.5 gives 400.
	/// </summary>
	public void NativePosition(float x, float y, float z = 0)
	{
		float xConvert;
		if(x>1)
		{
			xConvert = x;
		}
		else if(x<0)
		{
			xConvert = Help.ScreenSize.x + x;
		}
		else
		{
			xConvert = Help.ScreenSize.x * x;
		}
		float yConvert;
		if(y>1)
		{
			yConvert = y;
		}
		else if(y<0)
		{
			yConvert = Help.ScreenSize.y + y;
		}
		else
		{
			yConvert = Help.ScreenSize.y * y;
		}
		gameObject.transform.position = new Vector3(xConvert,yConvert,z);
	}

	public void NativePosition(Vector3 v)
	{
		NativePosition(v.x,v.y,v.z);
	}

	protected virtual void OnDestroy()
	{
		StopAllActions();
		if(_onDestroy!=null)
			_onDestroy();
	}

	public virtual Vector3 Size
	{
		get
		{
			throw new NotSupportedException("Size is not supported by KGUI root control");
		}
		set
		{
			
			throw new NotSupportedException("Size is not supported by KGUI root control");

		}
	}


	public virtual Vector3 Position
	{
		get
		{
			// ActionsLocalMode decides whether position and rotation use the parent-relative or
			// the world transform, while Scale is always local.
			return _local ? transform.localPosition : transform.position;
        }
		set
		{
			if (_local) transform.localPosition = value; else
			transform.position = value;
		}
	}

	public virtual Vector3 Rotation
	{
		get
		{
			return _local ? transform.localRotation.eulerAngles : transform.rotation.eulerAngles;
		}
		set
		{
			if (_local) transform.localRotation = Quaternion.Euler(value); else
			    transform.rotation = Quaternion.Euler(value);
		}
	}
	
	public virtual Vector3 Scale
	{
		get
		{           
			return transform.localScale;
		}
		set
		{
			transform.localScale = value;
		}
	}

    /// <summary>
    /// KGUI only stores the colour, and derived components apply it to their renderers.
    /// </summary>
    private Color _color = Color.white;
	public virtual Color Color
	{
		get
		{
			return _color;
		}
        set {
            _color = value;
        }
	}
	
	public virtual bool Visible
	{
		get
		{
			return gameObject.activeSelf;
		}
		set
		{
			gameObject.SetActive(value);
		}
	}

	// Local mode
	public virtual bool ActionsLocalMode
	{
		get
		{
			return _local;
		}
		set
		{
			_local = value;
		}
	}

	public virtual void RunAction(Alpha.Action action)
	{
        // Skipped while the scene controller is shutting down.
        if (!Alpha.SceneController.IsShuttingDown)
		    SceneController.Instance.ActionManager.AddAction(this, action);
	}

	public virtual void StopAction(Alpha.Action action)
	{
        if (!Alpha.SceneController.IsShuttingDown)
		    SceneController.Instance.ActionManager.RemoveAction(this, action);
	}

	public virtual void StopAction(int tag)
	{
        if (!Alpha.SceneController.IsShuttingDown)
		    SceneController.Instance.ActionManager.RemoveAction(this, tag);
	}
	
	public virtual void StopAllActions()
	{
        if (!Alpha.SceneController.IsShuttingDown)
		    SceneController.Instance.ActionManager.RemoveTarget(this);
	}

	public virtual void Close(System.Action callBack)
	{

	}
}
