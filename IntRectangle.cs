using System;

/// <summary>
/// Структура, описывающая прямоугольник.
/// </summary>
internal struct IntRectangle
{
	#region int Left, Top, Width, Height
	/// <summary>
	/// Абсциисса левого верхнего угла.
	/// </summary>
	public int			Left;
	/// <summary>
	/// Ордината левого верхнего угла.
	/// </summary>
	public int			Top;
	/// <summary>
	/// Ширина.
	/// </summary>
	public int			Width;
	/// <summary>
	/// Высота.
	/// </summary>
	public int			Height;
	#endregion
	#region Constructors
	/// <summary>
	/// Конструктор инициализира структуру, с координатами левого верхнего угла (x; y) и размером width x height.
	/// </summary>
	/// <param name="x">Абсцисса левого верхнего угла.</param>
	/// <param name="y">Ордината левого верхнего угла.</param>
	/// <param name="width">Ширина.</param>
	/// <param name="height">Высота.</param>
	public IntRectangle(
			int x, 
			int y, 
			int width, 
			int height
		)
	{
		Left		= x;
		Top			= y;
		Width		= width;
		Height		= height;
	}
	/// <summary>
	/// Конструктор инициализирует координаты левого верхнего угла точкой origin, а размер - вектором size.
	/// </summary>
	/// <param name="origin">Точка, задающая координаты левого верхнего угла прямоугольника.</param>
	/// <param name="size">Ширина и высота прямоугольника.</param>
	public IntRectangle(
		IntPoint	origin,
		IntVector	size
	)
	{
		Left		= origin.X;
		Top			= origin.Y;
		Width		= size.X;
		Height		= size.Y;
	}
	#endregion
	#region Копирование
	/// <summary>
	/// Возвращает копию прямоугольника.
	/// </summary>
	public IntRectangle Clone()
	{
		return new IntRectangle(Left, Top, Width, Height);
	}

	/// <summary>
	/// Копирует координаты левого верхнего угла в точку.
	/// </summary>
	public void CopyPointTo(out IntPoint point)
	{
		point.X = Left;
		point.Y = Top;
	}

	/// <summary>
	/// Копирует ширину и высоту в вектор.
	/// </summary>
	public void CopySizeTo(out IntVector size)
	{
		size.X = Width;
		size.Y = Height;
	}

	/// <summary>
	/// Копирует прямоугольник в переданный.
	/// </summary>
	public void CopyTo(out IntRectangle rect)
	{
		rect.Left = Left;
		rect.Top = Top;
		rect.Width = Width;
		rect.Height = Height;
	}
	#endregion
	#region Границы
	/// <summary>
	/// Возвращает x-координату левого верхнего угла прямоугольника.
	/// </summary>
	public int GetLeft()
	{
		return Left;
	}

	/// <summary>
	/// Возвращает y-координату левого верхнего угла прямоугольника.
	/// </summary>
	public int GetTop()
	{
		return Top;
	}

	/// <summary>
	/// Возвращает x координату правого нижнего угла прямоугольника.
	/// </summary>
	public int GetRight()
	{
		return Left + Width;
	}

	/// <summary>
	/// Возвращает y координату правого нижнего угла прямоугольника. 
	/// </summary>
	public int GetBottom()
	{
		return Top + Height;
	}
	#endregion
	#region bool IsEmpty()
	/// <summary>
	/// Возвращает true, если прямоугольник является нулевым прямоугольником. 
	/// </summary>
	/// <remarks>
	/// Нулевым является прямоугольник, у которого ширина (Width) 
	/// меньше или равно 0 или высота (Height) меньше или равно 0.
	/// </remarks>
	public bool IsEmpty()
	{
		// Negative sizes also count as empty. These can come from IntersectRects or from Inflate
		// with negative amounts.
		return ( Width <= 0 || Height <= 0 );
	}
	#endregion
	#region bool Equals( object o ), bool EqualsRect( IntRectangle r )
	/// <summary>
	/// Возвращает значние, показывающее, равен ли данный прямоугольник экземпляру указанного объекта.
	/// </summary>
	/// <param name="o">Экземпляр, котоирый будет сравниваться с данным.</param>
	/// <returns>true, если переданый объект является IntRectangle и у соответствующих координат равны.</returns>
	public override bool Equals(object o)
	{
		if (o == null || !(o is IntRectangle))
		{
			return false;
		}
		return EqualsRect((IntRectangle)o);
	}
	/// <summary>
	/// Возвращает true, если координаты и размеры прямоугольников равны.
	/// </summary>
	public bool EqualsRect( IntRectangle r )
	{
		// Exact field comparison. Two empty rectangles at different places are not equal.
		return ( Left == r.Left && Top == r.Top && Width == r.Width && Height == r.Height );
	}
	#endregion
	#region Contains
	/// <summary>
	/// Определяет, содержится ли указанная точка в прямоугольнике.
	/// </summary>
	/// <param name="x">x координата для проверки.</param>
	/// <param name="y">y координата проверки.</param>
	/// <returns>Значение TRUE, если указанная точка содержится в прямоугольнике; в противном случае - FALSE.</returns>
	public bool			ContainsPoint( int x, int y )
	{
		// Half-open test: with Left=10 and Width=5, x from 10 to 14 is inside and 15 is not.
		return	( x >= Left && x <  (Left + Width) && 
				  y >= Top && y <  (Top + Height) );
	}

	/// <summary>
	/// Determines if the specified point is contained within this rectangle.
	/// </summary>
	/// <param name="pt">The point to test.</param>
	/// <returns>true if the point is contained within this rectangle; otherwise false.</returns>
	public bool			ContainsIntPoint( IntPoint pt )
	{
		return ContainsPoint( pt.X, pt.Y );
	}

	/// <summary>
	/// Determines if the rectangular region represented by rect is entirely contained 
	/// within this rectangle.
	/// </summary>
	/// <param name="rect">The rectangular region to test. </param>
	/// <returns>
	/// This method returns true if there is no point in rect that is not also in this rectangle;
	/// otherwise false.
	/// </returns>
	public bool			ContainsRect( IntRectangle rect )
	{
		// Edges compare inclusively, so a rectangle is contained in itself.
		return ( Left <= rect.Left && rect.GetRight() <= GetRight() && Top <= rect.Top && rect.GetBottom() <= GetBottom() );
	}
	#endregion
	#region Inflate
	/// <summary>
	/// Inflates this rectangle by the specified amount. 
	/// </summary>
	/// <param name="x">The amount to inflate this rectangle horizontally.</param>
	/// <param name="y">The amount to inflate this rectangle vertically.</param>
	public void			Inflate( int x, int y )
	{
		// Both sides move. Inflate(2, 0) lowers Left by 2 and adds 4 to Width. Negative amounts
		// shrink the rectangle and can leave it empty.
		Left	-= x;
		Top		-= y;
		Width	+= 2*x;
		Height	+= 2*y;
	}

	/// <summary>
	/// Inflates this rectangle by the amount given as a point.
	/// </summary>
	/// <param name="size">The amount to inflate this rectangle.</param>
	public void			InflateSize( IntPoint size )
	{
		Inflate( size.X, size.Y );
	}
	#endregion
	#region Intersect, Union
	/// <summary>
	/// Заменяет данный прямоугольник его пересечением с указанным в параметре rect.
	/// </summary>
	/// <param name="rect">Прямоугольник для пересечения.</param>
	/// <returns>true, если пересечение не пустое.</returns>
	public bool Intersect( IntRectangle rect )
	{
		// The rectangle is overwritten even when the result is empty, so afterwards it may hold a
		// negative width or height.
		return IntersectRects(out this, this, rect);
	}

	/// <summary>
	/// Вычисляет пересечение двух прямоугольников.
	/// </summary>
	/// <param name="result">Пересечение прямоугольников.</param>
	/// <param name="a">Первый прямоугольник.</param>
	/// <param name="b">Второй прямоугольник.</param>
	/// <returns>true, если пересечение не пустое.</returns>
	public static bool IntersectRects( out IntRectangle result, IntRectangle a, IntRectangle b )
	{
		int right = Math.Min(a.GetRight(), b.GetRight());
		int bottom = Math.Min(a.GetBottom(), b.GetBottom());
		int left = Math.Max(a.GetLeft(), b.GetLeft());
		int top = Math.Max(a.GetTop(), b.GetTop());

		result.Left = left;
		result.Top = top;
		// Disjoint inputs give negative sizes. (0,0,10,10) and (20,0,5,5) give Left 20 and Width
		// -10, and the method returns false.
		result.Width = right - left;
		result.Height = bottom - top;
		return !result.IsEmpty();
	}

	/// <summary>
	/// Determines if this rectangle intersects with rect.
	/// </summary>
	/// <param name="rect">The rectangle to test.</param>
	/// <returns>This method returns true if there is any intersection, otherwise false.</returns>
	public bool IntersectsWith( IntRectangle rect )
	{
		// Strict comparisons: rectangles that only share an edge do not intersect.
		return (GetLeft() < rect.GetRight() && GetTop() < rect.GetBottom() && GetRight() > rect.GetLeft() && GetBottom() > rect.GetTop());
	}

	/// <summary>
	/// Вычисляет наименьший прямоугольник, содержащий оба переданных.
	/// </summary>
	/// <param name="result">Объединение прямоугольников.</param>
	/// <param name="a">Первый прямоугольник.</param>
	/// <param name="b">Второй прямоугольник.</param>
	/// <returns>true, если объединение не пустое.</returns>
	public static bool UnionRects( out IntRectangle result, IntRectangle a, IntRectangle b )
	{
		// Bounding box, including any gap between the two. An empty input still stretches it: a
		// zero-size rectangle at (100,100) pushes the union out to that point.
		int right = Math.Max(a.GetRight(), b.GetRight());
		int bottom = Math.Max(a.GetBottom(), b.GetBottom());
		int left = Math.Min(a.GetLeft(), b.GetLeft());
		int top = Math.Min(a.GetTop(), b.GetTop());

		result.Left = left;
		result.Top = top;
		result.Width = right - left;
		result.Height = bottom - top;
		return !result.IsEmpty();
	}
	#endregion
	#region Offset
	/// <summary>
	/// Сдвигает прямоугольник на смещение переданной точки,
	/// не изменяя ширину и высоту. 
	/// </summary>
	/// <param name="pos">Точка, задающая смещение</param>
	public void Offset( IntPoint pos )
	{
		OffsetBy( pos.X, pos.Y );
	}

	/// <summary>
	/// Выполняет сдвиг текущего прямоугольника на заданное смещение. </summary>
	/// <param name="x">Смещение левого верхнего угла по оси X</param>
	/// <param name="y">Смещение левого верхнего угла по оси Y</param>
	public void OffsetBy(int x, int y)
	{
		// Only the origin moves. Width and Height are kept.
		Left	+= x;
		Top		+= y;
	}
	#endregion
}
