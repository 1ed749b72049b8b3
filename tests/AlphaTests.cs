/*
 * Tests the game's action system, dialog pool, back-button handling, scroll view and timer against
 * the stubbed engine, moving simulated time forward with Engine.Run and Engine.Frame. Each test
 * starts through NewTarget, which resets the engine and turns scene touch on; tests that only need
 * a scene ignore the target it returns. TestDialog records the answer it closed with and then
 * animates out, and each of its animations waits 0.3 s before the base one, so tests run at least
 * 1 s after showing or closing a dialog. ScreenBelow counts the back presses that reach it, and
 * BusyScreen offers no back handler at all.
 */
using System.Collections.Generic;
using Alpha;
using FenraNia;
using TouchScript;
using UnityEngine;
using Xunit;

public class AlphaTests
{
    // a dialog that takes 0.3 s to come in and 0.3 s to go out, and keeps the answer it closed with
    class TestDialog : Dialog
    {
        /// <summary>
        /// Stays null until the close handler runs.
        /// </summary>
        public DialogArgs Answer;

        public static TestDialog Create(string name)
        {
            var dialog = new GameObject(name).AddComponent<TestDialog>();
            // Every close, whether from InvokeClosing or the back key, passes through this
            // handler, so the answer is kept before the out-animation starts and can be read after
            // the object is destroyed.
            dialog.OnCloseHandler += e =>
            {
                dialog.Answer = e;
                dialog.AnimateOut();
            };
            return dialog;
        }

        public override void AnimateIn()
        {
            // The base animation starts only after the 0.3 s delay.
            new ActionTransformTarget(transform).RunAction(new ActionSequence(new ActionDelay(0.3f), new ActionCallFunc(t => base.AnimateIn())));
        }

        protected override void AnimateOut()
        {
            new ActionTransformTarget(transform).RunAction(new ActionSequence(new ActionDelay(0.3f), new ActionCallFunc(t => base.AnimateOut())));
        }
    }

    class ScreenBelow : IBackCatcher
    {
        public int BackPresses;

        public System.Action OnBackButtonPressed
        {
            // A new delegate is returned on each read, and all it does is count, so a test can
            // tell whether the back key reached this screen or was taken by something above it.
            get { return () => BackPresses++; }
        }
    }

    // a screen that takes no back press now, as a dialog that is closing
    class BusyScreen : MonoBehaviour, IBackCatcher
    {
        public System.Action OnBackButtonPressed
        {
            get { return null; }
        }
    }

    static ActionTransformTarget NewTarget(string name)
    {
        // Resets before making the object, so everything a test creates afterwards belongs to the
        // fresh engine.
        Engine.Reset();
        SceneController.Instance.TouchEnabled = true;
        return new ActionTransformTarget(new GameObject(name).transform);
    }

    [Fact]
    public void SequenceRunsItsPartsInOrderOverTimeAndCallsAtItsPlace()
    {
        var target = NewTarget("Box");
        var calls = new List<string>();
        target.RunAction(new ActionSequence(
            new ActionPositionTo(new Vector3(10, 0, 0), 1),
            new ActionCallFunc(t => calls.Add("moved x=" + t.Position.x + " scale=" + t.Scale.x)),
            new ActionScaleTo(2, 1),
            new ActionCallFunc(t => calls.Add("scaled " + t.Scale.x))));

        // At 0.5 s the 1 s move is halfway, 0 + (10 - 0) * 0.5 = 5, and neither call has run yet.
        Engine.Run(0.5f);
        Assert.Equal(5, target.Position.x, 3);
        Assert.Empty(calls);

        // At 1.5 s the move has ended and the first call ran before scaling began, so it saw scale
        // 1; the scale is then halfway from 1 to 2, which is 1.5.
        Engine.Run(1);
        Assert.Equal(new[] { "moved x=10 scale=1" }, calls);
        Assert.Equal(1.5f, target.Scale.x, 3);

        // At 2.5 s the scale has reached 2 and the second call has run.
        Engine.Run(1);
        Assert.Equal(new[] { "moved x=10 scale=1", "scaled 2" }, calls);
    }

    [Fact]
    public void EveryEaseEndsOnItsEndValue()
    {
        // Each ease wraps a 0.4 s move and 0.5 s is run, so whatever path it takes on the way,
        // overshoot included, the target must sit exactly on the end point.
        var eases = new System.Func<ActionInterval, ActionInterval>[]
        {
            a => new ActionEaseExponentialIn(a), a => new ActionEaseExponentialOut(a), a => new ActionEaseExponentialInOut(a),
            a => new ActionEaseSinIn(a), a => new ActionEaseSinOut(a), a => new ActionEaseSinInOut(a),
            a => new ActionEaseBackIn(a, 1.70158f), a => new ActionEaseBackOut(a, 1.70158f), a => new ActionEaseBounceOut(a),
            a => new ActionEaseElasticIn(a), a => new ActionEaseElasticOut(a, -0.7853982f)
        };
        var target = NewTarget("Box");
        foreach (var ease in eases)
        {
            // If the position were not reset, each ease after the first would start on its end
            // point and would pass even if it stopped short.
            target.Position = Vector3.zero;
            target.RunAction(ease(new ActionPositionTo(new Vector3(3, -7, 2), 0.4f)));
            Engine.Run(0.5f);
            // Float arrays are compared with no tolerance, so the end value must be hit exactly.
            Assert.Equal(new[] { 3f, -7f, 2f }, new[] { target.Position.x, target.Position.y, target.Position.z });
        }
    }

    [Fact]
    public void StoppingByTagOrByTargetStopsOnlyThose()
    {
        var a = NewTarget("A");
        // B and C are made directly because NewTarget would reset the engine again after A was set
        // up.
        var b = new ActionTransformTarget(new GameObject("B").transform);
        var c = new ActionTransformTarget(new GameObject("C").transform);
        a.RunAction(new ActionPositionBy(new Vector3(10, 0, 0), 1) { Tag = 7 });
        a.RunAction(new ActionScaleTo(2, 1));
        b.RunAction(new ActionPositionBy(new Vector3(10, 0, 0), 1) { Tag = 7 });
        c.RunAction(new ActionScaleTo(3, 1));

        Engine.Run(0.5f);
        a.StopAction(7);
        c.StopAllActions();
        Engine.Run(1);

        // A's move tagged 7 stopped halfway, 10 * 0.5 = 5, while its untagged scale went on to 2;
        // B's move with the same tag reached 10, so the tag stopped only A's action; C stopped
        // halfway from 1 to 3, which is 2.
        Assert.Equal(5, a.Position.x, 3);
        Assert.Equal(2, a.Scale.x, 3);
        Assert.Equal(10, b.Position.x, 3);
        Assert.Equal(2, c.Scale.x, 3);
    }

    [Fact]
    public void DialogShownWhileAnotherIsOpenWaitsItsTurn()
    {
        NewTarget("Scene");
        var first = TestDialog.Create("First");
        var second = TestDialog.Create("Second");
        SceneController.Instance.DialogsPool.ShowDialog(first);
        // The second dialog is shown while the first is still open.
        SceneController.Instance.DialogsPool.ShowDialog(second);

        Engine.Run(1);
        Assert.True(first.gameObject.activeSelf);
        Assert.False(second.gameObject.activeSelf);

        // true is expected to arrive as DialogArgs.Yes; after the 0.3 s out-animation the first
        // dialog is destroyed, the second comes up, and touch is on again.
        first.InvokeClosing(true);
        Engine.Run(1);
        Assert.Same(DialogArgs.Yes, first.Answer);
        Assert.True(first == null);
        Assert.True(second.gameObject.activeSelf);
        Assert.True(SceneController.Instance.TouchEnabled);
    }

    [Fact]
    public void BackClosesTheTopDialogWithItsDefaultAnswer()
    {
        NewTarget("Scene");
        var screen = new ScreenBelow();
        BackButtonHelper.Instance.Add(screen);
        var dialog = TestDialog.Create("Top");
        // With Yes as the default back answer, Escape must close this dialog with Yes, run its
        // CallBack, and not pass the press on to the screen below.
        dialog.DefaultBackAction = Dialog.BackAction.Yes;
        bool calledBack = false;
        dialog.CallBack = () => calledBack = true;
        SceneController.Instance.DialogsPool.ShowDialog(dialog);
        Engine.Run(1);

        Engine.PressKey(KeyCode.Escape);
        Engine.Run(1);

        Assert.Same(DialogArgs.Yes, dialog.Answer);
        Assert.True(calledBack);
        Assert.True(dialog == null);
        Assert.Equal(0, screen.BackPresses);
    }

    [Fact]
    public void BackPassesOverAScreenDestroyedWithoutFreeingItself()
    {
        NewTarget("Scene");
        var screen = new ScreenBelow();
        BackButtonHelper.Instance.Add(screen);
        // This screen is registered on top of ScreenBelow and then destroyed without being
        // removed, so the back key has to pass over it to reach ScreenBelow, which must count
        // exactly 1.
        var gone = new GameObject("Gone").AddComponent<BusyScreen>();
        BackButtonHelper.Instance.Add(gone);
        Object.Destroy(gone.gameObject);
        Engine.Run(1);

        Engine.PressKey(KeyCode.Escape);
        Engine.Run(1);

        Assert.Equal(1, screen.BackPresses);
    }

    [Fact]
    public void ScrollStopsAtASideEdgeComesBackFromAStillReleaseAndEndsOverAStillFrame()
    {
        NewTarget("Scene");
        var scroll = new GameObject("Scroll").AddComponent<UIScroll>();
        // A 100 by 100 view with 150 units of content on every side; the test expects a throw to
        // the right to stop at an offset of exactly 100.
        scroll.colliderSize = new Vector2(100, 100);
        scroll.contentSizeLeft = scroll.contentSizeRight = scroll.contentSizeTop = scroll.contentSizeBottom = 150;
        Engine.Frame();

        // no bounce at the sides: thrown past the right edge it stops there
        TouchManager.Drag(scroll.gameObject, new Vector2(400, 0));
        Engine.Run(2);
        Assert.Equal(100, scroll.contentOffset.x, 3);

        // pulled past the bottom edge, caught there and let go without a move, it comes back
        TouchManager.Drag(scroll.gameObject, new Vector2(0, 400));
        // A drag with zero movement is the catch and release with no move that must still bring
        // the content back inside its range.
        TouchManager.Drag(scroll.gameObject, Vector2.zero);
        Engine.Run(3);
        Assert.InRange(scroll.contentOffset.y, 0, 100);

        // a frame in which no time passes does not stop the throw from ending
        TouchManager.Drag(scroll.gameObject, new Vector2(0, -100));
        // A frame with zero elapsed time, which must not keep the deceleration running forever.
        Engine.Frame(0);
        Engine.Run(3);
        Assert.False(scroll.isDecelerating);
    }

    [Fact]
    public void TimerRunsOutWithNoOneListening()
    {
        NewTarget("Scene");
        var timer = new GameObject("Timer").AddComponent<GameTimer>();
        timer.TimerMax = 0.5f;
        timer.Run();
        var log = new List<string>();
        // Every message the engine logs while the timer runs out is collected; with no listener
        // the list must stay empty.
        Engine.Log = log.Add;
        Engine.Run(1);
        // Cleared again so the list stops collecting before the assertion.
        Engine.Log = null;
        Assert.Empty(log);
    }
}
