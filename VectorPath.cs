using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Security.Permissions;
using System.Text;
using System.Windows.Forms;
using Microsoft.Win32;
using Graphics2 = NativeGraphics;
using Pen2 = NativePen;

/// <summary>
/// Wraps one native GDI+ path handle. Failed native calls are not thrown; they are kept in
/// LastStatus until TakeStatus reads and clears it.
/// </summary>
internal sealed class VectorPath : IDisposable
{
	public VectorPath() : this(FillMode.Alternate)
	{
	}

	public VectorPath(FillMode fillMode)
	{
		this.Handle = default(LineCapHandle);
		// Construction never throws. A failed create leaves its status in LastStatus for the
		// caller to check.
		this.LastStatus = GdiPlus.GdipCreatePath(fillMode, out this.Handle);
	}

	/// <summary>
	/// Takes ownership of a handle already created by the caller, such as a clone. No native call
	/// is made here, so the status starts as Ok.
	/// </summary>
	protected VectorPath(LineCapHandle handle)
	{
		this.LastStatus = GdiplusStatus.Ok;
		this.SetHandle(handle);
	}

	/// <summary>
	/// Copies the source's native path. The two objects never share a handle, so disposing one
	/// leaves the other intact.
	/// </summary>
	public VectorPath(VectorPath source)
	{
		LineCapHandle handle = default(LineCapHandle);
		this.CheckStatus(GdiPlus.GdipClonePath(source.Handle, out handle));
		this.SetHandle(handle);
	}

	public GdiplusStatus AddArcFromIntRect(IntRect rect, float startAngle, float sweepAngle)
	{
		return this.AddArcInts(rect.X, rect.Y, rect.Width, rect.Height, startAngle, sweepAngle);
	}

	public GdiplusStatus AddArc(Bounds rect, float startAngle, float sweepAngle)
	{
		return this.AddArcFloats(rect.X, rect.Y, rect.Width, rect.Height, startAngle, sweepAngle);
	}

	public GdiplusStatus AddArcInts(int x, int y, int width, int height, float startAngle, float sweepAngle)
	{
		return this.CheckStatus(GdiPlus.GdipAddPathArcI(this.Handle, x, y, width, height, startAngle, sweepAngle));
	}

	public GdiplusStatus AddArcFloats(float x, float y, float width, float height, float startAngle, float sweepAngle)
	{
		return this.CheckStatus(GdiPlus.GdipAddPathArc(this.Handle, x, y, width, height, startAngle, sweepAngle));
	}

	public GdiplusStatus AddBezierFromPoints(IntPoint pt1, IntPoint pt2, IntPoint pt3, IntPoint pt4)
	{
		return this.AddBezierInts(pt1.X, pt1.Y, pt2.X, pt2.Y, pt3.X, pt3.Y, pt4.X, pt4.Y);
	}

	public GdiplusStatus AddBezierFromFloatPoints(FloatPoint pt1, FloatPoint pt2, FloatPoint pt3, FloatPoint pt4)
	{
		return this.AddBezierFloats(pt1.X, pt1.Y, pt2.X, pt2.Y, pt3.X, pt3.Y, pt4.X, pt4.Y);
	}

	public GdiplusStatus AddBezierInts(int x1, int y1, int x2, int y2, int x3, int y3, int x4, int y4)
	{
		return this.CheckStatus(GdiPlus.GdipAddPathBezierI(this.Handle, x1, y1, x2, y2, x3, y3, x4, y4));
	}

	public GdiplusStatus AddBezierFloats(float x1, float y1, float x2, float y2, float x3, float y3, float x4, float y4)
	{
		return this.CheckStatus(GdiPlus.GdipAddPathBezier(this.Handle, x1, y1, x2, y2, x3, y3, x4, y4));
	}

	public GdiplusStatus AddBeziersInts(IntPoint[] points)
	{
		return this.CheckStatus(GdiPlus.GdipAddPathBeziersI(this.Handle, points, points.Length));
	}

	public GdiplusStatus AddBeziers(FloatPoint[] points)
	{
		int count = points.Length;
		GdiplusStatus result;
		// Fewer than four points cannot make a single segment, so nothing is added and Ok is
		// returned without any native call.
		if (count < 4)
		{
			result = GdiplusStatus.Ok;
		}
		else
		{
			// Trims the count to a start point plus whole three-point segments, because any extra
			// trailing points cannot form a segment. For example, 9 points gives (9 - 4) % 3 = 2,
			// so 7 points are passed: 1 start point plus 2 segments.
			count -= (count - 4) % 3;
			result = this.CheckStatus(GdiPlus.GdipAddPathBeziers(this.Handle, points, count));
		}
		return result;
	}

	public GdiplusStatus AddClosedCurveInts(IntPoint[] points)
	{
		return this.CheckStatus(GdiPlus.GdipAddPathClosedCurveI(this.Handle, points, points.Length));
	}

	public GdiplusStatus AddClosedCurve(FloatPoint[] points)
	{
		return this.CheckStatus(GdiPlus.GdipAddPathClosedCurve(this.Handle, points, points.Length));
	}

	public GdiplusStatus AddClosedCurveTensionInts(IntPoint[] points, float tension)
	{
		return this.CheckStatus(GdiPlus.GdipAddPathClosedCurve2I(this.Handle, points, points.Length, tension));
	}

	public GdiplusStatus AddClosedCurveTension(FloatPoint[] points, float tension)
	{
		return this.CheckStatus(GdiPlus.GdipAddPathClosedCurve2(this.Handle, points, points.Length, tension));
	}

	public GdiplusStatus AddCurveInts(IntPoint[] points)
	{
		return this.CheckStatus(GdiPlus.GdipAddPathCurveI(this.Handle, points, points.Length));
	}

	public GdiplusStatus AddCurve(FloatPoint[] points)
	{
		return this.CheckStatus(GdiPlus.GdipAddPathCurve(this.Handle, points, points.Length));
	}

	public GdiplusStatus AddCurveTensionInts(IntPoint[] points, float tension)
	{
		return this.CheckStatus(GdiPlus.GdipAddPathCurve2I(this.Handle, points, points.Length, tension));
	}

	public GdiplusStatus AddCurveTension(FloatPoint[] points, float tension)
	{
		return this.CheckStatus(GdiPlus.GdipAddPathCurve2(this.Handle, points, points.Length, tension));
	}

	public GdiplusStatus AddCurveSegmentInts(IntPoint[] points, int offset, int numberOfSegments, float tension)
	{
		return this.CheckStatus(GdiPlus.GdipAddPathCurve3I(this.Handle, points, points.Length, offset, numberOfSegments, tension));
	}

	public GdiplusStatus AddCurveSegment(FloatPoint[] points, int offset, int numberOfSegments, float tension)
	{
		return this.CheckStatus(GdiPlus.GdipAddPathCurve3(this.Handle, points, points.Length, offset, numberOfSegments, tension));
	}

	public GdiplusStatus AddEllipseFromIntRect(IntRect rect)
	{
		return this.AddEllipseInts(rect.X, rect.Y, rect.Width, rect.Height);
	}

	public GdiplusStatus AddEllipse(Bounds rect)
	{
		return this.AddEllipse(rect.X, rect.Y, rect.Width, rect.Height);
	}

	public GdiplusStatus AddEllipseInts(int x, int y, int width, int height)
	{
		return this.CheckStatus(GdiPlus.GdipAddPathEllipseI(this.Handle, x, y, width, height));
	}

	public GdiplusStatus AddEllipse(float x, float y, float width, float height)
	{
		return this.CheckStatus(GdiPlus.GdipAddPathEllipse(this.Handle, x, y, width, height));
	}

	public GdiplusStatus AddLineFromPoints(IntPoint pt1, IntPoint pt2)
	{
		return this.AddLineInts(pt1.X, pt1.Y, pt2.X, pt2.Y);
	}

	public GdiplusStatus AddLineFromFloatPoints(FloatPoint pt1, FloatPoint pt2)
	{
		return this.AddLine(pt1.X, pt1.Y, pt2.X, pt2.Y);
	}

	public GdiplusStatus AddLineInts(int x1, int y1, int x2, int y2)
	{
		return this.CheckStatus(GdiPlus.GdipAddPathLineI(this.Handle, x1, y1, x2, y2));
	}

	public GdiplusStatus AddLine(float x1, float y1, float x2, float y2)
	{
		return this.CheckStatus(GdiPlus.GdipAddPathLine(this.Handle, x1, y1, x2, y2));
	}

	public GdiplusStatus AddLinesInts(IntPoint[] points)
	{
		return this.CheckStatus(GdiPlus.GdipAddPathLine2I(this.Handle, points, points.Length));
	}

	public GdiplusStatus AddLines(FloatPoint[] points)
	{
		return this.CheckStatus(GdiPlus.GdipAddPathLine2(this.Handle, points, points.Length));
	}

	/// <summary>
	/// A null path is passed on as a zero handle rather than rejected here. Whatever the native
	/// call reports is recorded in LastStatus.
	/// </summary>
	public GdiplusStatus AddPath(VectorPath path, bool connect)
	{
		LineCapHandle pathHandle = default(LineCapHandle);
		if (path != null)
		{
			pathHandle = path.Handle;
		}
		return this.CheckStatus(GdiPlus.GdipAddPathPath(this.Handle, pathHandle, connect));
	}

	public GdiplusStatus AddPieFromIntRect(IntRect rect, float startAngle, float sweepAngle)
	{
		return this.AddPieInts(rect.X, rect.Y, rect.Width, rect.Height, startAngle, sweepAngle);
	}

	public GdiplusStatus AddPieFromRect(Bounds rect, float startAngle, float sweepAngle)
	{
		return this.AddPie(rect.X, rect.Y, rect.Width, rect.Height, startAngle, sweepAngle);
	}

	public GdiplusStatus AddPieInts(int x, int y, int width, int height, float startAngle, float sweepAngle)
	{
		return this.CheckStatus(GdiPlus.GdipAddPathPieI(this.Handle, x, y, width, height, startAngle, sweepAngle));
	}

	public GdiplusStatus AddPie(float x, float y, float width, float height, float startAngle, float sweepAngle)
	{
		return this.CheckStatus(GdiPlus.GdipAddPathPie(this.Handle, x, y, width, height, startAngle, sweepAngle));
	}

	public GdiplusStatus AddPolygonInts(IntPoint[] points)
	{
		return this.CheckStatus(GdiPlus.GdipAddPathPolygonI(this.Handle, points, points.Length));
	}

	public GdiplusStatus AddPolygon(FloatPoint[] points)
	{
		return this.CheckStatus(GdiPlus.GdipAddPathPolygon(this.Handle, points, points.Length));
	}

	/// <summary>
	/// Corners are added in the order top-left, bottom-left, bottom-right, top-right. This winding
	/// order matters when the path is later combined under a winding fill mode.
	/// </summary>
	public GdiplusStatus AddRectangle(Bounds rect)
	{
		FloatPoint[] array = new FloatPoint[4];
		array[0] = new FloatPoint(rect.X, rect.Y);
		array[1] = new FloatPoint(rect.X, rect.Y + rect.Height);
		array[2] = new FloatPoint(rect.X + rect.Width, rect.Y + rect.Height);
		array[3] = new FloatPoint(rect.X + rect.Width, rect.Y);
		FloatPoint[] corners = array;
		return this.CheckStatus(GdiPlus.GdipAddPathPolygon(this.Handle, corners, 4));
	}

	public GdiplusStatus AddRectanglesInts(IntRect[] rects)
	{
		return this.CheckStatus(GdiPlus.GdipAddPathRectanglesI(this.Handle, rects, rects.Length));
	}

	public GdiplusStatus AddRectangles(Bounds[] rects)
	{
		return this.CheckStatus(GdiPlus.GdipAddPathRectangles(this.Handle, rects, rects.Length));
	}

	/// <summary>
	/// Deletes the current path and creates a new empty one with the Alternate fill mode. Any fill
	/// mode set earlier is lost, and both native statuses are ignored.
	/// </summary>
	public void Recreate()
	{
		GdiPlus.GdipDeletePath(this.Handle);
		GdiPlus.GdipCreatePath(FillMode.Alternate, out this.Handle);
	}

	public GdiplusStatus ClearMarkers()
	{
		return this.CheckStatus(GdiPlus.GdipClearPathMarkers(this.Handle));
	}

	public VectorPath Duplicate()
	{
		LineCapHandle handle = default(LineCapHandle);
		this.CheckStatus(GdiPlus.GdipClonePath(this.Handle, out handle));
		return new VectorPath(handle);
	}

	public GdiplusStatus CloseAllFigures()
	{
		return this.CheckStatus(GdiPlus.GdipClosePathFigures(this.Handle));
	}

	public GdiplusStatus CloseFigure()
	{
		return this.CheckStatus(GdiPlus.GdipClosePathFigure(this.Handle));
	}

	public void Dispose()
	{
		this.ReleaseHandle(true);
		GC.SuppressFinalize(this);
	}

	/// <summary>
	/// Zeroing the handle after deletion makes a second call a no-op, so Dispose can run more than
	/// once without deleting the same native path twice.
	/// </summary>
	protected void ReleaseHandle(bool disposing)
	{
		if ((IntPtr)this.Handle != IntPtr.Zero)
		{
			GdiPlus.GdipDeletePath(this.Handle);
			this.Handle = default(LineCapHandle);
		}
	}

	private void DisposeHandle()
	{
		this.ReleaseHandle(true);
	}

	/// <summary>
	/// A null matrix is passed on as a zero handle, so the path is flattened without any transform.
	/// </summary>
	public GdiplusStatus Flatten(Matrix matrix, float flatness)
	{
		MatrixHandle matrixHandle = default(MatrixHandle);
		if (matrix != null)
		{
			matrixHandle = matrix.nativeMatrix;
		}
		return this.CheckStatus(GdiPlus.GdipFlattenPath(this.Handle, matrixHandle, flatness));
	}

	public FillMode GetFillMode()
	{
		FillMode result = FillMode.Alternate;
		this.CheckStatus(GdiPlus.GdipGetPathFillMode(this.Handle, out result));
		return result;
	}

	public GdiplusStatus GetLastPoint(out FloatPoint lastPoint)
	{
		return this.CheckStatus(GdiPlus.GdipGetPathLastPoint(this.Handle, out lastPoint));
	}

	/// <summary>
	/// Returns the first failure recorded since the last call, then resets the status to Ok. Later
	/// successful calls never overwrite a stored failure.
	/// </summary>
	public GdiplusStatus TakeStatus()
	{
		GdiplusStatus result = this.LastStatus;
		this.LastStatus = GdiplusStatus.Ok;
		return result;
	}

	public GdiplusStatus GetPointsInts(IntPoint[] points)
	{
		return this.CheckStatus(GdiPlus.GdipGetPathPointsI(this.Handle, points, points.Length));
	}

	public GdiplusStatus GetPoints(FloatPoint[] points)
	{
		return this.CheckStatus(GdiPlus.GdipGetPathPoints(this.Handle, points, points.Length));
	}

	public GdiplusStatus GetPointTypes(byte[] types)
	{
		return this.CheckStatus(GdiPlus.GdipGetPathTypes(this.Handle, types, types.Length));
	}

	public int GetPointCount()
	{
		int result = 0;
		this.CheckStatus(GdiPlus.GdipGetPointCount(this.Handle, out result));
		return result;
	}

	public bool IsOutlineVisibleIntPoint(IntPoint point, Pen2 pen, Graphics2 graphics)
	{
		return this.IsOutlineVisible(point.X, point.Y, pen, graphics);
	}

	public bool IsOutlineVisibleFloatPoint(FloatPoint point, Pen2 pen, Graphics2 graphics)
	{
		return this.IsOutlineVisible(point.X, point.Y, pen, graphics);
	}

	public bool IsOutlineVisible(float x, float y, Pen2 pen, Graphics2 graphics)
	{
		bool result;
		this.CheckStatus(GdiPlus.GdipIsOutlineVisiblePathPoint(this.Handle, x, y, pen.penHandle, graphics.Handle, out result));
		return result;
	}

	public bool IsVisibleIntPoint(IntPoint point, Graphics2 graphics)
	{
		return this.IsVisibleInts(point.X, point.Y, graphics);
	}

	public bool IsVisibleFloatPoint(FloatPoint point, Graphics2 graphics)
	{
		return this.IsVisible(point.X, point.Y, graphics);
	}

	/// <summary>
	/// Unlike the float overload, this one does not record the native status, so a failure here
	/// leaves LastStatus unchanged and returns false.
	/// </summary>
	public bool IsVisibleInts(int x, int y, Graphics2 graphics)
	{
		bool result = false;
		GdiPlus.GdipIsVisiblePathPoint(this.Handle, x, y, graphics.Handle, out result);
		return result;
	}

	public bool IsVisible(float x, float y, Graphics2 graphics)
	{
		bool result;
		this.CheckStatus(GdiPlus.GdipIsVisiblePathPoint(this.Handle, x, y, graphics.Handle, out result));
		return result;
	}

	public GdiplusStatus ToWindingOutline(Matrix matrix, float flatness)
	{
		MatrixHandle matrixHandle = default(MatrixHandle);
		if (matrix != null)
		{
			matrixHandle = matrix.nativeMatrix;
		}
		return this.CheckStatus(GdiPlus.GdipWindingModeOutline(this.Handle, matrixHandle, flatness));
	}

	public GdiplusStatus ClearPath()
	{
		return this.CheckStatus(GdiPlus.GdipResetPath(this.Handle));
	}

	public GdiplusStatus Reverse()
	{
		return this.CheckStatus(GdiPlus.GdipReversePath(this.Handle));
	}

	public GdiplusStatus SetFillMode(FillMode fillMode)
	{
		return this.CheckStatus(GdiPlus.GdipSetPathFillMode(this.Handle, fillMode));
	}

	public GdiplusStatus SetMarker()
	{
		return this.CheckStatus(GdiPlus.GdipSetPathMarker(this.Handle));
	}

	private void SetHandle(LineCapHandle handle)
	{
		this.Handle = handle;
	}

	/// <summary>
	/// Only failures are stored. A success returns Ok but leaves any earlier error in place for
	/// TakeStatus to report.
	/// </summary>
	private GdiplusStatus CheckStatus(GdiplusStatus status)
	{
		StatusChecker checker = (StatusChecker)status;
		GdiplusStatus result;
		if (status != GdiplusStatus.Ok)
		{
			result = (this.LastStatus = status);
		}
		else
		{
			result = status;
		}
		return result;
	}

	public GdiplusStatus StartFigure()
	{
		return this.CheckStatus(GdiPlus.GdipStartPathFigure(this.Handle));
	}

	private GdiplusStatus Transform(Matrix matrix)
	{
		if (matrix != null)
		{
			return this.CheckStatus(GdiPlus.GdipTransformPath(this.Handle, matrix.nativeMatrix));
		}
		return GdiplusStatus.Ok;
	}

	public GdiplusStatus Warp(FloatPoint[] destPoints, Bounds srcRect, Matrix matrix, WarpMode warpMode, float flatness)
	{
		MatrixHandle matrixHandle = default(MatrixHandle);
		if (matrix != null)
		{
			matrixHandle = matrix.nativeMatrix;
		}
		return this.CheckStatus(GdiPlus.GdipWarpPath(this.Handle, matrixHandle, destPoints, destPoints.Length, srcRect.X, srcRect.Y, srcRect.Width, srcRect.Height, warpMode, flatness));
	}

	public GdiplusStatus Widen(Pen2 pen, Matrix matrix, float flatness)
	{
		MatrixHandle matrixHandle = default(MatrixHandle);
		if (matrix != null)
		{
			matrixHandle = matrix.nativeMatrix;
		}
		return this.CheckStatus(GdiPlus.GdipWidenPath(this.Handle, pen.penHandle, matrixHandle, flatness));
	}

	protected GdiplusStatus LastStatus;

	internal LineCapHandle Handle;
}
