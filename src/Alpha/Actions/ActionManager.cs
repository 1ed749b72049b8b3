/*
 * Keeps one flat list of target and action pairs. AddAction starts the action at once and appends
 * it; Update steps every pair and drops it when its action is done or its target's object has been
 * destroyed. A step can run a callback that adds or stops actions, so Update walks a copy of the
 * list, and removal both flags an entry and takes it out of the list so that copy can skip it.
 */
using System.Collections.Generic;

namespace Alpha
{
    /// <summary>
    /// Keeps the running actions of every target and steps them each frame (SceneController.Update)
    /// </summary>
    public class ActionManager
    {
        private class Entry
        {
            public IActionTarget Target;
            public Action Action;
            /// <summary>
            /// Set by Remove so an Update pass over its copy skips an entry that an earlier step in
            /// the same pass removed.
            /// </summary>
            public bool Removed;
        }

        private readonly List<Entry> _entries = new List<Entry>();

        public void AddAction(IActionTarget target, Action action)
        {
            // Started before it is listed, so start values are read when the action is added, not
            // on its first step.
            action.StartWithTarget(target);
            _entries.Add(new Entry { Target = target, Action = action });
        }

        public void RemoveAction(IActionTarget target, Action action)
        {
            Remove(e => e.Target == target && e.Action == action);
        }

        public void RemoveAction(IActionTarget target, int tag)
        {
            Remove(e => e.Target == target && e.Action.Tag == tag);
        }

        public void RemoveTarget(IActionTarget target)
        {
            Remove(e => e.Target == target);
        }

        /// <summary>
        /// Steps every action by dt; actions added meanwhile start with the next frame
        /// </summary>
        public void Update(float dt)
        {
            // Iterating the list itself would throw once a callback changed it.
            foreach (Entry entry in _entries.ToArray())
            {
                if (entry.Removed)
                    continue;
                if (IsGone(entry.Target))
                {
                    Remove(e => e == entry);
                    continue;
                }
                // The time left over returned by Step is not used here.
                entry.Action.Step(dt);
                if (entry.Action.IsDone)
                    Remove(e => e == entry);
            }
        }

        private void Remove(System.Predicate<Entry> match)
        {
            foreach (Entry entry in _entries)
            {
                if (match(entry))
                    entry.Removed = true;
            }
            // Every matching entry goes, so the same action added twice to one target is removed
            // in one call.
            _entries.RemoveAll(match);
        }

        // a target whose object was destroyed has no one left to move
        private static bool IsGone(IActionTarget target)
        {
            // Unity's == reports a destroyed object as null while the reference itself is not;
            // ReferenceEquals first rules out a target that is simply not a Unity object.
            var unityObject = target as UnityEngine.Object;
            if (!ReferenceEquals(unityObject, null))
                return unityObject == null;
            var componentTarget = target as ActionComponentTarget;
            // Component is typed as a Unity Component, so this == is Unity's and is true once the
            // component is destroyed; any other kind of target never counts as gone.
            return componentTarget != null && componentTarget.Component == null;
        }
    }
}
