/*
 * Composite actions. ActionSequence turns its overall t back into a time step and feeds it to its
 * current part, moving on to the next part with whatever time the finished part returns.
 * ActionDelay only lets time pass, and ActionCallFunc finishes on its first step and hands back
 * all the time it was given. ActionRepeatForever restarts its action each time it finishes and
 * never finishes itself, so only a stop call or its target going away takes it off the
 * ActionManager.
 */
using System.Linq;

namespace Alpha
{
    /// <summary>
    /// Runs its actions one after another; the time one leaves over goes to the next
    /// </summary>
    public class ActionSequence : ActionInterval
    {
        private readonly ActionFiniteTime[] _actions;
        private int _index;
        private bool _running;
        private float _time;

        public ActionSequence(params ActionFiniteTime[] actions)
            : base(actions.Sum(a => a.Duration))
        {
            _actions = actions;
        }

        public override void StartWithTarget(IActionTarget target)
        {
            base.StartWithTarget(target);
            // Reset so a restarted sequence, as under ActionRepeatForever, runs again from its
            // first part.
            _index = 0;
            _running = false;
            _time = 0;
        }

        public override void Update(float t)
        {
            // at the end every part runs to its end, whatever rounding left over
            float dt = t >= 1 ? float.PositiveInfinity : t * Duration - _time;
            _time = t * Duration;
            while (_index < _actions.Length)
            {
                ActionFiniteTime action = _actions[_index];
                if (!_running)
                {
                    // A part starts only when reached, so it reads its start values after the
                    // earlier parts have moved the target.
                    action.StartWithTarget(Target);
                    _running = true;
                }
                // An interval fed infinity ends at t = 1 and returns infinity, so every remaining
                // part runs to its end in this one call.
                dt = action.Step(dt);
                if (!action.IsDone)
                    return;
                _index++;
                _running = false;
            }
        }
    }

    /// <summary>
    /// Waits
    /// </summary>
    public class ActionDelay : ActionInterval
    {
        public ActionDelay(float duration)
            : base(duration)
        {
        }

        public override void Update(float t)
        {
        }
    }

    /// <summary>
    /// Calls a function once, taking no time
    /// </summary>
    public class ActionCallFunc : ActionFiniteTime
    {
        private readonly ActionCallbackDelegate _function;
        private bool _done;

        public ActionCallFunc(ActionCallbackDelegate function)
        {
            _function = function;
        }

        public override bool IsDone
        {
            get { return _done; }
        }

        public override void StartWithTarget(IActionTarget target)
        {
            base.StartWithTarget(target);
            _done = false;
        }

        public override float Step(float dt)
        {
            // Runs on its first step whatever dt is, even 0, and returns all of dt since it uses
            // none.
            _done = true;
            _function(Target);
            return dt;
        }
    }

    /// <summary>
    /// Runs an action again and again until it is stopped
    /// </summary>
    public class ActionRepeatForever : Action
    {
        private readonly ActionInterval _action;

        public ActionRepeatForever(ActionInterval action)
        {
            _action = action;
        }

        public override bool IsDone
        {
            get { return false; }
        }

        public override void StartWithTarget(IActionTarget target)
        {
            base.StartWithTarget(target);
            _action.StartWithTarget(target);
        }

        public override float Step(float dt)
        {
            dt = _action.Step(dt);
            // Handles a step that spans several rounds: a 0.5 s action stepped by 1.2 returns 0.7,
            // is restarted and takes 0.7, returns 0.2, is restarted and takes 0.2 and is left
            // unfinished.
            while (_action.IsDone)
            {
                _action.StartWithTarget(Target);
                // A zero-length action is done at once and returns all of dt unused, so without
                // this the loop would never end; with no time left, the restarted action waits for
                // the next frame.
                if (dt <= 0 || _action.Duration <= 0)
                    break;
                dt = _action.Step(dt);
            }
            return 0;
        }
    }
}
