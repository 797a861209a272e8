using    System;
using    System.Diagnostics;
using    System.Drawing;
using    System.Windows.Forms;

/// <summary>
/// 計算經過時間的計時工具。
/// </summary>
internal sealed class DebugTimer
{
    /// <summary>
    /// Static, so all callers share one start time.
    /// </summary>
    private static int startTicks;

    /// <summary>
    /// 開始計時（僅於DEBUG組建）。
    /// </summary>
    [Conditional("DEBUG")]
    public static void Start()
    {
        // Calls are removed in non-DEBUG builds, so startTicks then stays 0 and the elapsed
        // methods return milliseconds since system start.
        startTicks = Environment.TickCount;
    }

    /// <summary>
    /// 以訊息方塊顯示經過時間（僅於DEBUG組建）。
    /// </summary>
    /// <param name="message">顯示於經過時間前的訊息</param>
    [Conditional("DEBUG")]
    public static void ShowElapsed(string message)
    {
        // TickCount wraps, but int subtraction still gives the right difference for intervals
        // under about 24.8 days.
        int elapsed = Environment.TickCount - startTicks;
        MessageBox.Show(message + elapsed.ToString());
    }

    /// <summary>
    /// 取得自開始計時後經過的毫秒數。
    /// </summary>
    /// <returns>經過的毫秒數</returns>
    public static int GetElapsedTime()
    {
        int elapsed = Environment.TickCount - startTicks;
        return elapsed;
    }

    /// <summary>
    /// 取得自開始計時後經過的毫秒數。
    /// </summary>
    /// <returns>經過的毫秒數</returns>
    public static int GetElapsedTicks()
    {
        // Returns milliseconds, exactly like GetElapsedTime.
        int elapsed = Environment.TickCount - startTicks;
        return elapsed;
    }
}

/// <summary>
/// 整數向量。
/// </summary>
internal struct IntVector
{
    public int X;
    public int Y;

    public IntVector(IntVector vector)
    {
        X = vector.X;
        Y = vector.Y;
    }

    public IntVector(int x, int y)
    {
        X = x;
        Y = y;
    }

    /// <summary>
    /// Unchecked by default, so a component that overflows wraps around instead of throwing.
    /// </summary>
    public static IntVector operator +(IntVector left, IntVector right)
    {
        return new IntVector(left.X + right.X, left.Y + right.Y);
    }

    public static IntVector operator -(IntVector left, IntVector right)
    {
        return new IntVector(left.X - right.X, left.Y - right.Y);
    }

    public override bool Equals(object obj)
    {
        if (obj == null || !(obj is IntVector))
        {
            return false;
        }
        return IsEqualTo((IntVector)obj);
    }

    public bool IsEqualTo(IntVector other)
    {
        return X == other.X && Y == other.Y;
    }

    public bool IsZero()
    {
        return X == 0 && Y == 0;
    }
}
