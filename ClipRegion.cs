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
using ReadOnlyHandle = GraphicsHandle;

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
