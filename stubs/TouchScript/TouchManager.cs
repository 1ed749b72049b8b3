// Stands in for TouchScript's TouchManager: the host puts a finger on an object (press, release, tap) while touch is enabled.
using System.Collections.Generic;
using System.Linq;
using TouchScript.Gestures;
using UnityEngine;

namespace TouchScript
{
    public interface ITouch
    {
    }

    public static class TouchManager
    {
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
            Recognize<PressGesture>(gestures);
            Recognize<ReleaseGesture>(gestures);
            Recognize<TapGesture>(gestures);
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
