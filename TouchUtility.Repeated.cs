/// <summary>
/// 漸層色彩的停駐點。
/// </summary>
internal sealed class GradientStop
{
    public int Position;
    public Color Color;

    public GradientStop(int position, Color color)
    {
        Position = position;
        Color = color;
    }
}

/// <summary>
/// 整數座標點。
/// </summary>
internal struct IntPoint
{
    public int X;
    public int Y;

    public IntPoint(IntPoint point)
    {
        X = point.X;
        Y = point.Y;
    }

    /// <summary>
    /// Takes the vector's components as the point's coordinates.
    /// </summary>
    public IntPoint(IntVector vector)
    {
        X = vector.X;
        Y = vector.Y;
    }

    public IntPoint(int x, int y)
    {
        X = x;
        Y = y;
    }

    public static IntPoint operator +(IntPoint left, IntPoint right)
    {
        return new IntPoint(left.X + right.X, left.Y + right.Y);
    }

    public static IntPoint operator -(IntPoint left, IntPoint right)
    {
        return new IntPoint(left.X - right.X, left.Y - right.Y);
    }

    public override bool Equals(object obj)
    {
        if (obj == null || !(obj is IntPoint))
        {
            return false;
        }
        return IsEqualTo((IntPoint)obj);
    }

    public bool IsEqualTo(IntPoint other)
    {
        return X == other.X && Y == other.Y;
    }
}
