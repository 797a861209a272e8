/// <summary>
/// Stores a pair of integer offsets with componentwise addition and subtraction, exact value
/// equality and a zero test. It is a struct, so assignment and the copy constructor give
/// independent copies.
/// </summary>
internal struct IntOffset
{
    public int X;
    public int Y;
    public IntOffset(IntOffset other)
    {
        this.X = other.X;
        this.Y = other.Y;
    }
    public IntOffset(int x, int y)
    {
        this.X = x;
        this.Y = y;
    }
    public static IntOffset operator +(IntOffset left, IntOffset right)
    {
        // Integer addition is unchecked by default, so sums past int.MaxValue wrap around instead
        // of throwing.
        return new IntOffset(left.X + right.X, left.Y + right.Y);
    }
    public static IntOffset operator -(IntOffset left, IntOffset right)
    {
        return new IntOffset(left.X - right.X, left.Y - right.Y);
    }
    public override bool Equals(object obj)
    {
        if (obj == null || !(obj is IntOffset))
        {
            return false;
        }
        return this.EqualsOffset(((IntOffset)obj));
    }
    /// <summary>
    /// Equals(object) delegates here after a type check, so a boxed IntOffset with the same X and Y
    /// compares equal.
    /// </summary>
    public bool EqualsOffset(IntOffset other)
    {
        return this.X == other.X && this.Y == other.Y;
    }
    public bool IsZero()
    {
        return this.X == 0 && this.Y == 0;
    }
}
