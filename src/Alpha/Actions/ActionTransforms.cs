/*
 * Interval actions that move, turn, scale or recolour a target. Each reads its start value from
 * the target in StartWithTarget and writes a value computed from that start in Update, so the
 * start is whatever the target holds when the action begins, in a sequence after the parts before
 * it. The "To" kinds blend start and end by (1 - t) and t, while the "By" kinds add t times a
 * change to the start. Each writes a whole value every step, so two actions on the same property
 * of one target overwrite each other, and the one stepped later in the frame wins.
 */
using UnityEngine;

namespace Alpha
{
    /// <summary>
    /// Changes the target's colour to a colour
    /// </summary>
    public class ActionColorTo : ActionInterval
    {
        private readonly Color _end;
        private Color _start;

        public ActionColorTo(Color color, float duration)
            : base(duration)
        {
            _end = color;
        }

        public override void StartWithTarget(IActionTarget target)
        {
            base.StartWithTarget(target);
            _start = target.Color;
        }

        public override void Update(float t)
        {
            // All four channels blend, alpha too: white fading to clear white at t = 0.25 has
            // alpha 0.75.
            Target.Color = _start * (1 - t) + _end * t;
        }
    }

    /// <summary>
    /// Scales the target to a scale
    /// </summary>
    public class ActionScaleTo : ActionInterval
    {
        private readonly Vector3 _end;
        private Vector3 _start;

        public ActionScaleTo(Vector3 scale, float duration)
            : base(duration)
        {
            _end = scale;
        }

        public ActionScaleTo(float scale, float duration)
            : this(new Vector3(scale, scale, scale), duration)
        {
        }

        public override void StartWithTarget(IActionTarget target)
        {
            base.StartWithTarget(target);
            _start = target.Scale;
        }

        public override void Update(float t)
        {
            Target.Scale = _start * (1 - t) + _end * t;
        }
    }

    /// <summary>
    /// Adds an amount to the target's scale
    /// </summary>
    public class ActionScaleBy : ActionInterval
    {
        private readonly Vector3 _delta;
        private Vector3 _start;

        public ActionScaleBy(float delta, float duration)
            : base(duration)
        {
            // The same amount on every axis: 0.5 from a scale of 1 ends at 1.5.
            _delta = new Vector3(delta, delta, delta);
        }

        public override void StartWithTarget(IActionTarget target)
        {
            base.StartWithTarget(target);
            _start = target.Scale;
        }

        public override void Update(float t)
        {
            Target.Scale = _start + _delta * t;
        }
    }

    /// <summary>
    /// Turns the target to Euler angles, each the shorter way round
    /// </summary>
    public class ActionRotateTo : ActionInterval
    {
        private readonly Vector3 _end;
        private Vector3 _start;
        private Vector3 _delta;

        public ActionRotateTo(Vector3 angles, float duration)
            : base(duration)
        {
            _end = angles;
        }

        public override void StartWithTarget(IActionTarget target)
        {
            base.StartWithTarget(target);
            _start = target.Rotation;
            // The turn for each axis is worked out once, from the angles the target reports at
            // start.
            _delta = new Vector3(ShortestTurn(_start.x, _end.x), ShortestTurn(_start.y, _end.y), ShortestTurn(_start.z, _end.z));
        }

        public override void Update(float t)
        {
            // The angle written can pass 360 (350 + 20 = 370); Quaternion.Euler takes any angle.
            Target.Rotation = _start + _delta * t;
        }

        private static float ShortestTurn(float from, float to)
        {
            // C# % keeps the sign of (to - from), so the turn lies strictly between -360 and 360
            // before being folded: from 350 to 10 gives -340 % 360 = -340, which becomes 20, a
            // short turn forward.
            float turn = (to - from) % 360;
            if (turn > 180)
                turn -= 360;
            else if (turn < -180)
                turn += 360;
            return turn;
        }
    }

    /// <summary>
    /// Turns the target by Euler angles
    /// </summary>
    public class ActionRotateBy : ActionInterval
    {
        private readonly Vector3 _delta;
        private Vector3 _start;

        public ActionRotateBy(Vector3 angles, float duration)
            : base(duration)
        {
            _delta = angles;
        }

        public override void StartWithTarget(IActionTarget target)
        {
            base.StartWithTarget(target);
            _start = target.Rotation;
        }

        public override void Update(float t)
        {
            // Angles are not folded here, so a delta of 360 is one whole turn.
            Target.Rotation = _start + _delta * t;
        }
    }

    /// <summary>
    /// Moves the target to a position
    /// </summary>
    public class ActionPositionTo : ActionInterval
    {
        /// <summary>
        /// Protected so the subclasses below can replace the end point or apply their own curve to
        /// start and end.
        /// </summary>
        protected Vector3 _end;
        protected Vector3 _start;

        public ActionPositionTo(Vector3 position, float duration)
            : base(duration)
        {
            _end = position;
        }

        public ActionPositionTo(float x, float y, float z, float duration)
            : this(new Vector3(x, y, z), duration)
        {
        }

        public override void StartWithTarget(IActionTarget target)
        {
            base.StartWithTarget(target);
            _start = target.Position;
        }

        public override void Update(float t)
        {
            Target.Position = _start * (1 - t) + _end * t;
        }
    }

    /// <summary>
    /// Moves the target by an offset
    /// </summary>
    public class ActionPositionBy : ActionInterval
    {
        private readonly Vector3 _delta;
        private Vector3 _start;

        public ActionPositionBy(Vector3 delta, float duration)
            : base(duration)
        {
            _delta = delta;
        }

        public ActionPositionBy(float x, float y, float z, float duration)
            : this(new Vector3(x, y, z), duration)
        {
        }

        public override void StartWithTarget(IActionTarget target)
        {
            base.StartWithTarget(target);
            _start = target.Position;
        }

        public override void Update(float t)
        {
            Target.Position = _start + _delta * t;
        }
    }

    /// <summary>
    /// Moves the target to a random point at most rangeX, rangeY away from a centre, over whole seconds
    /// </summary>
    public class ActionPositionRandom : ActionPositionTo
    {
        private readonly Vector3 _center;
        private readonly int _rangeX;
        private readonly int _rangeY;

        public ActionPositionRandom(Vector3 center, int rangeX, int rangeY, int duration)
            : base(center, duration)
        {
            _center = center;
            _rangeX = rangeX;
            _rangeY = rangeY;
        }

        public override void StartWithTarget(IActionTarget target)
        {
            base.StartWithTarget(target);
            // Unity's integer Random.Range leaves out its upper bound, so a range of 5 gives
            // offsets from -5 to 4. Each start picks a fresh point around the fixed centre, not
            // around where the target is.
            _end = _center + new Vector3(Random.Range(-_rangeX, _rangeX), Random.Range(-_rangeY, _rangeY), 0);
        }
    }

    /// <summary>
    /// Drops the target to a position: across at an even pace, down faster and faster (y goes with t to the power)
    /// </summary>
    public class ActionPositionDropTo : ActionPositionTo
    {
        private readonly int _power;

        public ActionPositionDropTo(Vector3 position, float duration, int power)
            : base(position, duration)
        {
            _power = power;
        }

        public override void Update(float t)
        {
            // With power 2 at t = 0.5, fall is 0.25: y has covered a quarter of its way while x
            // and z are halfway; power 1 gives a straight move.
            float fall = Mathf.Pow(t, _power);
            Target.Position = new Vector3(_start.x * (1 - t) + _end.x * t, _start.y * (1 - fall) + _end.y * fall, _start.z * (1 - t) + _end.z * t);
        }
    }
}
