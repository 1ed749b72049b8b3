// Stands in for TouchScript's gestures the game adds: press, release, tap (recognised by a tap), flick and scale (never recognised by a tap), pan (a drag).
using System;
using UnityEngine;

namespace TouchScript.Gestures
{
    public class PressGesture : Gesture
    {
    }

    public class ReleaseGesture : Gesture
    {
    }

    public class TapGesture : Gesture
    {
    }

    public class FlickGesture : Gesture
    {
        public Vector2 ScreenFlickVector { get; private set; }
    }

    public class PanGesture : Gesture
    {
        public event EventHandler<EventArgs> PanStarted;
        public event EventHandler<EventArgs> Panned;
        public event EventHandler<EventArgs> PanCompleted;

        // 0: the finger lands, 1: it moves, 2: it lifts
        internal void Pan(int phase, Vector2 at)
        {
            ScreenPosition = at;
            var handler = phase == 0 ? PanStarted : phase == 1 ? Panned : PanCompleted;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }

    public class ScaleGesture : Gesture
    {
        public event EventHandler<EventArgs> ScaleStarted;
        public event EventHandler<EventArgs> Scaled;
        public event EventHandler<EventArgs> ScaleCompleted;

        public float LocalDeltaScale { get; private set; }
    }
}
