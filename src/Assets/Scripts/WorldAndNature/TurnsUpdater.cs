/*
 * Keeps a child KText showing the turn count: it is set once from GameSession in Start, then
 * replaced on each TurnsChangedEvent.
 */
using UnityEngine;
using Alpha;

public class TurnsUpdater : MonoBehaviour {
    public TurnsUpdater()
    {
    }
    private KText _text;

	// Use this for initialization
	void Start () {
        _text = gameObject.GetComponentInChildren<KText>();
        Events.Instance.AddListener<TurnsChangedEvent>(OnTurnsChangedEvent);
        _text.Text = GameSession.Current.Turns.ToString();
	}

    public void OnDestroy()
    {
        // Undoes the Start subscription so events stop reaching this destroyed component.
        Events.Instance.RemoveListener<TurnsChangedEvent>(OnTurnsChangedEvent);
    }

    private void OnTurnsChangedEvent(TurnsChangedEvent e)
    {
		_text.Text = e.Turns.ToString();
    }
}
