/*
 * Integer rectangle stored as an origin plus width and height. Its right and bottom edges are
 * computed as X+Width and Y+Height and are exclusive in the point tests. It supports containment,
 * intersection, union, inflation and offset.
 */
using System;
using System.Drawing.Imaging;

internal struct IntRect {
	public int X;
	public int Y;
	public int Width;
	public int Height;

	public IntRect(int x,int y,int width,int height) {
		this.X=x;
		this.Y=y;
		this.Width=width;
		this.Height=height;
	}

	public IntRect(IntPoint location,IntOffset size) {
		this.X=location.X;
		this.Y=location.Y;
		this.Width=size.X;
		this.Height=size.Y;
	}

	public IntRect Clone() {
		return new IntRect(X,Y,Width,Height);
	}

	public void ToIntPoint(out IntPoint location) {
		location.X=X;
		location.Y=Y;
	}

	public void ToIntSize(out IntOffset size) {
		size.X=Width;
		size.Y=Height;
	}

	public void CopyTo(out IntRect copy) {
		copy.X=X;
		copy.Y=Y;
		copy.Width=Width;
		copy.Height=Height;
	}

	public int Left() {
		return X;
	}

	public int Top() {
		return Y;
	}

	public int Right() {
		return X + Width;
	}

	public int Bottom() {
		return Y + Height;
	}

	/// <summary>
	/// Zero or negative width or height counts as empty, which is how the intersection and union
	/// helpers report no overlap.
	/// </summary>
	public bool IsEmpty() {
		return ((Width<=0)||(Height<=0));
	}

	public override bool Equals(object obj) {
		if(!(obj is IntRect)) 
			return false;

		return IsEqual((IntRect) obj);
	}

	public bool IsEqual(IntRect rect) {
		return
			(X==rect.X)&&
			(Y==rect.Y)&&
			(Width==rect.Width)&&
			(Height==rect.Height);
	}

	/// <summary>
	/// Half-open ranges: with X=10 and Width=5, x values 10 through 14 hit and 15 misses.
	/// </summary>
	public bool Contains(int x,int y) {
		return x>=X && x<X+Width && y>=Y && y<Y+Height;
	}

	public bool Contains(IntPoint point) {
		return Contains(point.X,point.Y);
	}

	/// <summary>
	/// Edges may coincide, so a rectangle contains itself.
	/// </summary>
	public bool Contains(IntRect rect) {
		return (
			X<=rect.X && 
			rect.Right()<=Right() && 
			Y<=rect.Y && 
			rect.Bottom()<=Bottom());
	}

	/// <summary>
	/// Grows every side by the given amount: Inflate(2,3) on (10,10,20,20) gives (8,7,24,26).
	/// Negative values shrink the rectangle.
	/// </summary>
	public void Inflate(int dx,int dy) {
		X-=dx;
		Y-=dy;
		Width+=2*dx;
		Height+=2*dy;
	}

	public void Inflate(IntPoint point) {
		Inflate(point.X,point.Y);
	}

	/// <summary>
	/// Overwrites this rectangle with the overlap even when the overlap is empty, and returns
	/// whether it is non-empty.
	/// </summary>
	public bool Intersect(IntRect rect) {
		return IntRect.IntersectRects(out this,this,rect);
	}

	/// <summary>
	/// For (0,0,10,10) and (5,5,10,10) the edges are right 10, bottom 10, left 5 and top 5, so dest
	/// is (5,5,5,5) and the result is true. Disjoint rectangles give a zero or negative size and
	/// false.
	/// </summary>
	public static bool IntersectRects(out IntRect dest,IntRect rect1,IntRect rect2) {
		int r1=Math.Min(rect1.Right(),rect2.Right());
		int b1=Math.Min(rect1.Bottom(),rect2.Bottom());
		int l1=Math.Max(rect1.Left(),rect2.Left());
		int t1=Math.Max(rect1.Top(),rect2.Top());

		dest.X=l1;
		dest.Y=t1;
		dest.Width=r1-l1;
		dest.Height=b1-t1;

		return !dest.IsEmpty();
	}

	/// <summary>
	/// Strict comparisons mean rectangles that only share an edge do not intersect.
	/// </summary>
	public bool IntersectsWith(IntRect rc) {
		return
			Left() < rc.Right() &&
			Top() < rc.Bottom() &&
			Right() > rc.Left() &&
			Bottom() > rc.Top();
	}

	/// <summary>
	/// Returns the bounding box of both inputs, and an empty input still stretches it.
	/// </summary>
	public static bool UnionRects(out IntRect dest,IntRect rect1,IntRect rect2) {
		int r1=Math.Max(rect1.Right(),rect2.Right());
		int b1=Math.Max(rect1.Bottom(),rect2.Bottom());
		int l1=Math.Min(rect1.Left(),rect2.Left());
		int t1=Math.Min(rect1.Top(),rect2.Top());

		dest.X=l1;
		dest.Y=t1;
		dest.Width=r1-l1;
		dest.Height=b1-t1;

		return !dest.IsEmpty();
	}

	public void Offset(IntPoint point) {
		Offset(point.X,point.Y);
	}

	public void Offset(int dx,int dy) {
		X+=dx;
		Y+=dy;
	}
}
