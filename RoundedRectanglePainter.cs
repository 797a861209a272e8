/*
 * Paints rounded-rectangle fills and outlines onto a Graphics, approximating each quarter circle
 * by integer points from x² + y² = r². The textured variants first paint a gradient into a small
 * bitmap whose shape depends on DitherMode, wrap it in a TextureBrush and fill polygons with it,
 * so the gradient tiles across the shape. RoundedCorners flags pick which corners are rounded, and
 * unselected corners stay square. The internal entry points build points and brushes, then hand
 * work to the private texture painters, arc-point builders and per-corner helpers, passing
 * everything through parameters.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ColorSettings = EvreRex.ToolBar.InkColor;
using RoundedCorners = RoundedInkPainter.RoundedCorners;

internal static partial class RoundedRectanglePainter
{
	/// <summary>
	/// Rounds every corner; the overload below builds the outline.
	/// </summary>
	internal static void DrawRoundedBorder(Graphics graphics, Rectangle bounds, int radius, Color borderColor, float borderWidth)
	{
		RoundedCorners corners = RoundedCorners.All;
		RoundedRectanglePainter.DrawRoundedBorder(graphics, bounds, radius, corners, borderColor, borderWidth);
	}

	/// <summary>
	/// Builds one closed outline clockwise from the top-left. Each selected corner adds radius + 1
	/// arc points from its Get*ArcPoints helper, and each unselected corner adds its single
	/// rectangle corner; DrawPolygon then joins the last point back to the first. The right and
	/// bottom edges sit at X + Width and Y + Height. The radius is used as given, with no clamping
	/// to the bounds. Example: bounds (0,0,10,10) with radius 2 makes TopLeft add (0,2), (1,0) and
	/// (2,0).
	/// </summary>
	internal static void DrawRoundedBorder(Graphics graphics, Rectangle bounds, int radius, RoundedCorners corners, Color borderColor, float borderWidth)
	{
		List<Point> list = new List<Point>();
		if ((corners & RoundedCorners.TopLeft) == RoundedCorners.TopLeft)
		{
			List<Point> collection = RoundedRectanglePainter.GetLeftTopArcPoints(new Point(bounds.X, bounds.Y), radius);
			list.AddRange(collection);
		}
		else
		{
			list.Add(new Point(bounds.X, bounds.Y));
		}
		if ((corners & RoundedCorners.TopRight) == RoundedCorners.TopRight)
		{
			// The arc helpers take the top-left of the radius-sized square that holds the corner,
			// so the right-hand corners start radius pixels in from the right edge.
			List<Point> collection2 = RoundedRectanglePainter.GetRightTopArcPoints(new Point(bounds.X + bounds.Width - radius, bounds.Y), radius);
			list.AddRange(collection2);
		}
		else
		{
			list.Add(new Point(bounds.X + bounds.Width, bounds.Y));
		}
		if ((corners & RoundedCorners.BottomRight) == RoundedCorners.BottomRight)
		{
			List<Point> collection3 = RoundedRectanglePainter.GetRightBottomArcPoints(new Point(bounds.X + bounds.Width - radius, bounds.Y + bounds.Height - radius), radius);
			list.AddRange(collection3);
		}
		else
		{
			list.Add(new Point(bounds.X + bounds.Width, bounds.Y + bounds.Height));
		}
		if ((corners & RoundedCorners.BottomLeft) == RoundedCorners.BottomLeft)
		{
			List<Point> collection4 = RoundedRectanglePainter.GetLeftBottomArcPoints(new Point(bounds.X, bounds.Y + bounds.Height - radius), radius);
			list.AddRange(collection4);
		}
		else
		{
			list.Add(new Point(bounds.X, bounds.Y + bounds.Height));
		}
		Point[] points = list.ToArray();
		using (Pen pen = new Pen(borderColor, borderWidth))
		{
			graphics.DrawPolygon(pen, points);
		}
	}

	/// <summary>
	/// Uses all four corners and DitherMode.Horizontal.
	/// </summary>
	internal static void DrawTexturedBorder(Graphics graphics, Rectangle bounds, int radius, ColorSettings colors, Color borderColor, float borderWidth)
	{
		RoundedCorners corners = RoundedCorners.All;
		GradientPainter.DitherMode direction = GradientPainter.DitherMode.Horizontal;
		RoundedRectanglePainter.DrawTexturedRoundedBorder(graphics, bounds, radius, corners, colors, borderColor, borderWidth, direction);
	}

	/// <summary>
	/// Uses all four corners with the caller's direction.
	/// </summary>
	internal static void DrawTexturedBorder(Graphics graphics, Rectangle bounds, int radius, ColorSettings colors, Color borderColor, float borderWidth, GradientPainter.DitherMode direction)
	{
		RoundedCorners corners = RoundedCorners.All;
		RoundedRectanglePainter.DrawTexturedRoundedBorder(graphics, bounds, radius, corners, colors, borderColor, borderWidth, direction);
	}

	/// <summary>
	/// Fills in three layers with one TextureBrush. First comes a body polygon with each rounded
	/// corner's square cut out. Next, the Draw*Corner helpers put a quarter disk in each of those
	/// squares and stroke its arc. Last, the straight edges are drawn as separate lines. Unlike
	/// DrawFilledTexturedBorder, this method clamps the radius.
	/// </summary>
	internal static void DrawTexturedRoundedBorder(Graphics graphics, Rectangle bounds, int radius, RoundedCorners corners, ColorSettings colors, Color borderColor, float borderWidth, GradientPainter.DitherMode direction)
	{
		// Horizontal gives a texture one pixel wide and Height tall, so colors can only vary down
		// the Y axis and repeat across X. Vertical gives Width by 1, and any other DitherMode
		// gives the full bounds size. A zero width or height makes the Bitmap constructor throw.
		int textureWidth = (direction == GradientPainter.DitherMode.Horizontal) ? 1 : bounds.Width;
		int textureHeight = (direction == GradientPainter.DitherMode.Vertical) ? 1 : bounds.Height;
		int diameter = 2 * radius;
		int cornerSize = radius;
		// Clamps the corner to half a side when the diameter does not fit. The width check runs
		// last, so when both sides are too small its value is kept: bounds 10 by 12 with radius 8
		// gives 6 after the height check, then 5.
		if (diameter > bounds.Height)
		{
			cornerSize = bounds.Height / 2;
		}
		if (diameter > bounds.Width)
		{
			cornerSize = bounds.Width / 2;
		}
		Bitmap texture = new Bitmap(textureWidth, textureHeight);
		Graphics textureGraphics = Graphics.FromImage(texture);
		bool skipFill = false;
		// Picks the texture: four colors when Color2 and Color3 are both set, otherwise two colors
		// when Color1 and Color4 are both set, otherwise no fill at all. In that last case the
		// arcs and edges are still drawn.
		if (!Color.Empty.Equals(colors.Color2) && !Color.Empty.Equals(colors.Color3))
		{
			RoundedRectanglePainter.PaintFourColorTexture(textureGraphics, bounds, colors, direction);
		}
		else if (!Color.Empty.Equals(colors.Color1) && !Color.Empty.Equals(colors.Color4))
		{
			RoundedRectanglePainter.PaintTwoColorTexture(textureGraphics, bounds, colors, direction);
		}
		else
		{
			skipFill = true;
		}
		TextureBrush textureBrush = new TextureBrush(texture);
		List<Point> list = new List<Point>();
		Point point = default(Point);
		// Each rounded corner adds three points that notch out a cornerSize square; for example,
		// top-left goes (X, Y+c), (X+c, Y+c), (X+c, Y). A square corner adds its one point. The
		// corner helpers below fill these notches.
		if ((corners & RoundedCorners.TopLeft) == RoundedCorners.TopLeft)
		{
			point.X = bounds.X;
			point.Y = bounds.Y + cornerSize;
			list.Add(point);
			point.X = bounds.X + cornerSize;
			point.Y = bounds.Y + cornerSize;
			list.Add(point);
			point.X = bounds.X + cornerSize;
			point.Y = bounds.Y;
			list.Add(point);
		}
		else
		{
			list.Add(new Point(bounds.X, bounds.Y));
		}
		if ((corners & RoundedCorners.TopRight) == RoundedCorners.TopRight)
		{
			point.X = bounds.X + bounds.Width - cornerSize;
			point.Y = bounds.Y;
			list.Add(point);
			point.X = bounds.X + bounds.Width - cornerSize;
			point.Y = bounds.Y + cornerSize;
			list.Add(point);
			point.X = bounds.X + bounds.Width;
			point.Y = bounds.Y + cornerSize;
			list.Add(point);
		}
		else
		{
			list.Add(new Point(bounds.X + bounds.Width, bounds.Y));
		}
		if ((corners & RoundedCorners.BottomRight) == RoundedCorners.BottomRight)
		{
			point.X = bounds.X + bounds.Width;
			point.Y = bounds.Y + bounds.Height - cornerSize;
			list.Add(point);
			point.X = bounds.X + bounds.Width - cornerSize;
			point.Y = bounds.Y + bounds.Height - cornerSize;
			list.Add(point);
			point.X = bounds.X + bounds.Width - cornerSize;
			point.Y = bounds.Y + bounds.Height;
			list.Add(point);
		}
		else
		{
			list.Add(new Point(bounds.X + bounds.Width, bounds.Y + bounds.Height));
		}
		if ((corners & RoundedCorners.BottomLeft) == RoundedCorners.BottomLeft)
		{
			point.X = bounds.X + cornerSize;
			point.Y = bounds.Y + bounds.Height;
			list.Add(point);
			point.X = bounds.X + cornerSize;
			point.Y = bounds.Y + bounds.Height - cornerSize;
			list.Add(point);
			point.X = bounds.X;
			point.Y = bounds.Y + bounds.Height - cornerSize;
			list.Add(point);
		}
		else
		{
			list.Add(new Point(bounds.X, bounds.Y + bounds.Height));
		}
		Point[] points = list.ToArray();
		if (!skipFill)
		{
			graphics.FillPolygon(textureBrush, points);
		}
		// These calls come after the body fill so each quarter disk and its arc land in the notch
		// the polygon left open. The helpers get skipFill and stroke whenever borderColor is not
		// Transparent.
		if ((corners & RoundedCorners.TopLeft) == RoundedCorners.TopLeft)
		{
			RoundedRectanglePainter.DrawLeftTopCorner(graphics, new Rectangle(bounds.X, bounds.Y, cornerSize, cornerSize), textureBrush, borderColor, borderWidth, skipFill);
		}
		if ((corners & RoundedCorners.TopRight) == RoundedCorners.TopRight)
		{
			RoundedRectanglePainter.DrawRightTopCorner(graphics, new Rectangle(bounds.X + bounds.Width - cornerSize, bounds.Y, cornerSize, cornerSize), textureBrush, borderColor, borderWidth, skipFill);
		}
		if ((corners & RoundedCorners.BottomRight) == RoundedCorners.BottomRight)
		{
			RoundedRectanglePainter.DrawRightBottomCorner(graphics, new Rectangle(bounds.X + bounds.Width - cornerSize, bounds.Y + bounds.Height - cornerSize, cornerSize, cornerSize), textureBrush, borderColor, borderWidth, skipFill);
		}
		if ((corners & RoundedCorners.BottomLeft) == RoundedCorners.BottomLeft)
		{
			RoundedRectanglePainter.DrawLeftBottomCorner(graphics, new Rectangle(bounds.X, bounds.Y + bounds.Height - cornerSize, cornerSize, cornerSize), textureBrush, borderColor, borderWidth, skipFill);
		}
		// Straight edges are drawn only when the border color is neither Transparent nor Empty.
		// The list is filled as four start/end pairs (top, right, bottom, left), and the loop
		// below draws one line per pair.
		if (!Color.Transparent.Equals(borderColor) && !Color.Empty.Equals(borderColor))
		{
			Pen pen = new Pen(borderColor, borderWidth);
			try
			{
				list.Clear();
				if ((corners & RoundedCorners.TopLeft) == RoundedCorners.TopLeft)
				{
					point.X = bounds.X + cornerSize;
					point.Y = bounds.Y;
					list.Add(point);
				}
				else
				{
					list.Add(new Point(bounds.X, bounds.Y));
				}
				if ((corners & RoundedCorners.TopRight) == RoundedCorners.TopRight)
				{
					point.X = bounds.X + bounds.Width - cornerSize;
					point.Y = bounds.Y;
					list.Add(point);
					point.X = bounds.X + bounds.Width;
					point.Y = bounds.Y + cornerSize;
					list.Add(point);
				}
				else
				{
					// A square corner adds its point twice so it both ends one edge and starts the
					// next. With no rounded corners on bounds (0,0,10,5), the list is
					// (0,0),(10,0),(10,0),(10,5),(10,5),(0,5),(0,5),(0,0).
					list.Add(new Point(bounds.X + bounds.Width, bounds.Y));
					list.Add(new Point(bounds.X + bounds.Width, bounds.Y));
				}
				if ((corners & RoundedCorners.BottomRight) == RoundedCorners.BottomRight)
				{
					point.X = bounds.X + bounds.Width;
					point.Y = bounds.Y + bounds.Height - cornerSize;
					list.Add(point);
					point.X = bounds.X + bounds.Width - cornerSize;
					point.Y = bounds.Y + bounds.Height;
					list.Add(point);
				}
				else
				{
					list.Add(new Point(bounds.X + bounds.Width, bounds.Y + bounds.Height));
					list.Add(new Point(bounds.X + bounds.Width, bounds.Y + bounds.Height));
				}
				if ((corners & RoundedCorners.BottomLeft) == RoundedCorners.BottomLeft)
				{
					point.X = bounds.X + cornerSize;
					point.Y = bounds.Y + bounds.Height;
					list.Add(point);
					point.X = bounds.X;
					point.Y = bounds.Y + bounds.Height - cornerSize;
					list.Add(point);
				}
				else
				{
					list.Add(new Point(bounds.X, bounds.Y + bounds.Height));
					list.Add(new Point(bounds.X, bounds.Y + bounds.Height));
				}
				// Ends the left edge where it meets the top-left corner, giving eight points in
				// all.
				if ((corners & RoundedCorners.TopLeft) == RoundedCorners.TopLeft)
				{
					point.X = bounds.X;
					point.Y = bounds.Y + cornerSize;
					list.Add(point);
				}
				else
				{
					list.Add(new Point(bounds.X, bounds.Y));
				}
				for (int i = 0; i < list.Count / 2; i++)
				{
					Point start = list[i * 2];
					Point end = list[i * 2 + 1];
					graphics.DrawLine(pen, start.X, start.Y, end.X, end.Y);
				}
			}
			finally
			{
				if (pen != null)
				{
					pen.Dispose();
				}
			}
		}
		textureBrush.Dispose();
		textureBrush = null;
	}

	/// <summary>
	/// Fills and strokes the same arc-point outline as DrawRoundedBorder, so the radius is not
	/// clamped, and picks the texture the same way as DrawTexturedRoundedBorder. The stroke is
	/// skipped only for Transparent, so an Empty border color still reaches the Pen.
	/// </summary>
	internal static void DrawFilledTexturedBorder(Graphics graphics, Rectangle bounds, int radius, RoundedCorners corners, ColorSettings colors, Color borderColor, float borderWidth, GradientPainter.DitherMode direction)
	{
		int textureWidth = (direction == GradientPainter.DitherMode.Horizontal) ? 1 : bounds.Width;
		int textureHeight = (direction == GradientPainter.DitherMode.Vertical) ? 1 : bounds.Height;
		Bitmap texture = new Bitmap(textureWidth, textureHeight);
		Graphics textureGraphics = Graphics.FromImage(texture);
		bool skipFill = false;
		if (!Color.Empty.Equals(colors.Color2) && !Color.Empty.Equals(colors.Color3))
		{
			RoundedRectanglePainter.PaintFourColorTexture(textureGraphics, bounds, colors, direction);
		}
		else if (!Color.Empty.Equals(colors.Color1) && !Color.Empty.Equals(colors.Color4))
		{
			RoundedRectanglePainter.PaintTwoColorTexture(textureGraphics, bounds, colors, direction);
		}
		else
		{
			skipFill = true;
		}
		TextureBrush textureBrush = new TextureBrush(texture);
		List<Point> list = new List<Point>();
		if ((corners & RoundedCorners.TopLeft) == RoundedCorners.TopLeft)
		{
			List<Point> collection = RoundedRectanglePainter.GetLeftTopArcPoints(new Point(bounds.X, bounds.Y), radius);
			list.AddRange(collection);
		}
		else
		{
			list.Add(new Point(bounds.X, bounds.Y));
		}
		if ((corners & RoundedCorners.TopRight) == RoundedCorners.TopRight)
		{
			List<Point> collection2 = RoundedRectanglePainter.GetRightTopArcPoints(new Point(bounds.X + bounds.Width - radius, bounds.Y), radius);
			list.AddRange(collection2);
		}
		else
		{
			list.Add(new Point(bounds.X + bounds.Width, bounds.Y));
		}
		if ((corners & RoundedCorners.BottomRight) == RoundedCorners.BottomRight)
		{
			List<Point> collection3 = RoundedRectanglePainter.GetRightBottomArcPoints(new Point(bounds.X + bounds.Width - radius, bounds.Y + bounds.Height - radius), radius);
			list.AddRange(collection3);
		}
		else
		{
			list.Add(new Point(bounds.X + bounds.Width, bounds.Y + bounds.Height));
		}
		if ((corners & RoundedCorners.BottomLeft) == RoundedCorners.BottomLeft)
		{
			List<Point> collection4 = RoundedRectanglePainter.GetLeftBottomArcPoints(new Point(bounds.X, bounds.Y + bounds.Height - radius), radius);
			list.AddRange(collection4);
		}
		else
		{
			list.Add(new Point(bounds.X, bounds.Y + bounds.Height));
		}
		Point[] array = list.ToArray();
		if (!skipFill)
		{
			graphics.FillPolygon(textureBrush, array);
		}
		if (!Color.Transparent.Equals(borderColor))
		{
			Pen pen = new Pen(borderColor, borderWidth);
			try
			{
				graphics.DrawPolygon(pen, array);
			}
			finally
			{
				if (pen != null)
				{
					pen.Dispose();
				}
			}
		}
		textureBrush.Dispose();
		textureBrush = null;
	}

	/// <summary>
	/// Paints the Color1-to-Color4 gradient twice, one bounds length apart along the gradient axis.
	/// The first copy starts at minus that length plus the bounds position modulo that length. A
	/// TextureBrush tiles from the Graphics origin, so this places the gradient's start on the
	/// texture row or column that lands on the top or left of bounds. Example: Horizontal, Y = 25
	/// and Height = 10 give offset 5 and rectangles at y = -5 and y = 5, so row 5 starts the
	/// gradient, and tiling at y = 25 also reads row 5.
	/// </summary>
	private static void PaintTwoColorTexture(Graphics graphics, Rectangle bounds, ColorSettings colors, GradientPainter.DitherMode direction)
	{
		Rectangle r;
		if (direction == GradientPainter.DitherMode.Horizontal)
		{
			int offset = bounds.Y % bounds.Height;
			r = new Rectangle(0, -bounds.Height + offset, bounds.Width, bounds.Height);
		}
		else
		{
			int offset2 = bounds.X % bounds.Width;
			r = new Rectangle(-bounds.Width + offset2, 0, bounds.Width, bounds.Height);
		}
		GradientPainter.PaintGradient(graphics, r, colors.Color1, colors.Color4, direction);
		if (direction == GradientPainter.DitherMode.Horizontal)
		{
			r.Offset(0, bounds.Height);
		}
		else
		{
			r.Offset(bounds.Width, 0);
		}
		GradientPainter.PaintGradient(graphics, r, colors.Color1, colors.Color4, direction);
	}

	/// <summary>
	/// Any DitherMode other than Horizontal takes the vertical path.
	/// </summary>
	private static void PaintFourColorTexture(Graphics graphics, Rectangle bounds, ColorSettings colors, GradientPainter.DitherMode direction)
	{
		if (direction == GradientPainter.DitherMode.Horizontal)
		{
			RoundedRectanglePainter.PaintFourColorHorizontal(graphics, bounds, colors, direction);
		}
		else
		{
			RoundedRectanglePainter.PaintFourColorVertical(graphics, bounds, colors, direction);
		}
	}

	/// <summary>
	/// Splits the width into a Color1-to-Color2 strip of Width / 2 and a Color3-to-Color4 strip of
	/// the rest. The pair is painted twice, one Width apart, with the same phase offset as
	/// PaintTwoColorTexture. An odd width puts the extra pixel in the second strip.
	/// </summary>
	private static void PaintFourColorVertical(Graphics graphics, Rectangle bounds, ColorSettings colors, GradientPainter.DitherMode direction)
	{
		int offset = bounds.X % bounds.Width;
		int firstHalf = bounds.Width / 2;
		int secondHalf = bounds.Width - firstHalf;
		Rectangle r = new Rectangle(-bounds.Width + offset, 0, firstHalf, bounds.Height);
		GradientPainter.PaintGradient(graphics, r, colors.Color1, colors.Color2, direction);
		r.Offset(firstHalf, 0);
		r.Width = secondHalf;
		GradientPainter.PaintGradient(graphics, r, colors.Color3, colors.Color4, direction);
		r.Offset(secondHalf, 0);
		r.Width = firstHalf;
		GradientPainter.PaintGradient(graphics, r, colors.Color1, colors.Color2, direction);
		r.Offset(firstHalf, 0);
		r.Width = secondHalf;
		GradientPainter.PaintGradient(graphics, r, colors.Color3, colors.Color4, direction);
	}

	/// <summary>
	/// Same layout along Y. Example: Y = 3 and Height = 11 give strips of 5 and 6 at y = -8, -3, 3
	/// and 8, so texture rows 3 to 7 hold the Color1-to-Color2 strip that lines up with the top of
	/// bounds.
	/// </summary>
	private static void PaintFourColorHorizontal(Graphics graphics, Rectangle bounds, ColorSettings colors, GradientPainter.DitherMode direction)
	{
		int offset = bounds.Y % bounds.Height;
		int firstHalf = bounds.Height / 2;
		int secondHalf = bounds.Height - firstHalf;
		Rectangle r = new Rectangle(0, -bounds.Height + offset, bounds.Width, firstHalf);
		GradientPainter.PaintGradient(graphics, r, colors.Color1, colors.Color2, direction);
		r.Offset(0, firstHalf);
		r.Height = secondHalf;
		GradientPainter.PaintGradient(graphics, r, colors.Color3, colors.Color4, direction);
		r.Offset(0, secondHalf);
		r.Height = firstHalf;
		GradientPainter.PaintGradient(graphics, r, colors.Color1, colors.Color2, direction);
		r.Offset(0, firstHalf);
		r.Height = secondHalf;
		GradientPainter.PaintGradient(graphics, r, colors.Color3, colors.Color4, direction);
	}

	/// <summary>
	/// Returns radius + 1 points, one per X from origin.X to origin.X + radius. They run from
	/// origin down to (origin.X + radius, origin.Y + radius) on a circle centred at (origin.X,
	/// origin.Y + radius), with heights taken as rounded square roots. A negative radius yields an
	/// empty list.
	/// </summary>
	private static List<Point> GetRightTopArcPoints(Point origin, int radius)
	{
		List<Point> list = new List<Point>();
		Point item = default(Point);
		for (int i = 0; i <= radius; i++)
		{
			int height = (int)Math.Round(Math.Sqrt((double)(radius * radius - i * i)), 0);
			item.X = i + origin.X;
			item.Y = radius - height + origin.Y;
			list.Add(item);
		}
		return list;
	}

	/// <summary>
	/// Runs from (origin.X, origin.Y + radius) up to (origin.X + radius, origin.Y) around a centre
	/// at (origin.X + radius, origin.Y + radius); distance is the X gap from that centre.
	/// </summary>
	private static List<Point> GetLeftTopArcPoints(Point origin, int radius)
	{
		List<Point> list = new List<Point>();
		Point item = default(Point);
		for (int i = 0; i <= radius; i++)
		{
			int distance = radius - i;
			int height = (int)Math.Round(Math.Sqrt((double)(radius * radius - distance * distance)), 0);
			item.X = i + origin.X;
			item.Y = radius - height + origin.Y;
			list.Add(item);
		}
		return list;
	}

	/// <summary>
	/// Runs right to left, from (origin.X + radius, origin.Y) to (origin.X, origin.Y + radius),
	/// around a centre at origin itself, so the list continues clockwise after the top-right arc.
	/// </summary>
	private static List<Point> GetRightBottomArcPoints(Point origin, int radius)
	{
		List<Point> list = new List<Point>();
		Point item = default(Point);
		for (int i = radius; i >= 0; i--)
		{
			int height = (int)Math.Round(Math.Sqrt((double)(radius * radius - i * i)), 0);
			item.X = i + origin.X;
			item.Y = height + origin.Y;
			list.Add(item);
		}
		return list;
	}

	/// <summary>
	/// Runs right to left, from (origin.X + radius, origin.Y + radius) up to origin, around a
	/// centre at (origin.X + radius, origin.Y).
	/// </summary>
	private static List<Point> GetLeftBottomArcPoints(Point origin, int radius)
	{
		List<Point> list = new List<Point>();
		Point item = default(Point);
		for (int i = radius; i >= 0; i--)
		{
			int distance = radius - i;
			int height = (int)Math.Round(Math.Sqrt((double)(radius * radius - distance * distance)), 0);
			item.X = i + origin.X;
			item.Y = height + origin.Y;
			list.Add(item);
		}
		return list;
	}

	/// <summary>
	/// Uses half the shorter side as the corner size and places the four quarter disks in a 2 by 2
	/// grid at the top-left of bounds. All four share the centre (X + c, Y + c), so together they
	/// fill and outline one circle. Example: bounds (0,0,20,10) give c = 5 and a disk of radius 5
	/// centred at (5,5), leaving the right part of bounds untouched. The texture still spans the
	/// full bounds.
	/// </summary>
	internal static void DrawTexturedCorners(Graphics graphics, Rectangle bounds, ColorSettings colors, Color borderColor, float borderWidth, GradientPainter.DitherMode direction)
	{
		int textureWidth = (direction == GradientPainter.DitherMode.Horizontal) ? 1 : bounds.Width;
		int textureHeight = (direction == GradientPainter.DitherMode.Vertical) ? 1 : bounds.Height;
		Bitmap texture = new Bitmap(textureWidth, textureHeight);
		Graphics textureGraphics = Graphics.FromImage(texture);
		bool skipFill = false;
		if (!Color.Empty.Equals(colors.Color2) && !Color.Empty.Equals(colors.Color3))
		{
			RoundedRectanglePainter.PaintFourColorTexture(textureGraphics, bounds, colors, direction);
		}
		else if (!Color.Empty.Equals(colors.Color1) && !Color.Empty.Equals(colors.Color4))
		{
			RoundedRectanglePainter.PaintTwoColorTexture(textureGraphics, bounds, colors, direction);
		}
		else
		{
			skipFill = true;
		}
		TextureBrush textureBrush = new TextureBrush(texture);
		int cornerSize;
		if (bounds.Height <= bounds.Width)
		{
			cornerSize = bounds.Height / 2;
		}
		else
		{
			cornerSize = bounds.Width / 2;
		}
		RoundedRectanglePainter.DrawLeftTopCorner(graphics, new Rectangle(bounds.X, bounds.Y, cornerSize, cornerSize), textureBrush, borderColor, borderWidth, skipFill);
		RoundedRectanglePainter.DrawRightTopCorner(graphics, new Rectangle(bounds.X + cornerSize, bounds.Y, cornerSize, cornerSize), textureBrush, borderColor, borderWidth, skipFill);
		RoundedRectanglePainter.DrawRightBottomCorner(graphics, new Rectangle(bounds.X + cornerSize, bounds.Y + cornerSize, cornerSize, cornerSize), textureBrush, borderColor, borderWidth, skipFill);
		RoundedRectanglePainter.DrawLeftBottomCorner(graphics, new Rectangle(bounds.X, bounds.Y + cornerSize, cornerSize, cornerSize), textureBrush, borderColor, borderWidth, skipFill);
		textureBrush.Dispose();
		textureBrush = null;
	}

	/// <summary>
	/// Uses the shorter side of the square as the radius. Points run from (X, Y + size) to (X +
	/// size, Y) around the centre (X + size, Y + size). The centre is appended to close a
	/// pie-shaped fill, then removed so DrawLines strokes only the arc. Only Transparent skips the
	/// stroke.
	/// </summary>
	private static void DrawLeftTopCorner(Graphics graphics, Rectangle bounds, TextureBrush brush, Color borderColor, float borderWidth, bool skipFill)
	{
		List<Point> list = new List<Point>();
		int size;
		if (bounds.Height <= bounds.Width)
		{
			size = bounds.Height;
		}
		else
		{
			size = bounds.Width;
		}
		Point point = default(Point);
		for (int i = -size; i <= 0; i++)
		{
			point.X = bounds.X + i + size;
			int height = (int)Math.Round(Math.Sqrt((double)(size * size - i * i)));
			point.Y = bounds.Y + size - height;
			list.Add(point);
		}
		point.X = bounds.X + size;
		point.Y = bounds.Y + size;
		list.Add(point);
		Point[] points = list.ToArray();
		if (!skipFill)
		{
			graphics.FillPolygon(brush, points);
		}
		list.RemoveAt(list.Count - 1);
		points = list.ToArray();
		if (!Color.Transparent.Equals(borderColor))
		{
			Pen pen = new Pen(borderColor, borderWidth);
			try
			{
				graphics.DrawLines(pen, points);
			}
			finally
			{
				if (pen != null)
				{
					pen.Dispose();
				}
			}
		}
	}

	/// <summary>
	/// Same pattern with the centre at (X, Y + size); the arc runs from (X + size, Y + size) up to
	/// (X, Y).
	/// </summary>
	private static void DrawRightTopCorner(Graphics graphics, Rectangle bounds, TextureBrush brush, Color borderColor, float borderWidth, bool skipFill)
	{
		List<Point> list = new List<Point>();
		int size;
		if (bounds.Height <= bounds.Width)
		{
			size = bounds.Height;
		}
		else
		{
			size = bounds.Width;
		}
		Point point = default(Point);
		for (int i = size; i >= 0; i--)
		{
			point.X = bounds.X + i;
			int height = (int)Math.Round(Math.Sqrt((double)(size * size - i * i)));
			point.Y = bounds.Y + size - height;
			list.Add(point);
		}
		point.X = bounds.X;
		point.Y = bounds.Y + size;
		list.Add(point);
		Point[] array = list.ToArray();
		if (!skipFill)
		{
			graphics.FillPolygon(brush, array);
		}
		list.RemoveAt(list.Count - 1);
		array = list.ToArray();
		// Moves the last stroke point from (X, Y) to (X - 1, Y); the fill already used the
		// unshifted points.
		array[array.Length - 1].X = array[array.Length - 1].X - 1;
		Point[] points = array;
		if (!Color.Transparent.Equals(borderColor))
		{
			Pen pen = new Pen(borderColor, borderWidth);
			try
			{
				graphics.DrawLines(pen, points);
			}
			finally
			{
				if (pen != null)
				{
					pen.Dispose();
				}
			}
		}
	}

	/// <summary>
	/// Centre at (X, Y); the arc runs from (X + size, Y) down to (X, Y + size).
	/// </summary>
	private static void DrawRightBottomCorner(Graphics graphics, Rectangle bounds, TextureBrush brush, Color borderColor, float borderWidth, bool skipFill)
	{
		List<Point> list = new List<Point>();
		int size;
		if (bounds.Height <= bounds.Width)
		{
			size = bounds.Height;
		}
		else
		{
			size = bounds.Width;
		}
		Point point = default(Point);
		for (int i = -size; i <= 0; i++)
		{
			point.X = bounds.X - i;
			int height = (int)Math.Round(Math.Sqrt((double)(size * size - i * i)));
			point.Y = bounds.Y + height;
			list.Add(point);
		}
		point.X = bounds.X;
		point.Y = bounds.Y;
		list.Add(point);
		Point[] points = list.ToArray();
		if (!skipFill)
		{
			graphics.FillPolygon(brush, points);
		}
		list.RemoveAt(list.Count - 1);
		points = list.ToArray();
		if (!Color.Transparent.Equals(borderColor))
		{
			Pen pen = new Pen(borderColor, borderWidth);
			try
			{
				graphics.DrawLines(pen, points);
			}
			finally
			{
				if (pen != null)
				{
					pen.Dispose();
				}
			}
		}
	}

	/// <summary>
	/// Centre at (X + size, Y); the arc runs from (X, Y) down to (X + size, Y + size).
	/// </summary>
	private static void DrawLeftBottomCorner(Graphics graphics, Rectangle bounds, TextureBrush brush, Color borderColor, float borderWidth, bool skipFill)
	{
		List<Point> list = new List<Point>();
		int size;
		if (bounds.Height <= bounds.Width)
		{
			size = bounds.Height;
		}
		else
		{
			size = bounds.Width;
		}
		Point point = default(Point);
		for (int i = -size; i <= 0; i++)
		{
			point.X = bounds.X + i + size;
			int height = (int)Math.Round(Math.Sqrt((double)(size * size - i * i)));
			point.Y = bounds.Y + height;
			list.Add(point);
		}
		point.X = bounds.X + size;
		point.Y = bounds.Y;
		list.Add(point);
		Point[] points = list.ToArray();
		if (!skipFill)
		{
			graphics.FillPolygon(brush, points);
		}
		list.RemoveAt(list.Count - 1);
		points = list.ToArray();
		if (!Color.Transparent.Equals(borderColor))
		{
			Pen pen = new Pen(borderColor, borderWidth);
			try
			{
				graphics.DrawLines(pen, points);
			}
			finally
			{
				if (pen != null)
				{
					pen.Dispose();
				}
			}
		}
	}
}
