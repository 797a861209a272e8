/*
 * Wraps one native GDI+ path handle; most methods pass that handle to GdiPlusNativeMethods and
 * route the returned status through SetStatus. SetStatus stores only failures, so lastStatus holds
 * the latest failed status until TakeStatus reads and clears it, while each method also returns
 * its own status. Rectangle, point and Offset overloads unpack their fields and forward them to
 * the coordinate overloads. The constructors create or clone the handle, and Dispose or the
 * finalizer deletes it and sets it to zero.
 */
using System;

/// <summary>
/// Summary description for GraphicPath.
/// </summary>
internal sealed class GraphicsPath : IDisposable
{
	#region "Constructors"
	
	/// <summary>
	/// GraphicsPath Constructor.
	/// </summary>
	public GraphicsPath() : this(FillMode.Alternate) {}

	/// <summary>
	/// GraphicsPath Constructor.
	/// </summary>
	public GraphicsPath(FillMode fillMode)
	{
		// The creation status goes straight into lastStatus, even when it is Ok, so TakeStatus can
		// report a failed creation at once.
		this.nativePath = default(GraphicsPathHandle);
		this.lastStatus = GdiPlusNativeMethods.GdipCreatePath(fillMode, out this.nativePath);
	}

	/// <summary>
	/// GraphicsPath Constructor.
	/// </summary>
	protected GraphicsPath(GraphicsPathHandle nativePath)
	{
		// The object takes over the given handle, and disposing it deletes that native path.
		this.lastStatus = GpStatus.Ok;
		SetNativePath(nativePath);
	}

	/// <summary>
	/// GraphicsPath Constructor.
	/// </summary>
	public GraphicsPath(GraphicsPath path)
	{
		GraphicsPathHandle clonePath = default(GraphicsPathHandle);
		// A null path throws NullReferenceException here; a failed clone is kept in lastStatus,
		// and the out handle is stored anyway.
		SetStatus(GdiPlusNativeMethods.GdipClonePath(path.nativePath, out clonePath));
		SetNativePath(clonePath);
	}
#endregion

#region "Methods"
	/// <summary>
	/// AddArc.
	/// </summary>
	public GpStatus AddArcInRect(IntRectangle rect, float startAngle, float sweepAngle)
	{ 
		// Forwards my, mz, na and nb in that order to AddArcI's first four parameters.
		return AddArcI(
			rect.my, 
			rect.mz, 
			rect.na, 
			rect.nb, 
			startAngle,
			sweepAngle);
	}

	/// <summary>
	/// AddArc.
	/// </summary>
	public GpStatus AddArcInRectF(FloatRectangle rect, float startAngle, float sweepAngle)
	{ 
		// Float counterpart of AddArcInRect: ank, anl, anm and ann go to AddArc in that order.
		return AddArc(
			rect.ank,
			rect.anl,
			rect.anm,
			rect.ann,
			startAngle,
			sweepAngle);
	}

	/// <summary>
	/// AddArc.
	/// </summary>
	public GpStatus AddArcI(
		int			x,
		int			y,
		int			width,
		int			height,
		float		startAngle,
		float		sweepAngle)
	{
		// Returns the native status unchanged; a failure is also kept in lastStatus.
		return SetStatus(GdiPlusNativeMethods.GdipAddPathArcI(
			nativePath,
			x,
			y,
			width,
			height,
			startAngle,
			sweepAngle
		));
	}

	/// <summary>
	/// AddArc.
	/// </summary>
	public GpStatus AddArc(
		float		x,
		float		y,
		float		width,
		float		height,
		float		startAngle,
		float		sweepAngle)
	{
		return SetStatus(GdiPlusNativeMethods.GdipAddPathArc(
			nativePath,
			x,
			y,
			width,
			height,
			startAngle,
			sweepAngle
			));
	}

	/// <summary>
	/// AddBezier.
	/// </summary>
	public GpStatus AddBezierPointsI(
		IntPoint	pt1, 
		IntPoint	pt2, 
		IntPoint	pt3, 
		IntPoint	pt4)
	{
		return AddBezierI( 
			pt1.uv, 
			pt1.uw, 
			pt2.uv, 
			pt2.uw, 
			pt3.uv, 
			pt3.uw,
			pt4.uv,
			pt4.uw
		);
	}

	/// <summary>
	/// AddBezier.
	/// </summary>
	public GpStatus AddBezierPoints(
		Offset	pt1, 
		Offset	pt2, 
		Offset	pt3, 
		Offset	pt4)
	{
		// The points are passed in order, so pt1 and pt4 are the curve's ends and pt2 and pt3 its
		// control points.
		return AddBezier(
			pt1.X,
			pt1.Y,
			pt2.X, 
			pt2.Y, 
			pt3.X, 
			pt3.Y,
			pt4.X, 
			pt4.Y
		);
	}

	/// <summary>
	/// AddBezier.
	/// </summary>
	public GpStatus AddBezierI(
		int			x1, 
		int			y1, 
		int			x2, 
		int			y2, 
		int			x3, 
		int			y3, 
		int			x4, 
		int			y4)
	{
		return SetStatus(GdiPlusNativeMethods.GdipAddPathBezierI(
			nativePath,
			x1, 
			y1, 
			x2, 
			y2, 
			x3, 
			y3, 
			x4, 
			y4
		));
	}

	/// <summary>
	/// AddBezier.
	/// </summary>
	public GpStatus AddBezier(
		float		x1, 
		float		y1, 
		float		x2, 
		float		y2, 
		float		x3, 
		float		y3, 
		float		x4, 
		float		y4)
	{
		return SetStatus(GdiPlusNativeMethods.GdipAddPathBezier(
			nativePath,
			x1, 
			y1, 
			x2, 
			y2, 
			x3, 
			y3, 
			x4, 
			y4
		));
	}

	/// <summary>
	/// AddBeziers.
	/// </summary>
	public GpStatus AddBeziersI(IntPoint[] points)
	{
		// Unlike AddBeziers, the full array length is sent without any check.
		return SetStatus(GdiPlusNativeMethods.GdipAddPathBeziersI(
			nativePath,
			points, 
			points.Length
		));
	}

	/// <summary>
	/// AddBeziers.
	/// </summary>
	public GpStatus AddBeziers(Offset[] points)
	{
		int length = points.Length;
		// Fewer than four points return Ok without a native call and leave lastStatus untouched.
		if (length < 4) return GpStatus.Ok;
		// The count is cut to 4 plus a multiple of 3, which is one start point and three per
		// further curve: 9 points give 9 - (5 % 3) = 7, and 11 give 11 - 1 = 10; the extra
		// trailing points are ignored.
		length -= (length - 4) % 3;
		return SetStatus(GdiPlusNativeMethods.GdipAddPathBeziers(
			nativePath,
			points, 
			length
		));
	}

	/// <summary>
	/// AddClosedCurve.
	/// </summary>
	public GpStatus AddClosedCurveI(IntPoint[] points)
	{
		// The whole array is sent, and GDI+ joins the last point back to the first.
		return SetStatus(GdiPlusNativeMethods.GdipAddPathClosedCurveI(
			nativePath,
			points, 
			points.Length
		));
	}

	/// <summary>
	/// AddClosedCurve.
	/// </summary>
	public GpStatus AddClosedCurve(Offset[] points)
	{
		return SetStatus(GdiPlusNativeMethods.GdipAddPathClosedCurve(
			nativePath,
			points, 
			points.Length
		));
	}

	/// <summary>
	/// AddClosedCurve.
	/// </summary>
	public GpStatus AddClosedCurve2I(IntPoint[] points, float tension)
	{
		// The tension is passed as given, and the whole array length is the point count.
		return SetStatus(GdiPlusNativeMethods.GdipAddPathClosedCurve2I(
			nativePath,
			points, 
			points.Length,
			tension
		));
	}

	/// <summary>
	/// AddClosedCurve.
	/// </summary>
	public GpStatus AddClosedCurve2(Offset[] points, float tension)
	{
		return SetStatus(GdiPlusNativeMethods.GdipAddPathClosedCurve2(
			nativePath,
			points, 
			points.Length,
			tension
		));
	}

	/// <summary>
	/// AddCurve.
	/// </summary>
	public GpStatus AddCurveI(IntPoint[] points)
	{
		return SetStatus(GdiPlusNativeMethods.GdipAddPathCurveI(
			nativePath,
			points, 
			points.Length
		));
	}

	/// <summary>
	/// AddCurve.
	/// </summary>
	public GpStatus AddCurve(Offset[] points)
	{
		// No tension is given here, so the native default applies; AddCurve2 passes one
		// explicitly.
		return SetStatus(GdiPlusNativeMethods.GdipAddPathCurve(
			nativePath,
			points, 
			points.Length
		));
	}

	/// <summary>
	/// AddCurve.
	/// </summary>
	public GpStatus AddCurve2I(IntPoint[] points, float tension)
	{
		return SetStatus(GdiPlusNativeMethods.GdipAddPathCurve2I(
			nativePath,
			points, 
			points.Length,
			tension
		));
	}

	/// <summary>
	/// AddCurve.
	/// </summary>
	public GpStatus AddCurve2(Offset[] points, float tension)
	{
		return SetStatus(GdiPlusNativeMethods.GdipAddPathCurve2(
			nativePath,
			points, 
			points.Length,
			tension
		));
	}

	/// <summary>
	/// AddCurve.
	/// </summary>
	public GpStatus AddCurve3I(
		IntPoint[]	points, 
		int			offset, 
		int			numberOfSegments, 
		float		tension)
	{
		// offset and numberOfSegments are not range-checked here.
		return SetStatus(GdiPlusNativeMethods.GdipAddPathCurve3I(
			nativePath,
			points, 
			points.Length, 
			offset, 
			numberOfSegments, 
			tension
		));
	}

	/// <summary>
	/// AddCurve.
	/// </summary>
	public GpStatus AddCurve3(
		Offset[]	points, 
		int			offset, 
		int			numberOfSegments, 
		float		tension)
	{
		return SetStatus(GdiPlusNativeMethods.GdipAddPathCurve3(
			nativePath,
			points, 
			points.Length, 
			offset, 
			numberOfSegments, 
			tension
		));
	}

	/// <summary>
	/// AddEllipse.
	/// </summary>
	public GpStatus AddEllipseInRectI(IntRectangle rect)
	{
		// Forwards my, mz, na and nb in that order to AddEllipseI.
		return AddEllipseI(rect.my, rect.mz, rect.na, rect.nb);
	}

	/// <summary>
	/// AddEllipse.
	/// </summary>
	public GpStatus AddEllipseInRect(FloatRectangle rect)
	{
		return AddEllipse(rect.ank, rect.anl, rect.anm, rect.ann);
	}

	/// <summary>
	/// AddEllipse.
	/// </summary>
	public GpStatus AddEllipseI(
		int			x, 
		int			y, 
		int			width, 
		int			height)
	{
		return SetStatus(GdiPlusNativeMethods.GdipAddPathEllipseI(
			nativePath,
			x, 
			y, 
			width, 
			height
		));
	}

	/// <summary>
	/// AddEllipse.
	/// </summary>
	public GpStatus AddEllipse(
		float		x, 
		float		y, 
		float		width, 
		float		height)
	{
		return SetStatus(GdiPlusNativeMethods.GdipAddPathEllipse(
			nativePath,
			x, 
			y, 
			width, 
			height
		));
	}

	/// <summary>
	/// AddLine.
	/// </summary>
	public GpStatus AddLinePointsI(IntPoint pt1, IntPoint pt2)
	{
		return AddLineI(pt1.uv, pt1.uw, 
			pt2.uv, pt2.uw);
	}

	/// <summary>
	/// AddLine.
	/// </summary>
	public GpStatus AddLinePoints(Offset pt1, Offset pt2)
	{
		return AddLine(pt1.X, pt1.Y, 
			pt2.X, pt2.Y);
	}

	/// <summary>
	/// AddLine.
	/// </summary>
	public GpStatus AddLineI(
		int		x1, 
		int		y1, 
		int		x2, 
		int		y2)
	{
		return SetStatus(GdiPlusNativeMethods.GdipAddPathLineI(
			nativePath,
			x1, 
			y1, 
			x2, 
			y2
		));
	}

	/// <summary>
	/// AddLine.
	/// </summary>
	public GpStatus AddLine(
		float		x1, 
		float		y1, 
		float		x2, 
		float		y2)
	{
		return SetStatus(GdiPlusNativeMethods.GdipAddPathLine(
			nativePath,
			x1, 
			y1, 
			x2, 
			y2
		));
	}

	/// <summary>
	/// AddLines.
	/// </summary>
	public GpStatus AddLinesI(IntPoint[] points)
	{
		// Sends the whole array, so n points add n - 1 joined segments; for example, 5 points give
		// 4.
		return SetStatus(GdiPlusNativeMethods.GdipAddPathLine2I(
			nativePath,
			points, 
			points.Length
		));
	}

	/// <summary>
	/// AddLines.
	/// </summary>
	public GpStatus AddLines(Offset[] points)
	{
		return SetStatus(GdiPlusNativeMethods.GdipAddPathLine2(
			nativePath,
			points, 
			points.Length
		));
	}

	/// <summary>
	/// AddPath.
	/// </summary>
	public GpStatus AddPath(GraphicsPath addingPath, bool connect)
	{
		GraphicsPathHandle addingNative = default(GraphicsPathHandle);
		// A null path is not rejected: a default handle goes to the native call, and its status is
		// recorded like any other.
		if (addingPath != null)
		{
			addingNative = addingPath.nativePath;
		}

		return SetStatus(GdiPlusNativeMethods.GdipAddPathPath(
			nativePath,
			addingNative,
			connect
		));
	}

	/// <summary>
	/// AddPie.
	/// </summary>
	public GpStatus AddPieInRectI(
		IntRectangle	rect, 
		float		startAngle, 
		float		sweepAngle)
	{
		return AddPieI(rect.my, rect.mz, 
			rect.na, rect.nb, startAngle, 
			sweepAngle);
	}

	/// <summary>
	/// AddPie.
	/// </summary>
	public GpStatus AddPieInRect(
		FloatRectangle	rect, 
		float		startAngle, 
		float		sweepAngle)
	{
		return AddPie(rect.ank, rect.anl, 
			rect.anm, rect.ann, startAngle, 
			sweepAngle);
	}

	/// <summary>
	/// AddPie.
	/// </summary>
	public GpStatus AddPieI(
		int			x, 
		int			y, 
		int			width, 
		int			height,
		float		startAngle, 
		float		sweepAngle)
	{
		return SetStatus(GdiPlusNativeMethods.GdipAddPathPieI(
			nativePath,
			x, 
			y, 
			width, 
			height, 
			startAngle, 
			sweepAngle
		));
	}

	/// <summary>
	/// AddPie.
	/// </summary>
	public GpStatus AddPie(
		float		x, 
		float		y, 
		float		width, 
		float		height,
		float		startAngle, 
		float		sweepAngle)
	{
		return SetStatus(GdiPlusNativeMethods.GdipAddPathPie(
			nativePath,
			x, 
			y, 
			width, 
			height, 
			startAngle, 
			sweepAngle
		));
	}

	/// <summary>
	/// AddPolygon.
	/// </summary>
	public GpStatus AddPolygonI(IntPoint[] points)
	{
		// The native call closes the polygon, so the points need not repeat the first one.
		return SetStatus(GdiPlusNativeMethods.GdipAddPathPolygonI(
			nativePath,
			points, 
			points.Length
		));
	}

	/// <summary>
	/// AddPolygon.
	/// </summary>
	public GpStatus AddPolygon(Offset[] points)
	{
		return SetStatus(GdiPlusNativeMethods.GdipAddPathPolygon(
			nativePath,
			points, 
			points.Length
		));
	}

	/// <summary>
	/// AddRectangle.
	/// </summary>
	public GpStatus AddRectangleAsPolygon(FloatRectangle rect)
	{
		Offset[] ptArray = new Offset[4];

		// With ank 10, anl 20, anm 30 and ann 40 the corners are (10, 20), (10, 60), (40, 60) and
		// (40, 20), in that order.
		ptArray[0] = new Offset(rect.ank, rect.anl);
		ptArray[1] = new Offset(rect.ank, rect.anl + rect.ann);
		ptArray[2] = new Offset(rect.ank + rect.anm, rect.anl + rect.ann);
		ptArray[3] = new Offset(rect.ank + rect.anm, rect.anl);

		Offset[] pts = ptArray;
		// The count is the literal 4, which matches ptArray.
		return SetStatus(GdiPlusNativeMethods.GdipAddPathPolygon(nativePath, pts, 4));
	}

	/// <summary>
	/// AddRectangles.
	/// </summary>
	public GpStatus AddRectanglesI(IntRectangle[] rects)
	{
		// Each rectangle becomes its own closed figure, and the whole array length is the count.
		return SetStatus(GdiPlusNativeMethods.GdipAddPathRectanglesI(
			nativePath,
			rects, 
			rects.Length
		));
	}

	/// <summary>
	/// AddRectangles.
	/// </summary>
	public GpStatus AddRectangles(FloatRectangle[] rects)
	{
		return SetStatus(GdiPlusNativeMethods.GdipAddPathRectangles(
			nativePath,
			rects, 
			rects.Length
		));
	}

	/// <summary>
	/// Reset.
	/// </summary>
	public void RecreatePath()
	{
		// Unlike ClearPath, this puts a new native path with Alternate fill mode in place, so any
		// mode set earlier is lost, and the status of neither call reaches lastStatus.
		GdiPlusNativeMethods.GdipDeletePath(nativePath);
		GdiPlusNativeMethods.GdipCreatePath(FillMode.Alternate, out nativePath);
	}

	/// <summary>
	/// ClearMarkers.
	/// </summary>
	public GpStatus ClearMarkers()
	{
		return SetStatus(GdiPlusNativeMethods.GdipClearPathMarkers(nativePath));
	}

	/// <summary>
	/// GraphicsPath.Clone.
	/// </summary>
	public GraphicsPath Clone()
	{
		GraphicsPathHandle clonePath = default(GraphicsPathHandle);
		// A failed clone is recorded on this path's lastStatus, not on the returned object, whose
		// protected constructor starts it at Ok.
		SetStatus(GdiPlusNativeMethods.GdipClonePath(nativePath, out clonePath));
		return new GraphicsPath(clonePath);
	}

	/// <summary>
	/// CloseAllFigures.
	/// </summary>
	public GpStatus CloseAllFigures()
	{
		return SetStatus(GdiPlusNativeMethods.GdipClosePathFigures(nativePath));
	}

	/// <summary>
	/// CloseFigure.
	/// </summary>
	public GpStatus CloseFigure()
	{
		// Closes only the current figure, while CloseAllFigures closes every figure in the path.
		return SetStatus(GdiPlusNativeMethods.GdipClosePathFigure(nativePath));
	}

	/// <summary>
	/// GraphicsPath.Dispose.
	/// </summary>
	public void Dispose()
	{
		this.ReleaseNativePath(true);
		// The handle is already deleted at this point, so the finalizer has nothing left to do and
		// is suppressed.
		System.GC.SuppressFinalize(this);
	}

	/// <summary>
	/// GraphicsPath.Dispose.
	/// </summary>
	protected void ReleaseNativePath(bool disposing)
	{
		if ((IntPtr)this.nativePath != IntPtr.Zero)
		{
			GdiPlusNativeMethods.GdipDeletePath(nativePath);
			// Zeroing the handle makes a second Dispose or a later finalizer skip the delete.
			this.nativePath = default(GraphicsPathHandle);
		}
	}

	~GraphicsPath()
	{
		// Takes the same path as Dispose; ReleaseNativePath does not read the disposing flag.
		ReleaseNativePath(true);
	}

	/// <summary>
	/// Flatten.
	/// </summary>
	public GpStatus Flatten(
		TransformMatrix	matrix, 
		float		flatness)
	{
		NativeHandle2 nativeMatrix = new NativeHandle2();

		// A null matrix leaves the zeroed default handle, which is passed to the native call as
		// is.
		if (matrix != null)
		{
			nativeMatrix = matrix.aoy;
		}

		return SetStatus(GdiPlusNativeMethods.GdipFlattenPath(
			nativePath, nativeMatrix, flatness));
	}

	/// <summary>
	/// GraphicsPath.FillMode.
	/// </summary>
	public FillMode GetFillMode()
	{
		FillMode _fillMode = FillMode.Alternate;
		// The mode is returned even when the call fails; use TakeStatus to tell a failure apart.
		SetStatus(GdiPlusNativeMethods.GdipGetPathFillMode(nativePath, out _fillMode));
		return _fillMode;
	}

	/// <summary>
	/// GraphicsPath.GetLastPoint.
	/// </summary>
	public GpStatus GetLastPoint(out Offset pt)
	{
		// pt is written by the native call, and the call's status is returned.
		return SetStatus(GdiPlusNativeMethods.GdipGetPathLastPoint(nativePath, out pt));
	}

	/// <summary>
	/// GraphicsPath.GetLastStatus.
	/// </summary>
	public GpStatus TakeStatus()
	{
		GpStatus _status = lastStatus;
		// Reading the status clears it, so a second call returns Ok until another failure occurs.
		lastStatus = GpStatus.Ok;
		return (_status);
	}

	/// <summary>
	/// GraphicsPath.GetPathData.
	/// </summary>
	public GpStatus GetPointsI(IntPoint[] pools)
	{
		// The array's own length is sent as its capacity, so size it first, for example from
		// GetPointCount.
		return SetStatus(GdiPlusNativeMethods.GdipGetPathPointsI(nativePath, pools, pools.Length));
	}

	/// <summary>
	/// GraphicsPath.GetPathData.
	/// </summary>
	public GpStatus GetPoints(Offset[] pools)
	{
		return SetStatus(GdiPlusNativeMethods.GdipGetPathPoints(nativePath, pools, pools.Length));
	}

	/// <summary>
	/// PathPointTypes.
	/// </summary>
	public GpStatus GetPathTypes(byte[] types)
	{
		// types.Length is the capacity, as with the point getters.
		return SetStatus(GdiPlusNativeMethods.GdipGetPathTypes(nativePath, types, types.Length));
	}

	/// <summary>
	/// GraphicsPath.PointCount.
	/// </summary>
	public int GetPointCount()
	{
		int _dataCount = 0;
		// The count is returned directly, and a failed query shows only through lastStatus.
		SetStatus(GdiPlusNativeMethods.GdipGetPointCount(nativePath, out _dataCount));
		return _dataCount;
	}

	/// <summary>
	/// IsOutlineVisible.
	/// </summary>
	public bool IsOutlineVisiblePointI(IntPoint point, PenHandle pen, GraphicsHandle graphics)
	{
		return IsOutlineVisibleCore(point.uv, point.uw, 
			pen, graphics);
	}

	/// <summary>
	/// IsOutlineVisible.
	/// </summary>
	public bool IsOutlineVisiblePoint(Offset point, PenHandle pen, GraphicsHandle graphics)
	{
		// Forwards Offset's X and Y to IsOutlineVisibleCore with the same pen and graphics.
		return IsOutlineVisibleCore(point.X, point.Y, 
			pen, graphics);
	}

	/// <summary>
	/// IsOutlineVisible.
	/// </summary>
	public bool IsOutlineVisibleCore(
		float		x, 
		float		y, 
		PenHandle pen, 
		GraphicsHandle graphics)
	{
		bool _boolean = false;
		// The fields of pen and graphics are read here, so either being null throws
		// NullReferenceException before the native call.
		SetStatus(GdiPlusNativeMethods.GdipIsOutlineVisiblePathPoint(
			nativePath,
			x, 
			y, 
			pen.ajn, 
			graphics.wf, 
			out _boolean
		));
		return _boolean;
	}

	/// <summary>
	/// IsVisible.
	/// </summary>
	public bool IsVisiblePointI(IntPoint point, GraphicsHandle graphics)
	{
		// Forwards to the int overload, whose status is not recorded.
		return IsVisibleCoreI(point.uv, point.uw, 
			graphics);
	}

	/// <summary>
	/// IsVisible.
	/// </summary>
	public bool IsVisiblePoint(Offset point, GraphicsHandle graphics)
	{
		return IsVisibleCore(point.X, point.Y, 
			graphics);
	}

	/// <summary>
	/// IsVisible.
	/// </summary>
	public bool IsVisibleCoreI(
		int		x, 
		int		y, 
		GraphicsHandle graphics)
	{
		bool _boolean = false;
		// Unlike IsVisibleCore, this status is not passed to SetStatus, so a failure leaves
		// lastStatus unchanged.
		GdiPlusNativeMethods.GdipIsVisiblePathPoint(
			nativePath,
			x, 
			y, 
			graphics.wf, 
			out _boolean
		);
		return _boolean;
	}

	/// <summary>
	/// IsVisible.
	/// </summary>
	public bool IsVisibleCore(
		float		x, 
		float		y, 
		GraphicsHandle graphics)
	{
		bool _boolean = false;
		SetStatus(GdiPlusNativeMethods.GdipIsVisiblePathPoint(
			nativePath,
			x, 
			y, 
			graphics.wf, 
			out _boolean
		));
		return _boolean;
	}

	/// <summary>
	/// GraphicsPath.Outline.
	/// </summary>
	public GpStatus GetWindingModeOutline(
		TransformMatrix	matrix, 
		float		flatness)
	{
		NativeHandle2 nativeMatrix = new NativeHandle2();

		if (matrix != null)
		{
			nativeMatrix = matrix.aoy;
		}

		// As in Flatten, a null matrix passes the zeroed default handle.
		return SetStatus(GdiPlusNativeMethods.GdipWindingModeOutline(
			nativePath, 
			nativeMatrix, 
			flatness
		));
	}

	/// <summary>
	/// GraphicsPath.Reset.
	/// </summary>
	public GpStatus ClearPath()
	{
		// Empties the path but keeps the same native handle.
		return SetStatus(GdiPlusNativeMethods.GdipResetPath(nativePath));
	}

	/// <summary>
	/// GraphicsPath.Reverse.
	/// </summary>
	public GpStatus ReversePath()
	{
		return SetStatus(GdiPlusNativeMethods.GdipReversePath(nativePath));
	}

	/// <summary>
	/// GraphicsPath.FillMode.
	/// </summary>
	public GpStatus SetFillMode(FillMode fillMode)
	{
		// The native path keeps the new mode, and GetFillMode reads it back, but RecreatePath
		// resets it to Alternate.
		return SetStatus(GdiPlusNativeMethods.GdipSetPathFillMode(nativePath, fillMode));
	}

	/// <summary>
	/// GraphicsPath.SetMarkers.
	/// </summary>
	public GpStatus SetMarker()
	{
		// A marker splits the path into sections, and ClearMarkers removes them all.
		return SetStatus(GdiPlusNativeMethods.GdipSetPathMarker(nativePath));
	}
    /// <summary>
    /// Only assigns the field and does not delete a handle already held; in this class only the
    /// constructors call it.
    /// </summary>
    private void SetNativePath(GraphicsPathHandle newNative)
	{
        nativePath = newNative;
	}
	/// <summary>
	/// Check Gdiplus return status
	/// </summary>
	private GpStatus SetStatus(GpStatus nativeStatus)
	{
		// An Ok status leaves lastStatus alone, so an earlier failure survives later successes
		// until TakeStatus clears it.
		if (nativeStatus != GpStatus.Ok)
		{
			return lastStatus = nativeStatus;
		}
		return nativeStatus;
	}

	/// <summary>
	/// GraphicsPath.StartFigure.
	/// </summary>
	public GpStatus StartFigure()
	{
		// Starts a new figure without closing the current one, so the next shape added is not
		// joined to it.
		return SetStatus(GdiPlusNativeMethods.GdipStartPathFigure(nativePath));
	}

    public GpStatus WarpPath(Offset[] destPoints, FloatRectangle srcRect, TransformMatrix matrix, WarpMode warpMode, float flatness)
    {
        NativeHandle2    nativeMatrix = new NativeHandle2();    // Memset to 0 implicitly

        if (matrix != null)
        {
            nativeMatrix = matrix.aoy;
        }

        // destPoints.Length is the destination point count, and the srcRect fields follow in the
        // order ank, anl, anm, ann.
        return (
                SetStatus(GdiPlusNativeMethods.GdipWarpPath(
                             this.nativePath,
                             nativeMatrix,
                             destPoints,
                             destPoints.Length,
                             srcRect.ank,
                             srcRect.anl,
                             srcRect.anm,
                             srcRect.ann,
                             warpMode,
                             flatness)
                         )
               );
    }

    public GpStatus WidenPath(PenHandle pen, TransformMatrix matrix, float flatness)
    {
        NativeHandle2    nativeMatrix            = new NativeHandle2();    // Memset to 0 implicitly

        if (matrix != null)
        {
            nativeMatrix = matrix.aoy;
        }

        // The pen's handle field is read here, so a null pen throws NullReferenceException.
        return (
                    SetStatus(GdiPlusNativeMethods.GdipWidenPath(
                        nativePath,
                        pen.ajn,
                        nativeMatrix,
                        flatness
                    )
                )
               );
    }
#endregion

#region "Class Variables"
	/// <summary>
	/// Native path pointer
	/// </summary>
	internal GraphicsPathHandle nativePath;

    /// <summary>
	/// Status of last failed Gdiplus operation
	/// </summary>
	protected GpStatus lastStatus;
#endregion

}
