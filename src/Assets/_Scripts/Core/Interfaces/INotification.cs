/*
 * Extends IActionTarget with a Vector2 size the implementer reports.
 */
using Alpha;
using UnityEngine;

public interface INotification : IActionTarget
{
    Vector2 ContentSize { get; }
}
