/*
 * Runs an ActionInterval along an eased time instead of a linear one. The wrapper's own
 * ActionInterval base counts the elapsed time and hands t from 0 to 1 to Update, which passes
 * Ease(t) to the inner action's Update; each subclass supplies only the curve. The inner action is
 * only started and updated, never stepped, so its own elapsed time plays no part. Back and elastic
 * curves leave the range 0 to 1 along the way, so the inner action is then driven past its start
 * or end values.
 */
using System;

namespace Alpha
{
    /// <summary>
    /// Runs an action along an eased time; every ease maps 0 to 0 and 1 to 1
    /// </summary>
    public abstract class ActionEase : ActionInterval
    {
        private readonly ActionInterval _action;

        /// <summary>
        /// The wrapper takes the inner action's Duration, so the eased t runs from 0 to 1 over the
        /// same time the inner action would take.
        /// </summary>
        protected ActionEase(ActionInterval action)
            : base(action.Duration)
        {
            _action = action;
        }

        public override void StartWithTarget(IActionTarget target)
        {
            base.StartWithTarget(target);
            // The inner action reads its start values (a position, a colour) in its own
            // StartWithTarget, and its Update interpolates from those, so it must be started on
            // the same target.
            _action.StartWithTarget(target);
        }

        public override void Update(float t)
        {
            // The ends are forced exactly, even for a curve that misses them: ExponentialIn gives
            // 2^-10, about 0.001, at t = 0, yet the inner action sees 0.
            _action.Update(t <= 0 ? 0 : t >= 1 ? 1 : (float)Ease(t));
        }

        protected abstract double Ease(double t);
    }

    public class ActionEaseExponentialIn : ActionEase
    {
        public ActionEaseExponentialIn(ActionInterval action)
            : base(action)
        {
        }

        protected override double Ease(double t)
        {
            // Slow start: at t = 0.5 this gives 2^-5 = 0.03125.
            return Math.Pow(2, 10 * (t - 1));
        }
    }

    public class ActionEaseExponentialOut : ActionEase
    {
        public ActionEaseExponentialOut(ActionInterval action)
            : base(action)
        {
        }

        protected override double Ease(double t)
        {
            // Fast start: at t = 0.5 this gives 1 - 2^-5 = 0.96875.
            return 1 - Math.Pow(2, -10 * t);
        }
    }

    public class ActionEaseExponentialInOut : ActionEase
    {
        public ActionEaseExponentialInOut(ActionInterval action)
            : base(action)
        {
        }

        protected override double Ease(double t)
        {
            // The first half is the In curve squeezed into 0 to 0.5, the second the Out curve
            // moved into 0.5 to 1; at t = 0.5 the doubled t is 1 and the second branch gives 0.5 *
            // (2 - 1) = 0.5.
            t *= 2;
            if (t < 1)
                return 0.5 * Math.Pow(2, 10 * (t - 1));
            return 0.5 * (2 - Math.Pow(2, -10 * (t - 1)));
        }
    }

    public class ActionEaseSinIn : ActionEase
    {
        public ActionEaseSinIn(ActionInterval action)
            : base(action)
        {
        }

        protected override double Ease(double t)
        {
            // At t = 0.5 this gives 1 - cos(π/4), about 0.293.
            return 1 - Math.Cos(t * Math.PI / 2);
        }
    }

    public class ActionEaseSinOut : ActionEase
    {
        public ActionEaseSinOut(ActionInterval action)
            : base(action)
        {
        }

        protected override double Ease(double t)
        {
            return Math.Sin(t * Math.PI / 2);
        }
    }

    public class ActionEaseSinInOut : ActionEase
    {
        public ActionEaseSinInOut(ActionInterval action)
            : base(action)
        {
        }

        protected override double Ease(double t)
        {
            // At t = 0.5 this gives -0.5 * (0 - 1) = 0.5, the midpoint.
            return -0.5 * (Math.Cos(Math.PI * t) - 1);
        }
    }

    /// <summary>
    /// Pulls back before it goes (overshoot 1.70158 is the usual amount)
    /// </summary>
    public class ActionEaseBackIn : ActionEase
    {
        private readonly double _overshoot;

        public ActionEaseBackIn(ActionInterval action, float overshoot)
            : base(action)
        {
            _overshoot = overshoot;
        }

        protected override double Ease(double t)
        {
            // With overshoot 1.70158, t = 0.5 gives 0.25 * (1.35079 - 1.70158), about -0.088,
            // below the start; t = 1 gives exactly 1.
            return t * t * ((_overshoot + 1) * t - _overshoot);
        }
    }

    /// <summary>
    /// Goes past the end and comes back to it
    /// </summary>
    public class ActionEaseBackOut : ActionEase
    {
        private readonly double _overshoot;

        public ActionEaseBackOut(ActionInterval action, float overshoot)
            : base(action)
        {
            _overshoot = overshoot;
        }

        protected override double Ease(double t)
        {
            t -= 1;
            // After the shift, t = 0.5 becomes -0.5 and gives 0.25 * (-1.35079 + 1.70158) + 1,
            // about 1.088, beyond the end.
            return t * t * ((_overshoot + 1) * t + _overshoot) + 1;
        }
    }

    public class ActionEaseBounceOut : ActionEase
    {
        public ActionEaseBounceOut(ActionInterval action)
            : base(action)
        {
        }

        protected override double Ease(double t)
        {
            // Four parabolas of the same width; the first reaches 1 at t = 1/2.75 and each later
            // one dips less, to 0.75, 0.9375 and 0.984375, giving ever smaller bounces.
            if (t < 1 / 2.75)
                return 7.5625 * t * t;
            if (t < 2 / 2.75)
            {
                t -= 1.5 / 2.75;
                return 7.5625 * t * t + 0.75;
            }
            if (t < 2.5 / 2.75)
            {
                t -= 2.25 / 2.75;
                return 7.5625 * t * t + 0.9375;
            }
            // At t = 1 the shifted t is 0.125/2.75, and 7.5625 * (0.125/2.75)^2 = 0.015625, which
            // with 0.984375 lands exactly on 1.
            t -= 2.625 / 2.75;
            return 7.5625 * t * t + 0.984375;
        }
    }

    /// <summary>
    /// Swings around the start before it goes; period is the swing's length in t
    /// </summary>
    public class ActionEaseElasticIn : ActionEase
    {
        private readonly double _period;

        public ActionEaseElasticIn(ActionInterval action, float period = 0.3f)
            : base(action)
        {
            _period = period;
        }

        protected override double Ease(double t)
        {
            // The quarter-period shift puts the sine at -1 at the end: with period 0.3, t = 1
            // gives sin(-π/2) = -1, so the result is 1; the swing's size grows as 2^(10(t-1)).
            double s = _period / 4;
            t -= 1;
            return -Math.Pow(2, 10 * t) * Math.Sin((t - s) * Math.PI * 2 / _period);
        }
    }

    /// <summary>
    /// Swings around the end before it settles; period is the swing's length in t
    /// </summary>
    public class ActionEaseElasticOut : ActionEase
    {
        private readonly double _period;

        public ActionEaseElasticOut(ActionInterval action, float period = 0.3f)
            : base(action)
        {
            _period = period;
        }

        protected override double Ease(double t)
        {
            double s = _period / 4;
            // At t = 0 the sine is sin(-π/2) = -1 and the result 0; the swing around 1 shrinks as
            // 2^(-10t).
            return Math.Pow(2, -10 * t) * Math.Sin((t - s) * Math.PI * 2 / _period) + 1;
        }
    }
}
