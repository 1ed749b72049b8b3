// Stands in for TouchScript's Gesture: the base of the gestures, with its state and the StateChanged event.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TouchScript.Gestures
{
    public class Gesture : MonoBehaviour
    {
        /// <summary>
        /// Only Possible and Ended exist in this stub; TouchScript's Gesture has further states,
        /// such as Began, Changed and Cancelled.
        /// </summary>
        public enum GestureState { Possible, Ended }

        readonly List<ITouch> _activeTouches = new List<ITouch>();

        public event EventHandler<GestureStateChangeEventArgs> StateChanged;

        public GestureState State { get; private set; }

        public IList<ITouch> ActiveTouches
        {
            get { return _activeTouches; }
        }

        public Vector2 ScreenPosition { get; internal set; }

        internal void Recognize()
        {
            State = GestureState.Ended;
            if (StateChanged != null)
            {
                StateChanged(this, new GestureStateChangeEventArgs(GestureState.Ended));
            }
            State = GestureState.Possible;
        }
    }

    public class GestureStateChangeEventArgs : EventArgs
    {
        public GestureStateChangeEventArgs(Gesture.GestureState state)
        {
            State = state;
        }

        public Gesture.GestureState State { get; private set; }
    }
}
