/*
 * Wraps a native GDI+ brush handle, tracks the latest failing status of its native calls, and
 * deletes the handle on Dispose. A failure recorded through UpdateStatus stays in lastStatus until
 * TakeStatus reads it and resets it to Ok, so several calls can run before one check.
 */
using System;
using EvreRex.MessageBox;
using BrushType = System.Int32;

internal class Brush2 :IDisposable {

	protected GdiplusStatus lastStatus;
	internal BrushHandle nativeBrush;

	public Brush2() {
		UpdateStatus(GdiplusStatus.NotImplemented);
	}
	public Brush2(BrushHandle nativeBrush,GdiplusStatus status) {
		lastStatus=status;SetNativeBrush(nativeBrush);
	}
	internal virtual Brush2 Clone() {
		BrushHandle cloneBrush=new BrushHandle();

		// The clone gets its own wrapper carrying the current status, and the caller must dispose
		// it separately from this brush.
		UpdateStatus(GdiPlus.GdipCloneBrush(nativeBrush,out cloneBrush));
			
		Brush2 newBrush=new Brush2(cloneBrush,lastStatus);
		if(newBrush==null) GdiPlus.GdipDeleteBrush(cloneBrush);

		return newBrush;
	}
	public void Dispose() {
		DisposeResources(true);
		GC.SuppressFinalize(this);
	}
	protected virtual void DisposeResources(Boolean disposing) {
		if((IntPtr)nativeBrush!=IntPtr.Zero) {
			GdiPlus.GdipDeleteBrush(nativeBrush);
			// Resetting to an empty handle makes a second Dispose skip the native delete.
			nativeBrush=new BrushHandle();
		}
	}
	private void Release() { DisposeResources(true); }
	public GdiplusStatus TakeStatus() {
		GdiplusStatus status=lastStatus;
		lastStatus=GdiplusStatus.Ok;
		return status;
	}
	private BrushType GetBrushType() {
		BrushType type=(BrushType) (-1);
		UpdateStatus(GdiPlus.GdipGetBrushType(nativeBrush,out type));
		return type;
	}
	public void SetNativeBrush(BrushHandle newBrush) {
		nativeBrush=newBrush;
	}
	/// <summary>
	/// An Ok result returns without touching lastStatus, so one later success cannot hide an
	/// earlier failure.
	/// </summary>
	protected GdiplusStatus UpdateStatus(GdiplusStatus status) {
		if(status!=GdiplusStatus.Ok) return lastStatus=status;
		return status;
	}
}
