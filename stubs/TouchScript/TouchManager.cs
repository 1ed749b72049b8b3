// Stands in for TouchScript's TouchManager: the host puts a finger on an object (press, release, tap) or drags one
// across it (pan, over a few frames) while touch is enabled.
using System.Collections.Generic;
using System.Linq;
using TouchScript.Gestures;
using UnityEngine;

namespace TouchScript
{
    /// <summary>
    /// This interface is empty in this stub, while TouchScript's ITouch carries a touch's data,
    /// such as its id and position.
    /// </summary>
    public interface ITouch
    {
    }

    public static class TouchManager
    {
        const int DRAG_FRAMES = 10;

        public static bool Enabled = true;

        public static IEnumerable<GameObject> Tappable
        {
            get { return Engine.Objects.Where(go => Reachable(go) && GesturesOf(go).Count > 0).ToList(); }
        }

        public static bool Tap(GameObject target)
        {
            if (!Enabled || !Reachable(target))
            {
                return false;
            }
            var gestures = GesturesOf(target);
            // Press, release and tap are all recognised at once, in this order, while TouchScript
            // recognises them from real touches over time.
            Recognize<PressGesture>(gestures);
            Recognize<ReleaseGesture>(gestures);
            Recognize<TapGesture>(gestures);
            return true;
        }

        public static bool Drag(GameObject target, Vector2 delta)
        {
            var pans = GesturesOf(target).OfType<PanGesture>().ToList();
            if (!Enabled || !Reachable(target) || pans.Count == 0)
            {
                return false;
            }
            var start = new Vector2(540, 960);
            pans.ForEach(p => p.Pan(0, start));
            for (int i = 1; i <= DRAG_FRAMES; i++)
            {
                Engine.Frame();
                pans.ForEach(p => p.Pan(1, start + delta * ((float)i / DRAG_FRAMES)));
            }
            pans.ForEach(p => p.Pan(2, start + delta));
            return true;
        }

        static bool Reachable(GameObject target)
        {
            return target != null && target.activeInHierarchy && target.GetComponents<Collider2D>().Any(c => c.enabled);
        }

        static List<Gesture> GesturesOf(GameObject target)
        {
            var gestures = new List<Gesture>();
            for (var t = target.transform; t != null; t = t.parent)
            {
                gestures.AddRange(t.GetComponents<Gesture>().Where(g => g.enabled));
            }
            return gestures;
        }

        static void Recognize<T>(List<Gesture> gestures) where T : Gesture
        {
            foreach (var gesture in gestures.OfType<T>())
            {
                if (gesture && gesture.enabled)
                {
                    gesture.Recognize();
                }
            }
        }
    }
}
