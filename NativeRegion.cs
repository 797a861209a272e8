/// <summary>
/// Wraps one GDI+ region handle held in nativeRegion. The constructors create the native region
/// from nothing, a rectangle, serialized region data, a path or a GDI region, or adopt a handle
/// that already exists. The finalizer deletes it. Union, Intersect, Exclude, Xor and Complement
/// each call one GDI+ combine function with a CombineMode and change the region in place. The query
/// methods read bounds, data, scans and hit tests. Native results land in m_lastResult, either
/// directly from the constructors or through SetStatus, except in FromHrgn and the finalizer, and
/// GetLastStatus reads the value and resets it to Ok.
/// </summary>
internal sealed class NativeRegion
{  
	/// <summary>
	/// Status of the most recent recorded native call, success included. The constructor that
	/// adopts a handle leaves it at its default value.
	/// </summary>
	private GpStatus m_lastResult;
	internal NativeSurfaceHandle nativeRegion;

	private NativeRegion()
	{
		// This local shadows the field of the same name. The new handle reaches the field only
		// through SetNativeRegion below, and the other creating constructors follow the same
		// pattern.
		NativeSurfaceHandle nativeRegion = default(NativeSurfaceHandle);
		// The creation status is written straight to m_lastResult instead of through SetStatus,
		// which has the same effect.
		m_lastResult = GdiPlusNativeMethods.GdipCreateRegion(out nativeRegion);
		SetNativeRegion(nativeRegion);
	}

	private NativeRegion(IntRectangle rect)
	{
		NativeSurfaceHandle nativeRegion = default(NativeSurfaceHandle);
		m_lastResult = GdiPlusNativeMethods.GdipCreateRegionRectI(ref rect, out nativeRegion);
		SetNativeRegion(nativeRegion);
	}

	private NativeRegion(FloatRectangle rect)
	{
		NativeSurfaceHandle nativeRegion = default(NativeSurfaceHandle);
		m_lastResult = GdiPlusNativeMethods.GdipCreateRegionRect(ref rect, out nativeRegion);
		SetNativeRegion(nativeRegion);
	}

	/// <summary>
	/// Adopts an existing native handle as is, so this object's finalizer will later delete it.
	/// Clone and FromHrgn use this to hand over handles they have just created.
	/// </summary>
	private NativeRegion(NativeSurfaceHandle nativeRegion)
	{
		SetNativeRegion(nativeRegion);
	}

	private NativeRegion(byte[] RegionData)
	{
		NativeSurfaceHandle nativeRegion = default(NativeSurfaceHandle);
		// The full array length is passed as the data size. A null array throws at
		// RegionData.Length before any native call.
		m_lastResult = GdiPlusNativeMethods.GdipCreateRegionRgnData(RegionData, RegionData.Length , out nativeRegion);
		SetNativeRegion(nativeRegion);
	}

	private NativeRegion(GraphicsPath path)
	{
		NativeSurfaceHandle nativeRegion = default(NativeSurfaceHandle);
		m_lastResult = GdiPlusNativeMethods.GdipCreateRegionPath(path.nativePath, out nativeRegion);
		SetNativeRegion(nativeRegion);
	}

	private NativeRegion(NativeHrgn hRegion)
	{
		NativeSurfaceHandle nativeRegion = default(NativeSurfaceHandle);
		m_lastResult = GdiPlusNativeMethods.GdipCreateRegionHrgn(hRegion, out nativeRegion);
		SetNativeRegion(nativeRegion);
	}
	
	private NativeRegion Clone()
	{
		NativeSurfaceHandle cloneRegion = default(NativeSurfaceHandle);

		// The clone call's status is recorded on this object, not on the copy.
		SetStatus(GdiPlusNativeMethods.GdipCloneRegion(nativeRegion, out cloneRegion));

		// The new object owns the copied handle and deletes it in its own finalizer, so source and
		// copy never share one handle.
		return new NativeRegion(cloneRegion);
	}

	#region Complement(IntRectangle rect)
	/// <summary>
	/// Заменяет текущий регион частью указанного, не входящей в текущий регион
	/// </summary>
	/// <param name="rect">Прямоугольник для дополнения.</param>
	/// <returns>Статус GDI+.</returns>
	private GpStatus Complement(IntRectangle rect)
	{
		return SetStatus(GdiPlusNativeMethods.GdipCombineRegionRectI(nativeRegion, ref rect, CombineMode.Complement));
	}

	/// <summary>
	/// Заменяет текущий регион частью указанного, не входящей в текущий регион
	/// </summary>
	/// <param name="rect">Прямоугольник для дополнения.</param>
	/// <returns>Статус GDI+.</returns>
	private GpStatus Complement(FloatRectangle rect)
	{
		return SetStatus(GdiPlusNativeMethods.GdipCombineRegionRect(nativeRegion, ref rect, CombineMode.Complement));
	}

	/// <summary>
	/// Заменяет текущий регион частью указанного, не входящей в текущий регион
	/// </summary>
	/// <param name="path">Path для дополнения.</param>
	/// <returns>Статус GDI+.</returns>
	private GpStatus Complement(GraphicsPath path)
	{
		return SetStatus(GdiPlusNativeMethods.GdipCombineRegionPath(nativeRegion, path.nativePath, CombineMode.Complement));
	}

	/// <summary>
	/// Заменяет текущий регион частью указанного, не входящей в текущий регион
	/// </summary>
	/// <param name="region">Регион для дополнения.</param>
	/// <returns>Статус GDI+.</returns>
	private GpStatus Complement(NativeRegion region)
	{
		return SetStatus(GdiPlusNativeMethods.GdipCombineRegionRegion(nativeRegion, region.nativeRegion, CombineMode.Complement));
	}
	#endregion // Complement(IntRectangle rect)

	/// <summary>
	/// graphics supplies the device context GDI+ uses for the comparison. Unlike IsVisible, it must
	/// not be null here, because m_nativeGraphics is read from it directly.
	/// </summary>
	private bool Equals(NativeRegion region, GraphicsHandle graphics)
	{
		bool isEqual = false;
		SetStatus(GdiPlusNativeMethods.GdipIsEqualRegion(nativeRegion, region.nativeRegion, graphics.m_nativeGraphics, out isEqual));
		return isEqual;
	}

	#region Exclude(IntRectangle rect) - Исключения регинона
	/// <summary>
	/// Exclude is the reverse of Complement: it keeps the part of the current region that lies
	/// outside the argument.
	/// </summary>
	private GpStatus Exclude(IntRectangle rect)
	{
		return SetStatus(GdiPlusNativeMethods.GdipCombineRegionRectI(nativeRegion, ref rect, CombineMode.Exclude));
	}

	private GpStatus Exclude(FloatRectangle rect)
	{
		return SetStatus(GdiPlusNativeMethods.GdipCombineRegionRect(nativeRegion, ref rect, CombineMode.Exclude));
	}

	private GpStatus Exclude(GraphicsPath path)
	{
		return SetStatus(GdiPlusNativeMethods.GdipCombineRegionPath(nativeRegion, path.nativePath, CombineMode.Exclude));
	}

	private GpStatus Exclude(NativeRegion region)
	{
		return SetStatus(GdiPlusNativeMethods.GdipCombineRegionRegion(nativeRegion, region.nativeRegion, CombineMode.Exclude));
	}
	#endregion // Exclude(IntRectangle rect) - Исключения регинона

	/// <summary>
	/// No other member releases the native region, so the handle lives until this object is
	/// collected.
	/// </summary>
	~NativeRegion()
	{
		GdiPlusNativeMethods.GdipDeleteRegion(nativeRegion);
	}

	#region FromHrgn()
	private NativeRegion FromHrgn(NativeHrgn hrgn)
	{
		NativeSurfaceHandle region = default(NativeSurfaceHandle);
		// If the conversion fails, nothing is wrapped and null is returned. Unlike the NativeHrgn
		// constructor, this path does not store the failure status on any instance.
		if (GdiPlusNativeMethods.GdipCreateRegionHrgn(hrgn, out region) != GpStatus.Ok)
		{
			return null;
		}
		NativeRegion tmp = new NativeRegion(region);

		if (tmp == null)
		{
			GdiPlusNativeMethods.GdipDeleteRegion(region);
		}
		return tmp;
	}

	#endregion // FromHrgn()

	#region GetBounds(out IntRectangle bounds, GraphicsHandle graphics), GetBounds(out FloatRectangle bounds, GraphicsHandle graphics) 
	/// <summary>
	/// The bounds are measured in the coordinate space of graphics, which must not be null.
	/// </summary>
	private GpStatus GetBounds(out IntRectangle bounds, GraphicsHandle graphics)
	{
		return SetStatus(GdiPlusNativeMethods.GdipGetRegionBoundsI(nativeRegion, graphics.m_nativeGraphics, out bounds));
	}

	private GpStatus GetBounds(out FloatRectangle bounds, GraphicsHandle graphics)
	{
		return SetStatus(GdiPlusNativeMethods.GdipGetRegionBounds(nativeRegion, graphics.m_nativeGraphics, out bounds));
	}
	#endregion // GetBounds(out IntRectangle bounds, GraphicsHandle graphics), GetBounds(out FloatRectangle bounds, GraphicsHandle graphics) 

	/// <summary>
	/// Call GetDataSize first, allocate a byte array of that size, then pass it here. The array
	/// length is given to GDI+ as the buffer capacity, and sizeFilled receives the number of bytes
	/// written.
	/// </summary>
	private GpStatus GetData(byte[] RegionData, out uint sizeFilled)
	{
		return SetStatus(
			GdiPlusNativeMethods.GdipGetRegionData(nativeRegion, RegionData, (uint)RegionData.Length, out sizeFilled)
		);
	}

	private uint GetDataSize()
	{
		uint bufferSize = 0;
		// A failure is recorded in m_lastResult, so check GetLastStatus before trusting the
		// returned size.
		SetStatus(GdiPlusNativeMethods.GdipGetRegionDataSize(nativeRegion, out bufferSize));
		return bufferSize;
	}

	private NativeHrgn GetHRgn(GraphicsHandle graphics)
	{
		NativeHrgn region;
		SetStatus(GdiPlusNativeMethods.GdipGetRegionHRgn(nativeRegion, graphics.m_nativeGraphics, out region));
		return region;
	}

	private GpStatus GetLastStatus()
	{
		// Reading the status also resets it to Ok, so a second call made right after returns Ok.
		GpStatus lastResult = m_lastResult;
		m_lastResult = GpStatus.Ok;
		return lastResult;
	}

	private GpStatus GetRegionScans(TransformMatrix matrix, IntRectangle[] rects, out int count)
	{
		// count enters as the array's capacity and, through ref, comes back as the number of
		// rectangles GDI+ wrote. For example, an array of 10 with a region made of 4 scans returns
		// count 4. Size the array first with GetRegionScansCount using the same matrix.
		count = rects.Length;
		return SetStatus(GdiPlusNativeMethods.GdipGetRegionScansI(nativeRegion, rects, ref count, matrix.m_nativeMatrix));
	}

	private GpStatus GetRegionScans(TransformMatrix matrix, FloatRectangle[] rects, out int count)
	{
		count = rects.Length;
		// Same capacity-in, count-out contract as the integer overload, with floating-point
		// rectangles.
		return SetStatus(GdiPlusNativeMethods.GdipGetRegionScans(nativeRegion, rects, ref count, matrix.m_nativeMatrix));
	}

	private uint GetRegionScansCount(TransformMatrix matrix)
	{
		uint count = 0;
		// The matrix is applied before the region is split into scans, so the count depends on it.
		// Pass the same matrix to GetRegionScans.
		SetStatus(GdiPlusNativeMethods.GdipGetRegionScansCount(nativeRegion, out count, matrix.m_nativeMatrix));
		return count;
	}

	private GpStatus Intersect(IntRectangle rect)
	{
		return SetStatus(GdiPlusNativeMethods.GdipCombineRegionRectI(nativeRegion, ref rect, CombineMode.Intersect));
	}

	private GpStatus Intersect(FloatRectangle rect)
	{
		return SetStatus(GdiPlusNativeMethods.GdipCombineRegionRect(nativeRegion, ref rect, CombineMode.Intersect));
	}

	private GpStatus Intersect(GraphicsPath path)
	{
		return SetStatus(GdiPlusNativeMethods.GdipCombineRegionPath(nativeRegion, path.nativePath, CombineMode.Intersect));
	}

	private GpStatus Intersect(NativeRegion region)
	{
		return SetStatus(GdiPlusNativeMethods.GdipCombineRegionRegion(nativeRegion, region.nativeRegion, CombineMode.Intersect));
	}

	private bool IsEmpty(GraphicsHandle graphics)
	{
		bool isEmpty = false;
		// As with IsInfinite, graphics is read directly and must not be null.
		SetStatus(GdiPlusNativeMethods.GdipIsEmptyRegion(nativeRegion, graphics.m_nativeGraphics, out isEmpty));
		return isEmpty;
	}

	private bool IsInfinite(GraphicsHandle graphics)
	{
		bool isInfinite = false;
		SetStatus(GdiPlusNativeMethods.GdipIsInfiniteRegion(nativeRegion, graphics.m_nativeGraphics, out isInfinite));
		return isInfinite;
	}

	private bool IsVisible(IntPoint point, GraphicsHandle graphics)
	{
		bool isVisible = false;
		// When graphics is null, a default handle value is passed instead of reading its field.
		// The four IsVisible overloads therefore accept a null graphics, unlike Equals, GetBounds,
		// IsEmpty, IsInfinite and GetHRgn.
		SetStatus(
			GdiPlusNativeMethods.GdipIsVisibleRegionPointI(
				nativeRegion,
				point.X,
				point.Y,
				graphics != null ? graphics.m_nativeGraphics : default(BrushHandle),
				out isVisible
			)
		);
		return isVisible;
	}

	private bool IsVisible(Offset point, GraphicsHandle graphics)
	{
		bool isVisible = false;
		SetStatus(
			GdiPlusNativeMethods.GdipIsVisibleRegionPoint(
				nativeRegion,
				point.X,
				point.Y,
				graphics != null ? graphics.m_nativeGraphics : default(BrushHandle),
				out isVisible
			)
		);
		return isVisible;
	}

	private bool IsVisible(IntRectangle rect, GraphicsHandle graphics)
	{
		bool isVisible = false;
		SetStatus(
			GdiPlusNativeMethods.GdipIsVisibleRegionRectI(
				nativeRegion,
				rect.Left,
				rect.Top,
				rect.Width,
				rect.Height,
				graphics != null ? graphics.m_nativeGraphics : default(BrushHandle),
				out isVisible
			)
		);
		return isVisible;
	}

	private bool IsVisible(FloatRectangle rect, GraphicsHandle graphics)
	{
		bool isVisible = false;
		SetStatus(
			GdiPlusNativeMethods.GdipIsVisibleRegionRect(
				nativeRegion,
				rect.X,
				rect.Y,
				rect.Width,
				rect.Height,
				graphics != null ? graphics.m_nativeGraphics : default(BrushHandle),
				out isVisible
			)
		);
		return isVisible;
	}

	private GpStatus MakeEmpty()
	{
		// MakeEmpty and MakeInfinite reset the region's shape in place, and the handle stays the
		// same.
		return SetStatus(GdiPlusNativeMethods.GdipSetEmpty(nativeRegion));
	}

	private GpStatus MakeInfinite()
	{
		return SetStatus(GdiPlusNativeMethods.GdipSetInfinite(nativeRegion));
	}

	private void SetNativeRegion(NativeSurfaceHandle nativeRegion)
	{
		this.nativeRegion = nativeRegion;
	}

	/// <summary>
	/// Unlike BrushBase.SetStatus, success is stored too. m_lastResult therefore reflects the
	/// latest recorded call, not the latest failure, and a later Ok hides an earlier error unless
	/// GetLastStatus is read in between.
	/// </summary>
	private GpStatus SetStatus(GpStatus lfStatus)
	{
		m_lastResult = lfStatus;
		return lfStatus;
	}

	private GpStatus Translate(int newX, int newY)
	{
		// Shifts the region by newX and newY relative to where it is now, despite the parameter
		// names. It does not move the region to that position.
		return SetStatus(GdiPlusNativeMethods.GdipTranslateRegionI(nativeRegion, newX, newY));
	}

	private GpStatus Translate(float newX, float newY)
	{
		return SetStatus(GdiPlusNativeMethods.GdipTranslateRegion(nativeRegion, newX, newY));
	}

	/// <summary>
	/// Union, like every combine method here, overwrites this region. Combine into a Clone when the
	/// original shape must be kept.
	/// </summary>
	private GpStatus Union(IntRectangle rect)
	{
		return SetStatus(GdiPlusNativeMethods.GdipCombineRegionRectI(nativeRegion, ref rect, CombineMode.Union));
	}

	private GpStatus Union(FloatRectangle rect)
	{
		return SetStatus(GdiPlusNativeMethods.GdipCombineRegionRect(nativeRegion, ref rect, CombineMode.Union));
	}

	private GpStatus Union(GraphicsPath path)
	{
		return SetStatus(GdiPlusNativeMethods.GdipCombineRegionPath(nativeRegion, path.nativePath, CombineMode.Union));
	}

	private GpStatus Union(NativeRegion region)
	{
		return SetStatus(GdiPlusNativeMethods.GdipCombineRegionRegion(nativeRegion, region.nativeRegion, CombineMode.Union));
	}

	private GpStatus Xor(IntRectangle rect)
	{
		// Xor keeps only the areas covered by exactly one of the two shapes.
		return SetStatus(GdiPlusNativeMethods.GdipCombineRegionRectI(nativeRegion, ref rect, CombineMode.Xor));
	}

	private GpStatus Xor(FloatRectangle rect)
	{
		return SetStatus(GdiPlusNativeMethods.GdipCombineRegionRect(nativeRegion, ref rect, CombineMode.Xor));
	}

	private GpStatus Xor(GraphicsPath path)
	{
		return SetStatus(GdiPlusNativeMethods.GdipCombineRegionPath(nativeRegion, path.nativePath, CombineMode.Xor));
	}

	private GpStatus Xor(NativeRegion region)
	{
		return SetStatus(GdiPlusNativeMethods.GdipCombineRegionRegion(nativeRegion, region.nativeRegion, CombineMode.Xor));
	}
}
