/*
 * Shows a centred row of reputation icons, one for each faction with a positive value in the given
 * pattern. Each icon drops in after a random delay of up to 0.5 seconds.
 */
using System.Collections.Generic;
using UnityEngine;

public class ReputationHint : UnityObject
{
    #region Variables

    private List<ReputationIcon> _icons;

    #endregion

    #region Methods

    public void Create(int[] repPattern, bool fromLeft)
    {
        _icons = new List<ReputationIcon>();

        for (int i = 0; i < Factions.Instance.All.Length; ++i)
        {
            // repPattern is indexed by faction, so it needs at least as many entries as there are
            // factions. Zero and negative entries get no icon.
            if (repPattern[i] > 0)
            {
                var icon = new GameObject(i.ToString()).AddComponent<ReputationIcon>();
                icon.transform.parent = transform;
                icon.transform.localPosition = new Vector3(0, 0, -2.0f);

                icon.Load(Factions.Instance.All[i], repPattern[i], i % 2 == 0);

                _icons.Add(icon);
            }
        }

        if(_icons.Count == 0)
        {
            return;
        }

        // Two icons are moved apart by each other's half widths plus a 1-unit gap, which centres
        // the pair even when their widths differ.
        if(_icons.Count == 2)
        {
            _icons[0].transform.Translate((_icons[1].Size.x + 1) * 0.5f, 0, 0);
            _icons[1].transform.Translate((_icons[0].Size.x + 1) * -0.5f, 0, 0);
        }
        else
        {
            // The general case assumes every icon has the first icon's width. The first moves
            // right by half of (n*w + n - 1 - w), and each next one sits one width plus 1 unit
            // further left. Three icons 20 wide land at 21, 0 and -21, and a single icon stays at
            // 0.
            _icons[0].transform.Translate((_icons[0].Size.x * _icons.Count + _icons.Count - 1 - _icons[0].Size.x) * 0.5f, 0, 0);

            for (int i = 1; i < _icons.Count; ++i)
            {
                _icons[i].transform.localPosition = new Vector3(_icons[i - 1].transform.localPosition.x - (_icons[i - 1].Size.x + _icons[i].Size.x) * 0.5f - 1, 0, _icons[i].transform.localPosition.z);
            }
        }

        AnimateIn(fromLeft);
    }

    private void AnimateIn(bool fromLeft)
    {
        for (int i = 0; i < _icons.Count; ++i)
        {
            Animations.DropDown(_icons[i], (float)(Help.Random.NextDouble() * 0.5));
        }
    }

    #endregion
}
