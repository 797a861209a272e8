/*
 * Wraps a GDI+ 3x2 affine matrix handle that starts as identity, from six elements, or from a
 * rectangle mapped onto points, and reads or writes its elements. Like the brush wrappers, it
 * keeps the latest failing status in lastStatus until TakeStatus clears it.
 */
using EvreRex.MessageBox;

internal sealed class Matrix {
	protected GdiplusStatus lastStatus;
	internal MatrixHandle nativeMatrix;

	private Matrix() {
		MatrixHandle matrix;

		this.lastStatus=GdiPlus.GdipCreateMatrix(out matrix);
		SetNativeMatrix(matrix);
	}
	protected Matrix(MatrixHandle nativeMatrix) {
		this.lastStatus=GdiplusStatus.Ok;
		SetNativeMatrix(nativeMatrix);
	}
	private Matrix(Matrix matrix) {
		float[] m=new float[6];

		matrix.GetElements(m);
		SetElements(m[0],m[1],m[2],m[3],m[4],m[5]);
	}
	/// <summary>
	/// GDI+ builds the transform that maps the rectangle onto the parallelogram whose first three
	/// dest points are the images of the upper-left, upper-right and lower-left corners.
	/// </summary>
	private Matrix(Bounds rect,FloatPoint[] dest) {
		MatrixHandle matrix;

		lastStatus=GdiPlus.GdipCreateMatrix3(rect,dest,out matrix);
		SetNativeMatrix(matrix);
	}
	private Matrix(float m11,float m12,float m21,float m22,float dx,float dy) {
		MatrixHandle matrix;

		lastStatus=GdiPlus.GdipCreateMatrix2(m11,m12,m21,m22,dx,dy,out matrix);
		SetNativeMatrix(matrix);
	}

	/// <summary>
	/// Compares all six elements with exact float equality, so matrices that differ only by
	/// rounding are unequal.
	/// </summary>
	private bool IsEqual(Matrix matrix) {
		float[] m1=new float[6];
		float[] m2=new float[6];

		GetElements(m1);
		matrix.GetElements(m2);

		for(int i=0; i<6; i++) 
			if(m1[i]!=m2[i]) return false;

		return true;
	}
	private void DeleteMatrix() {
		GdiPlus.GdipDeleteMatrix(nativeMatrix);
	}
	/// <summary>
	/// m must hold at least six floats, filled in the order m11, m12, m21, m22, dx, dy.
	/// </summary>
	private GdiplusStatus GetElements(float[] m) {
		return UpdateStatus(GdiPlus.GdipGetMatrixElements(nativeMatrix,m));
	}
	private GdiplusStatus TakeStatus() {
		GdiplusStatus status=lastStatus;
		lastStatus=GdiplusStatus.Ok;
		return status;
	}
	/// <summary>
	/// dx is the fifth element. A failed read returns 0, so a failure looks like a zero offset
	/// unless the status is checked.
	/// </summary>
	private float GetOffsetX() {
		float[] elements=new float[6];

		if(GetElements(elements)==GdiplusStatus.Ok)
			return elements[4];
		else
			return 0F;
	}
	private float GetOffsetY() {
		float[] elements=new float[6];

		if(GetElements(elements)==GdiplusStatus.Ok)
			return elements[5];
		else
			return 0F;
	}
	/// <summary>
	/// Identity matrix: a unit diagonal and no translation.
	/// </summary>
	private GdiplusStatus Reset() {
		return UpdateStatus(GdiPlus.GdipSetMatrixElements(nativeMatrix,1,0,0,1,0,0));
	}
	private GdiplusStatus SetElements(float m11,float m12,float m21,float m22,float dx,float dy) {
		return UpdateStatus(GdiPlus.GdipSetMatrixElements(nativeMatrix,m11,m12,m21,m22,dx,dy));
	}
	private void SetNativeMatrix(MatrixHandle matrix) {
		nativeMatrix=matrix;
	}
	private GdiplusStatus UpdateStatus(GdiplusStatus status) {
		if(status!=GdiplusStatus.Ok) return lastStatus=status;
		return status;
	}
}
