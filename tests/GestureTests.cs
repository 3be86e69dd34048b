/*
 * J7 gestures: in the gesture test scene the input manager turns the mouse (desktop) or the touches
 * (Android, iPhone) into swipes with their direction, single and double taps, long touches, pinches
 * and two-hands swipes; clicks just after a double click are ignored; two-finger gestures end when
 * cancelled, when the fingers lift in turn, or when they lift with a third; a finger that stops
 * mid-swipe fails it, a slow click is no tap, and a locked manager raises nothing.
 */
using UnityEngine;
using UnityStandIn;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// Each test drives the gesture test scene and checks the lines it writes to the host log.
    /// </summary>
    public class GestureTests : TestHost
    {
        /// <summary>
        /// Moves the pointer, then presses when press is true, releases when it is false, or only
        /// moves when it is null. Finally it runs the given number of frames.
        /// </summary>
        static void Mouse(float x, float y, bool? press, int frames = 1)
        {
            HostInput.SetMousePosition(new Vector2(x, y));
            if (press == true)
            {
                HostInput.PressMouseButton(0);
            }
            else if (press == false)
            {
                HostInput.ReleaseMouseButton(0);
            }
            Host.Frames(frames);
        }

        /// <summary>
        /// Only sets the finger's state and does not advance frames. Fingers set before one
        /// Host.Frames call are therefore seen in the same frame.
        /// </summary>
        static void Touch(int finger, float x, float y, TouchPhase phase, int taps = 1)
        {
            HostInput.SetTouch(finger, new Vector2(x, y), phase, taps);
        }

        // Runs the gesture scene on a touch device.
        static void PlayOnDevice(System.Action steps)
        {
            // Touches are used only on a touch platform. The finally block restores the desktop
            // platform even when an assertion inside steps throws.
            Settings.Platform = RuntimePlatform.Android;
            try
            {
                Host.Play(ExampleHost.Scenes.GestureTest.Name);
                Host.Frames(1);
                steps();
            }
            finally
            {
                Settings.Platform = RuntimePlatform.LinuxPlayer;
            }
        }

        [Fact]
        public void TheMouseGivesASwipeWithItsDirectionTapsAndALongTouch()
        {
            Host.Play(ExampleHost.Scenes.GestureTest.Name);
            Host.Frames(2);
            Mouse(100, 500, true);
            Mouse(300, 400, null);
            Mouse(500, 300, false);
            // From (100,500) to (500,300) the change is (400,-200), about 27 degrees below the
            // horizontal. That is past halfway to the diagonal, so the swipe is DownRight.
            Assert.True(Logged("successful swipe [SwipeAction: DownRight, From (100.00, 500.00), To (500.00, 300.00)"));

            // Thirty idle frames keep the swipe apart from the clicks. The count of single taps is
            // taken over the whole log.
            Host.Frames(30);
            Mouse(800, 300, true, 2);
            Mouse(800, 300, false, 2);
            Mouse(800, 300, true, 2);
            Mouse(800, 300, false, 2);
            Assert.Equal(3, Host.Log.FindAll(l => l.StartsWith("single tap")).Count);
            Assert.Single(Host.Log.FindAll(l => l.StartsWith("double tap (800.00, 300.00")));
            // A click right after the double click is ignored, so the count of single taps stays
            // at 3.
            Mouse(800, 300, true, 2);
            Mouse(800, 300, false, 2);
            Assert.Equal(3, Host.Log.FindAll(l => l.StartsWith("single tap")).Count);

            Host.Frames(30);
            Mouse(600, 600, true);
            Host.Seconds(1.5f);
            Mouse(600, 600, false);
            Assert.True(Logged("long touch end (600.00, 600.00, 0.00) after 1.53s"));
            // The long press adds no single tap.
            Assert.Equal(3, Host.Log.FindAll(l => l.StartsWith("single tap")).Count);
        }

        [Fact]
        public void TouchesGiveASwipeTapsALongTouchAPinchAndATwoHandsSwipe()
        {
            PlayOnDevice(() =>
            {
                Touch(0, 900, 800, TouchPhase.Began);
                Host.Frames(1);
                Touch(0, 800, 800, TouchPhase.Moved);
                Host.Frames(1);
                Touch(0, 600, 800, TouchPhase.Ended);
                Host.Frames(2);
                // The swipe's start is the first Moved position at x 800, not the Began position
                // at x 900.
                Assert.True(Logged("successful swipe [SwipeAction: Left, From (800.00, 800.00), To (600.00, 800.00)"));

                Touch(0, 400, 400, TouchPhase.Began);
                Host.Frames(1);
                Touch(0, 400, 400, TouchPhase.Ended);
                Host.Frames(2);
                // The second touch reports two taps, so it is logged as a double tap. Each kind of
                // tap appears once.
                Touch(0, 400, 400, TouchPhase.Began, 2);
                Host.Frames(1);
                Touch(0, 400, 400, TouchPhase.Ended, 2);
                Host.Frames(2);
                Assert.Single(Host.Log.FindAll(l => l.StartsWith("single tap")));
                Assert.Single(Host.Log.FindAll(l => l.StartsWith("double tap")));

                Touch(0, 500, 500, TouchPhase.Began);
                Host.Seconds(1f);
                Touch(0, 500, 500, TouchPhase.Ended);
                Host.Frames(2);
                Assert.True(Logged("long touch end (500.00, 500.00, 0.00) after 1.00s"));

                Spread();
                Touch(0, 800, 500, TouchPhase.Ended);
                Touch(1, 1100, 500, TouchPhase.Ended);
                Host.Frames(2);
                // The pinch start is taken after the first move (850 and 1050). The gap logged at
                // the end is 1100 - 800 = 300. The fingers moving apart give opposite swipe
                // directions.
                Assert.True(Logged("pinch start (850.00, 500.00) (1050.00, 500.00)"));
                Assert.True(Logged("gap 300"));
                Assert.True(Logged("pinch end (800.00, 500.00) (1100.00, 500.00)"));
                Assert.True(Logged("two-hands swipe, finger one [SwipeAction: Left"));
                Assert.True(Logged("two-hands swipe, finger two [SwipeAction: Right"));
            });
        }

        // Two fingers down, then moved apart twice (a pinch and a two-hands swipe in progress).
        static void Spread()
        {
            // Each frame moves each finger 50 further out, so the gap grows from 100 to 200 to
            // 300.
            Touch(0, 900, 500, TouchPhase.Began);
            Touch(1, 1000, 500, TouchPhase.Began);
            Host.Frames(1);
            Touch(0, 850, 500, TouchPhase.Moved);
            Touch(1, 1050, 500, TouchPhase.Moved);
            Host.Frames(1);
            Touch(0, 800, 500, TouchPhase.Moved);
            Touch(1, 1100, 500, TouchPhase.Moved);
            Host.Frames(1);
        }

        [Fact]
        public void TwoFingerGesturesEndWhenCancelledLiftedInTurnOrLiftedWithAThird()
        {
            PlayOnDevice(() =>
            {
                Spread();
                // Cancelling both fingers ends the pinch at their last positions.
                Touch(0, 800, 500, TouchPhase.Canceled);
                Touch(1, 1100, 500, TouchPhase.Canceled);
                Host.Frames(2);
                Assert.True(Logged("pinch end (800.00, 500.00) (1100.00, 500.00)"));

                Spread();
                // When the fingers lift one frame apart, each two-hands swipe runs from its first
                // move to its end point.
                Touch(0, 800, 500, TouchPhase.Ended);
                Host.Frames(1);
                Touch(1, 1100, 500, TouchPhase.Ended);
                Host.Frames(2);
                Assert.True(Logged("two-hands swipe, finger one [SwipeAction: Left, From (850.00, 500.00), To (800.00, 500.00)"));
                Assert.True(Logged("two-hands swipe, finger two [SwipeAction: Right, From (1050.00, 500.00), To (1100.00, 500.00)"));

                Spread();
                // A third finger touching down during the spread ends the pinch with zero
                // positions. The failed two-hands swipes and the three pinch starts, one for each
                // Spread, are counted over the whole log.
                Touch(2, 500, 500, TouchPhase.Began);
                Host.Frames(1);
                Touch(0, 800, 500, TouchPhase.Ended);
                Touch(1, 1100, 500, TouchPhase.Ended);
                Touch(2, 500, 500, TouchPhase.Ended);
                Host.Frames(2);
                Assert.True(Logged("pinch end (0.00, 0.00) (0.00, 0.00)"));
                Assert.Equal(2, Host.Log.FindAll(l => l == "two-hands swipe failed").Count);
                Assert.Equal(3, Host.Log.FindAll(l => l.StartsWith("pinch start")).Count);
            });
        }

        [Fact]
        public void AFingerThatStopsMidSwipeFailsItAndTheNextWaitsForEveryFingerToLift()
        {
            PlayOnDevice(() =>
            {
                Touch(0, 100, 100, TouchPhase.Began);
                Host.Frames(1);
                // The finger moves 200 up, and the second frame sees no further movement, so the
                // swipe fails.
                Touch(0, 100, 300, TouchPhase.Moved);
                Host.Frames(2);
                Assert.True(Logged("swipe failed"));

                // The same finger keeps moving, but no successful swipe comes until it lifts.
                Touch(0, 100, 500, TouchPhase.Moved);
                Host.Frames(1);
                Touch(0, 100, 700, TouchPhase.Ended);
                Host.Frames(2);
                Assert.False(Logged("successful swipe"));

                // A fresh touch can swipe again and is recognised as Up.
                Touch(0, 100, 100, TouchPhase.Began);
                Host.Frames(1);
                Touch(0, 100, 300, TouchPhase.Moved);
                Host.Frames(1);
                Touch(0, 100, 500, TouchPhase.Ended);
                Host.Frames(1);
                Assert.True(Logged("successful swipe [SwipeAction: Up"));
            });
        }

        [Fact]
        public void ALockedManagerRaisesNothing()
        {
            Host.Play(ExampleHost.Scenes.GestureTest.Name);
            Host.Frames(1);
            CalletorSingleton<CalletorInputManager>.Get.SetInputLock(true);
            // The log is cleared after the lock is set, so only what follows is checked. A full
            // press and release then writes nothing.
            Host.Log.Clear();
            Mouse(400, 400, true);
            Mouse(600, 400, false);
            Assert.Empty(Host.Log);
        }

        [Theory]
        [InlineData(0, 1, SwipeParameters.SwipeDirection.Up)]
        [InlineData(1, 1, SwipeParameters.SwipeDirection.UpRight)]
        [InlineData(1, 0, SwipeParameters.SwipeDirection.Right)]
        [InlineData(1, -1, SwipeParameters.SwipeDirection.DownRight)]
        [InlineData(0, -1, SwipeParameters.SwipeDirection.Down)]
        [InlineData(-1, -1, SwipeParameters.SwipeDirection.DownLeft)]
        [InlineData(-1, 0, SwipeParameters.SwipeDirection.Left)]
        [InlineData(-1, 1, SwipeParameters.SwipeDirection.UpLeft)]
        public void ASwipeTakesTheNearestOfEightDirections(float x, float y, SwipeParameters.SwipeDirection expected)
        {
            // Each unit step along an axis or diagonal maps to one of the eight directions, with
            // positive y meaning Up.
            Assert.Equal(expected, SwipeParameters.GetSwipeDirection(new Vector2(x, y)));
        }
    }
}
