namespace Alpha
{
    /// <summary>
    /// An action run over time on an IActionTarget by the ActionManager
    /// </summary>
    public abstract class Action
    {
        public int Tag { get; set; }

        protected IActionTarget Target { get; private set; }

        public abstract bool IsDone { get; }

        public virtual void StartWithTarget(IActionTarget target)
        {
            Target = target;
        }

        /// <summary>
        /// Advances the action by dt seconds; returns the part of dt it did not use
        /// </summary>
        public abstract float Step(float dt);
    }

    /// <summary>
    /// An action that ends after its Duration
    /// </summary>
    public abstract class ActionFiniteTime : Action
    {
        public float Duration { get; protected set; }
    }

    /// <summary>
    /// An action that changes its target along the time t from 0 to 1 over its Duration
    /// </summary>
    public abstract class ActionInterval : ActionFiniteTime
    {
        private float _elapsed;

        protected ActionInterval(float duration)
        {
            Duration = duration;
        }

        public override bool IsDone
        {
            get { return _elapsed >= Duration; }
        }

        public override void StartWithTarget(IActionTarget target)
        {
            base.StartWithTarget(target);
            _elapsed = 0;
        }

        public override float Step(float dt)
        {
            _elapsed += dt;
            float rest = 0;
            if (_elapsed >= Duration)
            {
                rest = _elapsed - Duration;
                _elapsed = Duration;
            }
            Update(Duration > 0 ? _elapsed / Duration : 1);
            return rest;
        }

        public abstract void Update(float t);
    }
}
