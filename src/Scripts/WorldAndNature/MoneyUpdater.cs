/*
 * Displays GameSession.Current.Money in a child KCounterText formatted with N0 and
 * Help.MoneyFormat; Start assigns Number directly, and each MoneyChangedEvent then passes the new
 * amount to UpdateCounter.
 */
using UnityEngine;
using Alpha;

public class MoneyUpdater : MonoBehaviour {
    public MoneyUpdater()
    {
    }
    private KCounterText _text;

	// Use this for initialization
	void Start () {
        _text = gameObject.GetComponentInChildren<KCounterText>();
        Events.Instance.AddListener<MoneyChangedEvent>(OnMoneyChangedEvent);
		_text.SetFormat("N0", Help.MoneyFormat);
		_text.Number = GameSession.Current.Money;
	}

    public void OnDestroy()
    {
        // Pairs with the AddListener call made in Start.
        Events.Instance.RemoveListener<MoneyChangedEvent>(OnMoneyChangedEvent);
    }

    private void OnMoneyChangedEvent(MoneyChangedEvent e)
    {
        _text.UpdateCounter(e.Money);
    }
}
