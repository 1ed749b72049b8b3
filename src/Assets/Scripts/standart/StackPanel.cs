/*
 * A vertical layout container that lays out KGUI children in a single column. AddChild moves each
 * child under this transform at the local origin and copies the panel's sorting order and layer to
 * it. Sort then positions the children from their Size values using Offset as the gap and ZOffset
 * as a per-child depth step. Size reports the whole column's extent, including VerticalMargin
 * above and below, so Sort depends on Size for three or more children. Children must be added
 * after Awake has created the list.
 */
using System.Collections.Generic;
using UnityEngine;
using uxLib;

public class StackPanel : KGUI
{
    private List<KGUI> _childs;

    public int Offset = 20;
    public float ZOffset;
    public int VerticalMargin;

    private void Awake()
    {
        _childs = new List<KGUI>();
    }

    #region Public methods

    public int ChildsCount
    {
        get { return _childs.Count; }
    }

    public void AddChild(KGUI control)
    {
        _childs.Add(control);
        // The child is reparented and then put at the panel's origin, so the layout starts from
        // the panel's centre until Sort runs.
        control.transform.parent = transform;
        control.transform.localPosition = new Vector3(0f, 0f, 0f);
        control.SortingOrder = SortingOrder;
        control.Layer = gameObject.layer;
    }

    public KGUI GetChild(int i)
    {
        // Returns null when i is at or past the count. A negative i reaches the list indexer.
        if (i >= _childs.Count)
            return null;
        return _childs[i];
    }

    public void Clear()
    {
        // Only the list is emptied, and the children's transforms are left as they are.
        _childs.Clear();
    }

    public void Sort()
    {
        if (_childs.Count <= 1)
            return;

        if (_childs.Count == 2)
        {
            // With two children, each one is moved from its current position rather than placed
            // outright. For example, with heights of 100 and 60 and an Offset of 20, the first
            // child moves up 40 and the second moves down 60, which leaves a gap of 20 between
            // them.
            _childs[0].transform.Translate(0f, (_childs[1].Size.y + Offset)*0.5f, 0f);
            _childs[1].transform.Translate(0f, (_childs[0].Size.y + Offset)*-0.5f, ZOffset);
        }
        else
        {
            _childs[0].transform.localPosition = new Vector3(0f, 0f, 0f);
            // The first child is placed so that its top sits VerticalMargin below the top edge
            // given by Size.
            _childs[0].transform.Translate(0f, (Size.y - _childs[0].Size.y)*0.5f - VerticalMargin, 0f);
            for (int i = 1; i < _childs.Count; i++)
            {
                // Each centre is the previous centre minus the two half-heights and Offset. Each
                // child's depth is ZOffset times its index.
                _childs[i].transform.localPosition = new Vector3(0f, _childs[i - 1].transform.localPosition.y -
                                                                     (_childs[i - 1].Size.y + _childs[i].Size.y)*0.5f -
                                                                     Offset, ZOffset*i);
            }
        }
    }

    public void SetLeftSideAnchor()
    {
        // The panel moves left by half its current width, so only do this after the children are
        // added.
        transform.Translate(Size.x*-0.5f, 0, 0);
    }

    public override Vector3 Size
    {
        get
        {
            if (_childs.Count == 0)
                return new Vector3(0f, 0f, 0f);

            float width = -1f;
           
            float height = 0f;

            for (int i = 0; i < _childs.Count; i++)
            {
                if (i == 0)
                    width = _childs[i].Size.x;
                else
                {
                    width = Mathf.Max(_childs[i].Size.x, width);
                    // Offset is added only between children. For example, heights of 100, 60 and
                    // 40 with an Offset of 20 and a VerticalMargin of 10 give a height of 260.
                    height += Offset;
                }

                height += _childs[i].Size.y;

                
            }

            if (width == -1f)
                width = _childs[0].Size.x;
            return new Vector3(width, height + VerticalMargin*2, 0);
        }
    }
    #endregion

}
