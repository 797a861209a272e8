/*
 * Wraps a GDI+ custom line cap built from optional fill and stroke paths, and keeps the latest
 * failing status of its native calls in lastStatus.
 */
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;

internal sealed class CustomLineCap {
	internal GdiplusStatus lastStatus;
	internal CapHandle nativeCap;

	public CustomLineCap() {
		lastStatus=GdiplusStatus.Ok;
	}
	public CustomLineCap(CapHandle nativeCap,GdiplusStatus status) {
		lastStatus=status;
		SetNativeCap(nativeCap);
	}
	public CustomLineCap(VectorPath fillCap,VectorPath strokeCap,LineCap dashCap,float baseInset) {
		nativeCap=new CapHandle();

		// A missing path stays as the empty handle made by the null-string conversion, so GDI+
		// receives a zero pointer for that shape.
		LineCapHandle nativeFill=(LineCapHandle)(string)null;
		LineCapHandle nativeStroke=(LineCapHandle)(string)null;

		if(fillCap!=null) nativeFill=fillCap.Handle;
		if(strokeCap!=null) nativeStroke=strokeCap.Handle;

		// The creation status is assigned directly and replaces any earlier status.
		lastStatus=GdiPlus.GdipCreateCustomLineCap(
			nativeFill,nativeStroke,dashCap,baseInset,out nativeCap);
	}
	private void DeleteCap() {
		GdiPlus.GdipDeleteCustomLineCap(nativeCap);
	}
	private void SetNativeCap(CapHandle nativeCap) {
		this.nativeCap=nativeCap;
	}
	/// <summary>
	/// An Ok result leaves lastStatus alone, so an earlier failure is not lost.
	/// </summary>
	private GdiplusStatus UpdateStatus(GdiplusStatus nstatus) {
		if(nstatus!=GdiplusStatus.Ok) return lastStatus=nstatus;
		return nstatus;
	}

	/// <summary>
	/// Sets the built-in caps drawn at the start and end of stroked lines that use this custom cap.
	/// </summary>
	public GdiplusStatus SetStrokeCaps(LineCapStyle startCap,LineCapStyle endCap) {
		return UpdateStatus(GdiPlus.GdipSetCustomLineCapStrokeCaps(nativeCap,startCap,endCap));
	}
}
