/*
 * Displays RealPlayer.Fee in a child KCounterText with N0 and Help.MoneyFormat formatting; Start
 * assigns Number directly, and each later FeeChangedEvent goes through UpdateCounter.
 */
using UnityEngine;
using Alpha;
using static Alpha.Player;

public class FeeUpdater : MonoBehaviour {
    public FeeUpdater()
    {
    }
    private KCounterText _text;

	// Use this for initialization
	void Start () {
        _text = gameObject.GetComponentInChildren<KCounterText>();
        Events.Instance.AddListener<FeeChangedEvent>(OnFeeChangedEvent);
		_text.SetFormat("N0", Help.MoneyFormat);
        _text.Number = RealPlayer.Fee;
	}

    public void OnDestroy()
    {
        // Removes the handler registered in Start.
        Events.Instance.RemoveListener<FeeChangedEvent>(OnFeeChangedEvent);
    }

    private void OnFeeChangedEvent(FeeChangedEvent e)
    {
        _text.UpdateCounter(e.Fee);
    }
}
