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
