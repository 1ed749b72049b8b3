/*
 * Builds and animates a vertical table of per-faction report rows under this object. Create must
 * run first: it makes one child row per faction in Factions.ORDER order, uses a WarReport for the
 * military faction while the war event is active, and stacks the rows downward. The indexer,
 * Length, Count and both animations read the array Create fills.
 */
using UnityEngine;

public class ReportTable : UnityObject
{
    #region Variables

    private FactionReport[] _items;

    #endregion

    #region Methods

    public FactionReport this[int i]
	{
        get
		{
            return _items[i];
		}
        set
		{
            _items[i] = value;
		}
	}

    public int Length
    {
        get
        {
            return _items.Length;
        }
    }

    /// <summary>
    /// Comes from the faction count and row height, not from the built rows, so it is available
    /// before Create.
    /// </summary>
    public int Height
    {
        get
        {
            return FactionReport.Height * Factions.Instance.All.Length;
        }
    }

    public int Count
    {
        get
        {
            return _items.Length == 0 ? 0 : _items.Length;
        }
    }

    public void Create(Faction passionFaction)
    {
        _items = new FactionReport[Factions.Instance.All.Length];

        for (int i = 0; i < _items.Length; ++i)
        {
            // Row i shows the faction at ORDER[i], so display order follows ORDER rather than the
            // order of All.
            var f = Factions.Instance.All[Factions.ORDER[i]];

            if (GlobalEvents.Instance.War.IsActive && f == Factions.Instance.Military)
            {
                _items[i] = new GameObject(i.ToString()).AddComponent<WarReport>();
            }
            else
            {
                _items[i] = new GameObject(i.ToString()).AddComponent<FactionReport>();
            }

            _items[i].transform.parent = transform;
            // Each row sits one FactionReport.Height below the previous one; row 2 is at y = -2 *
            // Height.
            _items[i].transform.localPosition = new Vector3(0, FactionReport.Height * -i, -0.1f);
            // Even rows are white and odd rows light gray; only the row whose faction equals
            // passionFaction gets the flag, and a null passionFaction flags none.
            _items[i].Create(f, i % 2 == 0 ? Color.white : Palette.LightGray, passionFaction != null && passionFaction == f);
        }
    }

    #endregion

    #region UnityObject implementation

    public void AnimateIn(float delay)
    {
        for (int i = 0; i < _items.Length; ++i)
        {
            // Rows start one after another; with delay 0.1, row 0 starts at 0.2 and row 1 at 0.3.
            Animations.HorizontalFlipIn(_items[i].ActionTarget, delay * (i + 2), null);
        }
    }

    public void AnimateOut(float delay)
    {
        for (int i = 0; i < _items.Length; ++i)
        {
            Animations.HorizontalFlipOut(_items[i].ActionTarget, delay * (i + 2), null);
        }
    }

    #endregion
}
