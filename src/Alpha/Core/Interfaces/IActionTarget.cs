/*
 * Defines what actions run on: settable scale, position, rotation, color and visibility, plus
 * running actions and stopping them singly, by tag or all.
 */
using UnityEngine;

namespace Alpha
{
    public delegate void ActionCallbackDelegate(IActionTarget target);

    public interface IActionTarget
    {
        Vector3 Scale { get; set; }

        Vector3 Position { get; set; }

        Vector3 Rotation { get; set; }

        Color Color { get; set; }

        bool ActionsLocalMode { get; set; }

        bool Visible { get; set; }

        void RunAction(Action action);

        void StopAction(Action action);

        void StopAction(int tag);

        void StopAllActions();
    }
}
