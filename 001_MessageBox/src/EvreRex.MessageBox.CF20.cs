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

/// <summary>
/// Wraps one native GDI+ path handle. Failed native calls are not thrown; they are kept in
/// LastStatus until TakeStatus reads and clears it.
/// </summary>
internal sealed class VectorPath : IDisposable
{
	public VectorPath() : this(PathFillMode.Alternate)
	{
	}

	public VectorPath(PathFillMode fillMode)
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

	public GdiplusStatus AddArcFromRect(Bounds rect, float startAngle, float sweepAngle)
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

	public GdiplusStatus AddEllipseFromRect(Bounds rect)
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
	public GdiplusStatus AddRectangleAsPolygon(Bounds rect)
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
		GdiPlus.GdipCreatePath(PathFillMode.Alternate, out this.Handle);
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

	public PathFillMode GetFillMode()
	{
		PathFillMode result = PathFillMode.Alternate;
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
		this.CheckStatus(GdiPlus.GdipIsOutlineVisiblePathPoint(this.Handle, x, y, pen.Handle, graphics.Handle, out result));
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

	public GdiplusStatus SetFillMode(PathFillMode fillMode)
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
		return this.CheckStatus(GdiPlus.GdipWidenPath(this.Handle, pen.Handle, matrixHandle, flatness));
	}

	protected GdiplusStatus LastStatus;

	internal LineCapHandle Handle;
}

[AttributeUsage(AttributeTargets.Delegate | AttributeTargets.Parameter | AttributeTargets.Interface | AttributeTargets.Event | AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Method | AttributeTargets.Enum | AttributeTargets.Struct | AttributeTargets.Class | AttributeTargets.Assembly, AllowMultiple = true, Inherited = false)]
[ComVisible(true)]
internal sealed class PolicyAttribute : Attribute
{
	public PolicyAttribute()
	{
		this.applyToTypes = true;
		this.applyToMembers = true;
		this.label = ResourceStrings.GetString(1450932227);
		this.applyToAssemblies = true;
	}

	public bool GetApplyToTypes()
	{
		return this.applyToTypes;
	}

	public void SetApplyToTypes(bool value)
	{
		this.applyToTypes = value;
	}

	public bool GetApplyToMembers()
	{
		return this.applyToMembers;
	}

	public void SetApplyToMembers(bool value)
	{
		this.applyToMembers = value;
	}

	public string GetLabel()
	{
		return this.label;
	}

	public void SetLabel(string value)
	{
		this.label = value;
	}

	public bool GetApplyToAssemblies()
	{
		return this.applyToAssemblies;
	}

	public void SetApplyToAssemblies(bool value)
	{
		this.applyToAssemblies = value;
	}

	private bool applyToTypes;

	private bool applyToMembers;

	private string label;

	private bool applyToAssemblies;
}

/// <summary>
/// Sequential layout keeps the field order as declared, so the native side reads Version, mode,
/// IsEnabled and IsVisible in that order. Version is always set to 1.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
internal sealed class InteropHeader
{
	public InteropHeader(int mode, bool isEnabled, bool isVisible)
	{
		this.Version = 1U;
		this.mode = mode;
		this.IsEnabled = isEnabled;
		this.IsVisible = isVisible;
	}

	public InteropHeader() : this(0, false, false)
	{
	}

	public uint Version;

	private int mode;

	public bool IsEnabled;

	public bool IsVisible;
}

/// <summary>
/// Holds a bare pointer that converts to BrushHandle implicitly and back explicitly. Nothing is
/// owned or released here.
/// </summary>
internal struct NativeHandle2
{
	public static implicit operator BrushHandle(NativeHandle2 handle)
	{
		return new BrushHandle
		{
			Value = handle.value
		};
	}

	public static explicit operator NativeHandle2(BrushHandle handle)
	{
		return new NativeHandle2
		{
			value = handle.Value
		};
	}

	private IntPtr value;
}

/// <summary>
/// A plain integer point. Equals compares X and Y only and rejects boxed values of any other type.
/// </summary>
internal struct IntPoint
{
	public IntPoint(IntPoint point)
	{
		this.X = point.X;
		this.Y = point.Y;
	}

	public IntPoint(IntOffset offset)
	{
		this.X = offset.X;
		this.Y = offset.Y;
	}

	public IntPoint(int x, int y)
	{
		this.X = x;
		this.Y = y;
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
		return obj != null && obj is IntPoint && this.IsEqualTo((IntPoint)obj);
	}

	public bool IsEqualTo(IntPoint other)
	{
		return this.X == other.X && this.Y == other.Y;
	}

	public int X;

	public int Y;
}

/// <summary>
/// Wraps one native image-attributes handle. Like VectorPath, it records the last failure instead
/// of throwing.
/// </summary>
internal sealed class ImageAttributeSet
{
	private ImageAttributeSet()
	{
		this.Handle = default(ImageAttributesHandle);
		this.status = GdiPlus.GdipCreateImageAttributes(out this.Handle);
	}

	internal ImageAttributeSet(ImageAttributesHandle handle, GdiplusStatus status)
	{
		this.SetHandle(handle);
		this.status = status;
	}

	private GdiplusStatus ClearColorKey(ColorAdjustType type)
	{
		return this.SetStatus(GdiPlus.GdipSetImageAttributesColorKeys(this.Handle, type, false, 0, 0));
	}

	private GdiplusStatus ClearGamma(ColorAdjustType type)
	{
		return this.SetStatus(GdiPlus.GdipSetImageAttributesGamma(this.Handle, type, false, 0f));
	}

	private GdiplusStatus ClearNoOp(ColorAdjustType type)
	{
		return this.SetStatus(GdiPlus.GdipSetImageAttributesNoOp(this.Handle, type, false));
	}

	private ImageAttributeSet Clone()
	{
		ImageAttributesHandle cloneHandle;
		this.SetStatus(GdiPlus.GdipCloneImageAttributes(this.Handle, out cloneHandle));
		// The clone carries this object's current status. A failure still pending on the source
		// therefore shows up on the copy as well.
		return new ImageAttributeSet(cloneHandle, this.status);
	}

	private void DisposeAttributes()
	{
		GdiPlus.GdipDisposeImageAttributes(this.Handle);
	}

	private GdiplusStatus TakeStatus()
	{
		GdiplusStatus result = this.status;
		this.status = GdiplusStatus.Ok;
		return result;
	}

	private GdiplusStatus Reset(ColorAdjustType type)
	{
		return this.SetStatus(GdiPlus.GdipResetImageAttributes(this.Handle, type));
	}

	private GdiplusStatus SetColorKey(Color colorLow, Color colorHigh, ColorAdjustType type)
	{
		return this.SetStatus(GdiPlus.GdipSetImageAttributesColorKeys(this.Handle, type, true, colorLow.ToArgb(), colorHigh.ToArgb()));
	}

	private GdiplusStatus SetGamma(float gamma, ColorAdjustType type)
	{
		return this.SetStatus(GdiPlus.GdipSetImageAttributesGamma(this.Handle, type, true, gamma));
	}

	internal void SetHandle(ImageAttributesHandle handle)
	{
		this.Handle = handle;
	}

	private GdiplusStatus SetNoOp(ColorAdjustType type)
	{
		return this.SetStatus(GdiPlus.GdipSetImageAttributesNoOp(this.Handle, type, true));
	}

	private GdiplusStatus SetStatus(GdiplusStatus status)
	{
		GdiplusStatus result;
		if (status != GdiplusStatus.Ok)
		{
			result = (this.status = status);
		}
		else
		{
			result = status;
		}
		return result;
	}

	private GdiplusStatus SetToIdentity(ColorAdjustType type)
	{
		return this.SetStatus(GdiPlus.GdipSetImageAttributesToIdentity(this.Handle, type));
	}

	private GdiplusStatus status;

	internal ImageAttributesHandle Handle;
}

/// <summary>
/// Wraps one native region handle. Unlike the other wrappers, every call overwrites the stored
/// status, including with Ok.
/// </summary>
internal sealed class ClipRegion
{
	private ClipRegion()
	{
		RegionHandle regionHandle = default(RegionHandle);
		this.status = GdiPlus.GdipCreateRegion(out regionHandle);
		this.SetHandle(regionHandle);
	}

	private ClipRegion(IntRect rect)
	{
		RegionHandle regionHandle = default(RegionHandle);
		this.status = GdiPlus.GdipCreateRegionRectI(ref rect, out regionHandle);
		this.SetHandle(regionHandle);
	}

	private ClipRegion(Bounds rect)
	{
		RegionHandle regionHandle = default(RegionHandle);
		this.status = GdiPlus.GdipCreateRegionRect(ref rect, out regionHandle);
		this.SetHandle(regionHandle);
	}

	/// <summary>
	/// Takes ownership of an existing handle and leaves the status at its default value.
	/// </summary>
	private ClipRegion(RegionHandle handle)
	{
		this.SetHandle(handle);
	}

	private ClipRegion(byte[] regionData)
	{
		RegionHandle regionHandle = default(RegionHandle);
		this.status = GdiPlus.GdipCreateRegionRgnData(regionData, regionData.Length, out regionHandle);
		this.SetHandle(regionHandle);
	}

	private ClipRegion(VectorPath path)
	{
		RegionHandle regionHandle = default(RegionHandle);
		this.status = GdiPlus.GdipCreateRegionPath(path.Handle, out regionHandle);
		this.SetHandle(regionHandle);
	}

	private ClipRegion(HandleWrapper hrgn)
	{
		RegionHandle regionHandle = default(RegionHandle);
		this.status = GdiPlus.GdipCreateRegionHrgn(hrgn, out regionHandle);
		this.SetHandle(regionHandle);
	}

	private ClipRegion Clone()
	{
		RegionHandle cloneHandle = default(RegionHandle);
		this.SetStatus(GdiPlus.GdipCloneRegion(this.Handle, out cloneHandle));
		return new ClipRegion(cloneHandle);
	}

	private GdiplusStatus ComplementIntRect(IntRect rect)
	{
		return this.SetStatus(GdiPlus.GdipCombineRegionRectI(this.Handle, ref rect, CombineMode.Complement));
	}

	private GdiplusStatus ComplementRect(Bounds rect)
	{
		return this.SetStatus(GdiPlus.GdipCombineRegionRect(this.Handle, ref rect, CombineMode.Complement));
	}

	private GdiplusStatus ComplementPath(VectorPath path)
	{
		return this.SetStatus(GdiPlus.GdipCombineRegionPath(this.Handle, path.Handle, CombineMode.Complement));
	}

	private GdiplusStatus ComplementRegion(ClipRegion region)
	{
		return this.SetStatus(GdiPlus.GdipCombineRegionRegion(this.Handle, region.Handle, CombineMode.Complement));
	}

	private bool IsEqual(ClipRegion region, Graphics2 graphics)
	{
		bool result = false;
		this.SetStatus(GdiPlus.GdipIsEqualRegion(this.Handle, region.Handle, graphics.Handle, out result));
		return result;
	}

	private GdiplusStatus ExcludeIntRect(IntRect rect)
	{
		return this.SetStatus(GdiPlus.GdipCombineRegionRectI(this.Handle, ref rect, CombineMode.Exclude));
	}

	private GdiplusStatus ExcludeRect(Bounds rect)
	{
		return this.SetStatus(GdiPlus.GdipCombineRegionRect(this.Handle, ref rect, CombineMode.Exclude));
	}

	private GdiplusStatus ExcludePath(VectorPath path)
	{
		return this.SetStatus(GdiPlus.GdipCombineRegionPath(this.Handle, path.Handle, CombineMode.Exclude));
	}

	private GdiplusStatus ExcludeRegion(ClipRegion region)
	{
		return this.SetStatus(GdiPlus.GdipCombineRegionRegion(this.Handle, region.Handle, CombineMode.Exclude));
	}

	private void Delete()
	{
		GdiPlus.GdipDeleteRegion(this.Handle);
	}

	private ClipRegion FromHrgn(HandleWrapper hrgn)
	{
		RegionHandle regionHandle = default(RegionHandle);
		ClipRegion result;
		// On success the new wrapper owns the region. On failure the result is null and no handle
		// is kept.
		if (GdiPlus.GdipCreateRegionHrgn(hrgn, out regionHandle) == GdiplusStatus.Ok)
		{
			ClipRegion region = new ClipRegion(regionHandle);
			if (region == null)
			{
				GdiPlus.GdipDeleteRegion(regionHandle);
			}
			result = region;
		}
		else
		{
			result = null;
		}
		return result;
	}

	private GdiplusStatus GetBoundsInt(out IntRect bounds, Graphics2 graphics)
	{
		return this.SetStatus(GdiPlus.GdipGetRegionBoundsI(this.Handle, graphics.Handle, out bounds));
	}

	private GdiplusStatus GetBounds(out Bounds bounds, Graphics2 graphics)
	{
		return this.SetStatus(GdiPlus.GdipGetRegionBounds(this.Handle, graphics.Handle, out bounds));
	}

	private GdiplusStatus GetData(byte[] buffer, out uint sizeFilled)
	{
		return this.SetStatus(GdiPlus.GdipGetRegionData(this.Handle, buffer, (uint)buffer.Length, out sizeFilled));
	}

	private uint GetDataSize()
	{
		uint result = 0U;
		this.SetStatus(GdiPlus.GdipGetRegionDataSize(this.Handle, out result));
		return result;
	}

	private HandleWrapper GetHrgn(Graphics2 graphics)
	{
		HandleWrapper result;
		this.SetStatus(GdiPlus.GdipGetRegionHRgn(this.Handle, graphics.Handle, out result));
		return result;
	}

	private GdiplusStatus TakeStatus()
	{
		GdiplusStatus result = this.status;
		this.status = GdiplusStatus.Ok;
		return result;
	}

	/// <summary>
	/// The count goes in as the capacity of the array and comes back as the number of rectangles
	/// the native call wrote.
	/// </summary>
	private GdiplusStatus GetScansInt(Matrix matrix, IntRect[] rects, out int count)
	{
		count = rects.Length;
		return this.SetStatus(GdiPlus.GdipGetRegionScansI(this.Handle, rects, ref count, matrix.nativeMatrix));
	}

	private GdiplusStatus GetScans(Matrix matrix, Bounds[] rects, out int count)
	{
		count = rects.Length;
		return this.SetStatus(GdiPlus.GdipGetRegionScans(this.Handle, rects, ref count, matrix.nativeMatrix));
	}

	private uint GetScansCount(Matrix matrix)
	{
		uint result = 0U;
		this.SetStatus(GdiPlus.GdipGetRegionScansCount(this.Handle, out result, matrix.nativeMatrix));
		return result;
	}

	private GdiplusStatus IntersectIntRect(IntRect rect)
	{
		return this.SetStatus(GdiPlus.GdipCombineRegionRectI(this.Handle, ref rect, CombineMode.Intersect));
	}

	private GdiplusStatus IntersectRect(Bounds rect)
	{
		return this.SetStatus(GdiPlus.GdipCombineRegionRect(this.Handle, ref rect, CombineMode.Intersect));
	}

	private GdiplusStatus IntersectPath(VectorPath path)
	{
		return this.SetStatus(GdiPlus.GdipCombineRegionPath(this.Handle, path.Handle, CombineMode.Intersect));
	}

	private GdiplusStatus IntersectRegion(ClipRegion region)
	{
		return this.SetStatus(GdiPlus.GdipCombineRegionRegion(this.Handle, region.Handle, CombineMode.Intersect));
	}

	private bool IsEmpty(Graphics2 graphics)
	{
		bool result;
		this.SetStatus(GdiPlus.GdipIsEmptyRegion(this.Handle, graphics.Handle, out result));
		return result;
	}

	private bool IsInfinite(Graphics2 graphics)
	{
		bool result;
		this.SetStatus(GdiPlus.GdipIsInfiniteRegion(this.Handle, graphics.Handle, out result));
		return result;
	}

	/// <summary>
	/// A null Graphics is sent as a zero handle, so the test runs in region coordinates with no
	/// device context.
	/// </summary>
	private bool IsVisibleIntPoint(IntPoint point, Graphics2 graphics)
	{
		bool result = false;
		RegionHandle regionHandle = this.Handle;
		int x = point.X;
		int y = point.Y;
		ReadOnlyHandle graphicsHandle;
		if (graphics != null)
		{
			graphicsHandle = graphics.Handle;
		}
		else
		{
			ReadOnlyHandle empty = default(ReadOnlyHandle);
			graphicsHandle = empty;
		}
		this.SetStatus(GdiPlus.GdipIsVisibleRegionPointI(regionHandle, x, y, graphicsHandle, out result));
		return result;
	}

	private bool IsVisibleFloatPoint(FloatPoint point, Graphics2 graphics)
	{
		bool result = false;
		RegionHandle regionHandle = this.Handle;
		float x = point.X;
		float y = point.Y;
		ReadOnlyHandle graphicsHandle;
		if (graphics != null)
		{
			graphicsHandle = graphics.Handle;
		}
		else
		{
			ReadOnlyHandle empty = default(ReadOnlyHandle);
			graphicsHandle = empty;
		}
		this.SetStatus(GdiPlus.GdipIsVisibleRegionPoint(regionHandle, x, y, graphicsHandle, out result));
		return result;
	}

	private bool IsVisibleIntRect(IntRect rect, Graphics2 graphics)
	{
		bool result = false;
		RegionHandle regionHandle = this.Handle;
		int x = rect.X;
		int y = rect.Y;
		int width = rect.Width;
		int height = rect.Height;
		ReadOnlyHandle graphicsHandle;
		if (graphics != null)
		{
			graphicsHandle = graphics.Handle;
		}
		else
		{
			ReadOnlyHandle empty = default(ReadOnlyHandle);
			graphicsHandle = empty;
		}
		this.SetStatus(GdiPlus.GdipIsVisibleRegionRectI(regionHandle, x, y, width, height, graphicsHandle, out result));
		return result;
	}

	private bool IsVisibleRect(Bounds rect, Graphics2 graphics)
	{
		bool result = false;
		RegionHandle regionHandle = this.Handle;
		float x = rect.X;
		float y = rect.Y;
		float width = rect.Width;
		float height = rect.Height;
		ReadOnlyHandle graphicsHandle;
		if (graphics != null)
		{
			graphicsHandle = graphics.Handle;
		}
		else
		{
			ReadOnlyHandle empty = default(ReadOnlyHandle);
			graphicsHandle = empty;
		}
		this.SetStatus(GdiPlus.GdipIsVisibleRegionRect(regionHandle, x, y, width, height, graphicsHandle, out result));
		return result;
	}

	private GdiplusStatus MakeEmpty()
	{
		return this.SetStatus(GdiPlus.GdipSetEmpty(this.Handle));
	}

	private GdiplusStatus MakeInfinite()
	{
		return this.SetStatus(GdiPlus.GdipSetInfinite(this.Handle));
	}

	private void SetHandle(RegionHandle handle)
	{
		this.Handle = handle;
	}

	/// <summary>
	/// Each call replaces the stored status, so TakeStatus reports only the most recent operation,
	/// not the first failure.
	/// </summary>
	private GdiplusStatus SetStatus(GdiplusStatus status)
	{
		this.status = status;
		return status;
	}

	private GdiplusStatus TranslateInts(int dx, int dy)
	{
		return this.SetStatus(GdiPlus.GdipTranslateRegionI(this.Handle, dx, dy));
	}

	private GdiplusStatus Translate(float dx, float dy)
	{
		return this.SetStatus(GdiPlus.GdipTranslateRegion(this.Handle, dx, dy));
	}

	private GdiplusStatus UnionIntRect(IntRect rect)
	{
		return this.SetStatus(GdiPlus.GdipCombineRegionRectI(this.Handle, ref rect, CombineMode.Union));
	}

	private GdiplusStatus UnionRect(Bounds rect)
	{
		return this.SetStatus(GdiPlus.GdipCombineRegionRect(this.Handle, ref rect, CombineMode.Union));
	}

	private GdiplusStatus UnionPath(VectorPath path)
	{
		return this.SetStatus(GdiPlus.GdipCombineRegionPath(this.Handle, path.Handle, CombineMode.Union));
	}

	private GdiplusStatus UnionRegion(ClipRegion region)
	{
		return this.SetStatus(GdiPlus.GdipCombineRegionRegion(this.Handle, region.Handle, CombineMode.Union));
	}

	private GdiplusStatus XorIntRect(IntRect rect)
	{
		return this.SetStatus(GdiPlus.GdipCombineRegionRectI(this.Handle, ref rect, CombineMode.Xor));
	}

	private GdiplusStatus XorRect(Bounds rect)
	{
		return this.SetStatus(GdiPlus.GdipCombineRegionRect(this.Handle, ref rect, CombineMode.Xor));
	}

	private GdiplusStatus XorPath(VectorPath path)
	{
		return this.SetStatus(GdiPlus.GdipCombineRegionPath(this.Handle, path.Handle, CombineMode.Xor));
	}

	private GdiplusStatus XorRegion(ClipRegion region)
	{
		return this.SetStatus(GdiPlus.GdipCombineRegionRegion(this.Handle, region.Handle, CombineMode.Xor));
	}

	private GdiplusStatus status;

	internal RegionHandle Handle;
}

/// <summary>
/// Keeps the trial start date, encrypted, in the current user's registry under a name that begins
/// with keyPrefix.
/// </summary>
internal sealed class TrialTracker
{
	public TrialTracker(string keyPrefix)
	{
		this.keyPrefix = keyPrefix;
	}

	/// <summary>
	/// The parent key is opened for writing and the child is created before it is reopened. This is
	/// because OpenSubKey returns null for a key that does not exist yet.
	/// </summary>
	private void WriteStartDate(string value)
	{
		RegistryKey registryKey = Registry.CurrentUser.OpenSubKey(ResourceStrings.GetString(1450932632), true);
		registryKey.CreateSubKey(ResourceStrings.GetString(1450932623));
		RegistryKey registryKey2 = registryKey.OpenSubKey(ResourceStrings.GetString(1450932623), true);
		string name = this.keyPrefix + ResourceStrings.GetString(1450932671);
		registryKey.CreateSubKey(name);
		registryKey2.SetValue(name, value);
		registryKey2.Close();
		registryKey.Close();
	}

	/// <summary>
	/// Returns null when the key is missing, so a first run is treated the same as a value that was
	/// never written.
	/// </summary>
	private string ReadStartDate()
	{
		RegistryKey registryKey = Registry.CurrentUser.OpenSubKey(ResourceStrings.GetString(1450932658));
		string result;
		if (registryKey == null)
		{
			result = null;
		}
		else
		{
			string text = (string)registryKey.GetValue(this.keyPrefix + ResourceStrings.GetString(1450932671));
			registryKey.Close();
			result = text;
		}
		return result;
	}

	/// <summary>
	/// Returns true while today is between the start date and fourteen days later, inclusive at
	/// both ends. For example, if the trial started on day 0 and today is day 10, then daysLeft is
	/// 14 - 10 = 4.
	/// </summary>
	public bool CheckTrial(out int daysLeft)
	{
		daysLeft = 0;
		string text = this.ReadStartDate();
		bool result;
		// A missing or empty value begins a new trial today and reports the full 14 days.
		if (text == null || string.Empty.Equals(text))
		{
			this.StartTrial();
			daysLeft = 14;
			result = true;
		}
		else
		{
			DateTime startDate = this.ParseDate(text);
			// ParseDate returns MaxValue when decryption fails, so a value that cannot be read
			// ends the trial with daysLeft left at 0.
			if (DateTime.MaxValue.Equals(startDate))
			{
				result = false;
			}
			else
			{
				DateTime endDate = startDate.AddDays(14.0);
				TimeSpan timeSpan = endDate - DateTime.Today;
				daysLeft = timeSpan.Days;
				// A start date in the future also fails the check. Past the end date, daysLeft
				// becomes negative while the result is false.
				result = (DateTime.Today.CompareTo(startDate) >= 0 && DateTime.Today.CompareTo(endDate) <= 0);
			}
		}
		return result;
	}

	private void StartTrial()
	{
		string value = this.FormatDate(DateTime.Today);
		this.WriteStartDate(value);
	}

	internal DateTime ParseDate(string value)
	{
		// Any exception from decryption is swallowed, and the MaxValue sentinel is returned in its
		// place.
		DateTime result = DateTime.MaxValue;
		try
		{
			result = VolumeDateCrypto.DecryptDate(value);
		}
		catch (Exception)
		{
		}
		return result;
	}

	internal string FormatDate(DateTime date)
	{
		return VolumeDateCrypto.EncryptDate(date);
	}

	private string keyPrefix;
}

internal sealed partial class GradientPainter
{
	public GradientPainter()
	{
	}

	/// <summary>
	/// Fills the rectangle with a two-stop gradient from the top-left vertex to the bottom-right
	/// vertex. The single GradientRect joins vertex 0 to vertex 1, and mode is passed to the native
	/// fill unchanged.
	/// </summary>
	public static bool PaintGradient(Graphics graphics, Rectangle rect, Color startColor, Color endColor, GradientPainter.DitherMode mode)
	{
		GradientFiller.GradientVertex[] vertices = new GradientFiller.GradientVertex[2];
		vertices[0] = new GradientFiller.GradientVertex(rect.X, rect.Y, startColor);
		vertices[1] = new GradientFiller.GradientVertex(rect.Right, rect.Bottom, endColor);
		GradientFiller.GradientRect[] rects = new GradientFiller.GradientRect[]
		{
			new GradientFiller.GradientRect(0U, 1U)
		};
		// The device context must be released before the Graphics is used again. The fill result
		// is kept so that it can be returned after the release.
		IntPtr hdc = graphics.GetHdc();
		bool result = GradientFiller.FillGradient(hdc, vertices, (uint)vertices.Length, rects, (uint)rects.Length, (uint)(int)mode);
		graphics.ReleaseHdc(hdc);
		return result;
	}
}

internal static class ResourceStrings
{
	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static string GetString(int id)
	{
		string result;
		// Once complete is set, the cache is never written again, so it can be read without taking
		// the lock. An unknown id then returns null.
		if (ResourceStrings.complete)
		{
			ResourceStrings.cache.TryGetValue(id, out result);
		}
		else
		{
			Dictionary<int, string> dictionary = ResourceStrings.cache;
			lock (dictionary)
			{
				string text;
				if (ResourceStrings.cache.TryGetValue(id, out text))
				{
					result = text;
				}
				else
				{
					// The reader and its header are set up only once, on the first miss under the
					// lock.
					if (ResourceStrings.reader == null)
					{
						Assembly assembly = Assembly.GetExecutingAssembly();
						ResourceStrings.rawMode = false;
						ResourceStrings.reader = new BinaryReader(assembly.GetManifestResourceStream("\u2000\u2002\u2007\u2002\u2009\u2001\u2001\u2004\u2002"));
						short sharedLength = (short)(ResourceStrings.reader.ReadInt16() ^ 29219);
						// A zero shared length means the header carries a key length instead of
						// one shared key for all strings.
						if (sharedLength == 0)
						{
							ResourceStrings.keyLength = (short)(ResourceStrings.reader.ReadInt16() ^ 32082);
						}
						else
						{
							ResourceStrings.sharedKey = ResourceStrings.reader.ReadBytes((int)sharedLength);
						}
						AssemblyName assemblyName = assembly.GetName();
						ResourceStrings.publicKeyToken = assemblyName.GetPublicKeyToken();
						// An empty public key token is treated the same as having none, which
						// turns off the token mixing step below.
						if (ResourceStrings.publicKeyToken != null && ResourceStrings.publicKeyToken.Length == 0)
						{
							ResourceStrings.publicKeyToken = null;
						}
					}
					// The id maps to a byte offset in the stream, and each entry is read from that
					// position.
					int offset = id ^ 1450932636;
					ResourceStrings.reader.BaseStream.Position = (long)offset;
					byte[] key;
					if (ResourceStrings.sharedKey != null)
					{
						key = ResourceStrings.sharedKey;
					}
					else
					{
						short currentKeyLength;
						// A key length of -1 means every entry stores its own key length ahead of
						// its data.
						if (ResourceStrings.keyLength == -1)
						{
							currentKeyLength = ((short)(ResourceStrings.reader.ReadInt16() ^ 5255 ^ offset));
						}
						else
						{
							currentKeyLength = ResourceStrings.keyLength;
						}
						if (currentKeyLength == 0)
						{
							key = null;
						}
						else
						{
							key = ResourceStrings.reader.ReadBytes((int)currentKeyLength);
						}
					}
					int length = ResourceStrings.reader.ReadInt32() ^ offset ^ 1418806181;
					// The top bit of the length marks one byte per character. It is cleared before
					// the length is used as a byte count.
					bool isAscii = (length & int.MinValue) != 0;
					if (isAscii)
					{
						length &= int.MaxValue;
					}
					byte[] data = XorCipher.Transform(key, ResourceStrings.reader.ReadBytes(length));
					// The token step runs only when a token is present and rawMode is off, or when
					// there is no token and rawMode is on.
					if ((ResourceStrings.publicKeyToken != null) != ResourceStrings.rawMode)
					{
						for (int i = 0; i < length; i++)
						{
							byte tokenByte = ResourceStrings.publicKeyToken[i & 7];
							// Rotates the token byte left by 3 bits. For example, 0x81 << 3 is
							// 0x408 and 0x81 >> 5 is 0x04; OR gives 0x40C, which truncates to the
							// byte 0x0C.
							tokenByte = (byte)((int)(tokenByte << 3) | (int)(tokenByte >> 5));
							data[i] ^= tokenByte;
						}
					}
					if (isAscii && !ResourceStrings.rawMode)
					{
						char[] chars = new char[length];
						for (int j = 0; j < length; j++)
						{
							chars[j] = (char)data[j];
						}
						text = new string(chars);
					}
					else
					{
						text = Encoding.Unicode.GetString(data, 0, data.Length);
					}
					// In rawMode the decoded text is replaced with a hex string built from the id
					// and the length.
					if (ResourceStrings.rawMode)
					{
						text = (id + length ^ 936568).ToString("X");
					}
					// Interning lets repeated lookups of the same id return one shared string
					// instance.
					text = string.Intern(text);
					ResourceStrings.cache.Add(id, text);
					// After 52 entries the reader and both keys are released, and complete
					// switches later calls onto the lock-free path.
					if (ResourceStrings.cache.Count == 52)
					{
						ResourceStrings.reader.Close();
						ResourceStrings.reader = null;
						ResourceStrings.publicKeyToken = null;
						ResourceStrings.sharedKey = null;
						ResourceStrings.complete = true;
					}
					result = text;
				}
			}
		}
		return result;
	}

	/// <summary>
	/// The capacity matches the entry count that triggers completion, so the dictionary never needs
	/// to grow.
	/// </summary>
	private static readonly Dictionary<int, string> cache = new Dictionary<int, string>(52);

	private static BinaryReader reader;

	private static byte[] sharedKey;

	private static short keyLength;

	private static bool rawMode;

	private static byte[] publicKeyToken;

	private static bool complete;
}

/// <summary>
/// Holds a bare pointer that converts to BrushHandle implicitly and back explicitly. No native
/// resource is freed here.
/// </summary>
internal struct NativeRegionHandle
{
	public static implicit operator BrushHandle(NativeRegionHandle handle)
	{
		return new BrushHandle
		{
			Value = handle.value
		};
	}

	public static explicit operator NativeRegionHandle(BrushHandle handle)
	{
		return new NativeRegionHandle
		{
			value = handle.Value
		};
	}

	private IntPtr value;
}
