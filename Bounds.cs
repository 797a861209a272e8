/// <summary>
/// Describes an axis-aligned rectangle of floats by its top-left corner, width and height. Right
/// and bottom are derived as X + Width and Y + Height rather than stored. Intersect and Union build
/// results from these edges, and IsEmpty then decides their return values. The mutating members
/// (Inflate, Translate, Offset and IntersectWith) change the struct in place, so they have no
/// effect on a copy held elsewhere.
/// </summary>
internal struct Bounds
{
    public float X;
    public float Y;
    public float Width;
    public float Height;
    public Bounds(float x, float y, float width, float height)
    {
        this.X = x;
        this.Y = y;
        this.Width = width;
        this.Height = height;
    }
    public Bounds(FloatPoint location, FloatSize size)
    {
        this.X = location.X;
        this.Y = location.Y;
        this.Width = size.Width;
        this.Height = size.Height;
    }
    public Bounds Clone()
    {
        return new Bounds(this.X, this.Y, this.Width, this.Height);
    }
    public void CopyLocationTo(out FloatPoint location)
    {
        location.X = this.X;
        location.Y = this.Y;
    }
    public void CopySizeTo(out FloatSize size)
    {
        size.Width = this.Width;
        size.Height = this.Height;
    }
    public void CopyTo(out Bounds target)
    {
        target.X = this.X;
        target.Y = this.Y;
        target.Width = this.Width;
        target.Height = this.Height;
    }
    public float GetLeft()
    {
        return this.X;
    }
    public float GetTop()
    {
        return this.Y;
    }
    public float GetRight()
    {
        return this.X + this.Width;
    }
    public float GetBottom()
    {
        return this.Y + this.Height;
    }
    public bool IsEmpty()
    {
        // Negative sizes also count as empty, so a reversed rectangle produced by Intersect or
        // Union is reported as empty.
        return this.Width <= float.Epsilon || this.Height <= float.Epsilon;
    }
    public override bool Equals(object obj)
    {
        if (obj == null || !(obj is Bounds))
        {
            return false;
        }
        return this.EqualsBounds(((Bounds)obj));
    }
    public bool EqualsBounds(Bounds other)
    {
        // Exact float comparison: values that differ only by rounding are unequal.
        return this.X == other.X && this.Y == other.Y && this.Width == other.Width && this.Height == other.Height;
    }
    public bool ContainsPoint(float x, float y)
    {
        // The left and top edges are inclusive and the right and bottom edges exclusive, so
        // (0,0,10,10) contains (0,0) but not (10,5).
        return x >= this.X && x < this.X + this.Width && y >= this.Y && y < this.Y + this.Height;
    }
    public bool Contains(FloatPoint point)
    {
        return this.ContainsPoint(point.X, point.Y);
    }
    public bool ContainsBounds(Bounds other)
    {
        // Unlike ContainsPoint, every edge is inclusive here, so a rectangle contains itself.
        return this.X <= other.X && other.GetRight() <= this.GetRight() && this.Y <= other.Y && other.GetBottom() <= this.GetBottom();
    }
    public void Inflate(float dx, float dy)
    {
        this.X -= dx;
        this.Y -= dy;
        // Each side moves out by dx, so the width grows by twice that amount: (10,10,4,4) inflated
        // by (1,2) becomes (9,8,6,8). Negative amounts shrink the rectangle.
        this.Width += 2f * dx;
        this.Height += 2f * dy;
    }
    public void Inflate(FloatPoint amount)
    {
        this.Inflate(amount.X, amount.Y);
    }
    public bool IntersectWith(Bounds other)
    {
        // Overwrites this rectangle even when the result is false, leaving a zero or negative
        // width or height.
        return Bounds.Intersect(out this, this, other);
    }
    /// <summary>
    /// The overlap is the larger of the left and top edges paired with the smaller of the right and
    /// bottom edges. For (0,0,10,10) and (5,5,10,10) that gives (5,5,5,5) and true. For (0,0,2,2)
    /// and (5,5,1,1) the width becomes 2-5 = -3, and the method returns false.
    /// </summary>
    public static bool Intersect(out Bounds result, Bounds first, Bounds second)
    {
        float right = System.Math.Min(first.GetRight(), second.GetRight());
        float bottom = System.Math.Min(first.GetBottom(), second.GetBottom());
        float left = System.Math.Max(first.GetLeft(), second.GetLeft());
        float top = System.Math.Max(first.GetTop(), second.GetTop());
        result.X = left;
        result.Y = top;
        result.Width = right - left;
        result.Height = bottom - top;
        return !result.IsEmpty();
    }
    public bool IntersectsWith(Bounds other)
    {
        // Uses strict comparisons, so rectangles that only share an edge, like (0,0,5,5) and
        // (5,0,5,5), do not intersect.
        return this.GetLeft() < other.GetRight() && this.GetTop() < other.GetBottom() && this.GetRight() > other.GetLeft() && this.GetBottom() > other.GetTop();
    }
    /// <summary>
    /// Produces the smallest rectangle enclosing both inputs. It returns false only when that
    /// enclosing box is itself empty.
    /// </summary>
    public static bool Union(out Bounds result, Bounds first, Bounds second)
    {
        float right = System.Math.Max(first.GetRight(), second.GetRight());
        float bottom = System.Math.Max(first.GetBottom(), second.GetBottom());
        float left = System.Math.Min(first.GetLeft(), second.GetLeft());
        float top = System.Math.Min(first.GetTop(), second.GetTop());
        result.X = left;
        result.Y = top;
        result.Width = right - left;
        result.Height = bottom - top;
        return !result.IsEmpty();
    }
    public void Offset(FloatPoint offset)
    {
        this.Translate(offset.X, offset.Y);
    }
    public void Translate(float dx, float dy)
    {
        this.X += dx;
        this.Y += dy;
    }
}
