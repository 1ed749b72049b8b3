/*
 * Keeps a button's label in step with the player's consul count: Start shows the current value,
 * ConsulChangedEvent updates it, and OnDestroy unsubscribes. A count of zero or less shows "+".
 */
using UnityEngine;
using Alpha;
using static Alpha.Player;

public class ConsulUpdater : MonoBehaviour {
    public ConsulUpdater()
    {
    }
    private KText _text;
    private KSpriteButton _button;

	// Use this for initialization
	void Start () {
        _text = gameObject.GetComponentInChildren<KText>();
        _button = gameObject.GetComponent<KSpriteButton>();
        Events.Instance.AddListener<ConsulChangedEvent>(OnConsulChangedEvent);
       
		_text.Text = RealPlayer.Consul <= 0 ? "+" : RealPlayer.Consul.ToString();
	}

    public void OnDestroy()
    {
        Events.Instance.RemoveListener<ConsulChangedEvent>(OnConsulChangedEvent);
    }

    private void OnConsulChangedEvent(ConsulChangedEvent e)
    {
        _text.Text = e.Left.ToString();
        // Only the event path disables the button; Start shows "+" but leaves the button enabled.
        if (e.Left <= 0)
        {
            _button.State = KButton.KButtonState.Disabled;
            _text.Text = "+";
        }
    }
}
