/*
 * Turns pan events into scrolling: BeginPan, UpdatePan and EndPan scroll the sink by vertical
 * deltas and add every delta into the velocity fields. A quick release lets a Windows Forms timer
 * scroll by the vertical velocity and decay it until it sends FlickFinished, and other releases
 * send FingerLift. StartFlick instead steps both axes on a background thread. The pan handlers,
 * the timer and that thread all share the velocity fields.
 */
using System;
using System.Drawing;
using System.Threading;

/// <summary>
/// Turns finger movements into scrolling and flick momentum.
/// </summary>
internal sealed class GestureScroller
{
	private Thread flickThread;

	private System.Windows.Forms.Timer flickTimer;

	private IGestureSink target;

	private Point lastPoint;

	private int threshold;

	private int thresholdX;

	private int thresholdY;

	private int panStartTick;

	private int lastMoveTick;

	private bool isMoving;

	private int velocityX;

	private int velocityY;

	private bool decelerationFinished;

	private bool isFlickRunning;

	private int shortFlickWindow = 330;

	private int longFlickWindow = 280;

	private bool enabled = true;

	private bool awaitingFirstMove = true;

	public static int FlickStepScale = 2;

	public GestureScroller(IGestureSink sink)
	{
		isFlickRunning = false;
		target = sink;
		lastPoint = new Point(0, 0);
		enabled = true;
		// The sink is used here without a null check, so it must exist at construction; a width
		// scale of 1.5 gives (int)3.0 = 3.
		thresholdX = (int) (2f * target.GetScaleFactor().Width);
		thresholdY = (int) (2f * target.GetScaleFactor().Height);
		threshold = 2;
		isMoving = false;
		panStartTick = 0;
		lastMoveTick = 0;
		velocityY = 0;
		velocityX = 0;
		flickTimer = new System.Windows.Forms.Timer();
		flickTimer.Enabled = false;
		flickTimer.Interval = 1;
		flickTimer.Tick += new EventHandler(OnFlickTimerTick);
	}

	public int GetShortFlickWindow()
	{
		return shortFlickWindow;
	}

	public void SetShortFlickWindow(int value)
	{
		shortFlickWindow = value;
	}

	public int GetLongFlickWindow()
	{
		return longFlickWindow;
	}

	public void SetLongFlickWindow(int value)
	{
		longFlickWindow = value;
	}

	public IGestureSink GetTarget()
	{
		return target;
	}

	public void SetTarget(IGestureSink value)
	{
		target = value;
	}

	public bool IsEnabled()
	{
		return enabled;
	}

	public void SetEnabled(bool value)
	{
		enabled = value;
	}

	public int GetThreshold()
	{
		return threshold;
	}

	public void SetThreshold(int value)
	{
		threshold = value;
		// Unlike the constructor, both axes take the value unscaled.
		thresholdX = threshold;
		thresholdY = threshold;
	}

	public void ResetTracking()
	{
		if (enabled)
		{
			StopFlickTimer();
			velocityY = 0;
			velocityX = 0;
			lastMoveTick = Environment.TickCount;
			isMoving = false;
		}
	}

	public void BeginPan(int x, int y)
	{
		if (target == null)
		{
			return;
		}
		lastPoint.X = x;
		lastPoint.Y = y;
		ResetTracking();
		panStartTick = Environment.TickCount;
		awaitingFirstMove = false;
	}

	public void UpdatePan(int x, int y)
	{
		if (target == null)
		{
			return;
		}
		if (enabled)
		{
			// After EndPan, a move without a new BeginPan only reseeds the point.
			if (awaitingFirstMove)
			{
				lastPoint.X = x;
				lastPoint.Y = y;
				awaitingFirstMove = false;
				return;
			}
			int deltaY = y - lastPoint.Y;
			int deltaX = x - lastPoint.X;
			// Moves below both thresholds return before lastPoint changes, so they add up: with
			// thresholds of 2, y going 100, 101, 103 yields one delta of 3.
			if (Math.Abs(deltaY) < thresholdY && Math.Abs(deltaX) < thresholdX)
			{
				return;
			}
			velocityY += deltaY;
			velocityX += deltaX;
			// deltaY is compared signed, so any upward move passes the first test; if the pause is
			// also longer than the flick window, the velocity restarts at zero and isMoving is
			// cleared.
			if (deltaY < 10 && Environment.TickCount - lastMoveTick > GetFlickWindow())
			{
				velocityY = 0;
				velocityX = 0;
				lastMoveTick = Environment.TickCount;
				isMoving = false;
			}
			else
			{
				lastMoveTick = Environment.TickCount;
				isMoving = true;
			}
			lastPoint.X = x;
			lastPoint.Y = y;
			if (deltaY != 0)
			{
				target.SetScrollPosition(-deltaY);
			}
		}
	}

	public void EndPan(int x, int y)
	{
		if (target == null)
		{
			return;
		}
		awaitingFirstMove = true;
		if (enabled && isMoving)
		{
			if (Environment.TickCount - lastMoveTick > GetFlickWindow())
			{
				ResetTracking();
				target.OnGesture(GestureEvent.FingerLift);
				return;
			}
			int deltaY = y - lastPoint.Y;
			velocityY += deltaY;
			// Velocity is divided by the number of 50 ms steps since the last move: 40 after 120
			// ms becomes 40 / 2 = 20, and under 50 ms it stays unchanged.
			int elapsedSteps = (Environment.TickCount - lastMoveTick) / 50;
			if (elapsedSteps > 0)
			{
				velocityY /= elapsedSteps;
			}
			// Only a pan under 500 ms from BeginPan gets the timer flick, which sends
			// FlickFinished later instead of FingerLift now.
			if (Environment.TickCount - panStartTick < 500)
			{
				StartFlickTimer();
			}
			else
			{
				target.OnGesture(GestureEvent.FingerLift);
			}
		}
		else
		{
			target.OnGesture(GestureEvent.FingerLift);
		}
		isMoving = false;
	}

	public void StartFlick(int x, int y)
	{
		if (flickThread != null)
		{
			// Join waits, for up to one 120 ms sleep, until the old loop sees the cleared flag,
			// and only then are its velocities replaced.
			isFlickRunning = false;
			flickThread.Join();
		}
		velocityX = x;
		velocityY = y;
		isFlickRunning = true;
		StartFlickThread();
	}

	private void StartFlickTimer()
	{
		flickTimer.Enabled = true;
		decelerationFinished = false;
	}

	private void StopFlickTimer()
	{
		flickTimer.Enabled = false;
	}

	private void OnFlickTimerTick(object sender, EventArgs e)
	{
		if (target == null)
		{
			return;
		}
		ApplyVerticalDeceleration();
		if (decelerationFinished)
		{
			target.OnGesture(GestureEvent.FlickFinished);
			flickTimer.Enabled = false;
		}
	}

	private void StartFlickThread()
	{
		if (flickThread != null)
		{
			StopFlickTimer();
		}
		isFlickRunning = true;
		flickThread = new Thread(new ThreadStart(RunFlick));
		flickThread.Priority = ThreadPriority.Normal;
		flickThread.IsBackground = true;
		flickThread.Name = Messages.GetString(1082320330);
		flickThread.Start();
	}

	private void RunFlick()
	{
		int signX = Math.Sign(velocityX);
		int signY = Math.Sign(velocityY);
		// The signs are fixed at the start, so each axis stops once its velocity reaches or
		// crosses zero; the sink is called from this worker thread.
		while (isFlickRunning && (velocityY * signY > 0 || velocityX * signX > 0))
		{
			int step;
			if (velocityY * signY > 0)
			{
				// A velocityY of 9 with a height scale of 2 steps by 4 through 5, 1 and -3; a
				// scale under 1 truncates the step to 0, and then only isFlickRunning can end the
				// loop.
				step = signY * FlickStepScale * (int) target.GetScaleFactor().Height;
				target.SetScrollPosition(step);
				velocityY -= step;
			}
			if (velocityX * signX > 0)
			{
				// The step's sign is opposite to velocityX, so adding it shrinks the velocity.
				step = -signX * FlickStepScale * (int) target.GetScaleFactor().Width;
				target.ScrollBy(step);
				velocityX += step;
			}
			Thread.Sleep(120);
		}
		isFlickRunning = false;
	}

	private int DecayStep(int value)
	{
		// Takes 40 percent of the magnitude plus one, truncated: 20 gives 9 and 0 gives 1.
		return (int) (Math.Abs(value) * 0.4f + 1f);
	}

	private void ApplyVerticalDeceleration()
	{
		if (target == null)
		{
			return;
		}
		// A velocityY of 20 scrolls by -20, -11, -6, -3 and -1; the next tick sees 0, takes this
		// branch, overshoots to 1, clamps and finishes.
		if (velocityY <= 0)
		{
			target.SetScrollPosition(-velocityY);
			velocityY += DecayStep(velocityY);
			if (velocityY > 0)
			{
				velocityY = 0;
				decelerationFinished = true;
			}
		}
		else
		{
			target.SetScrollPosition(-velocityY);
			velocityY -= DecayStep(velocityY);
			if (velocityY < 0)
			{
				velocityY = 0;
				decelerationFinished = true;
			}
		}
	}

	private int GetFlickWindow()
	{
		// A height scale above 1 selects longFlickWindow.
		if (target.GetScaleFactor().Height > 1f)
		{
			return longFlickWindow;
		}
		return shortFlickWindow;
	}
}
