/*
 * Picks a message's buttons: yes/no, a single OK, or none.
 */
using UnityEngine;

public enum MessageMode
{
	YesNoMessage,
	OkMessage,
    WithoutButtons
}
