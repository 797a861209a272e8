internal struct NativeHandlePair
{
	private IntPtr first;
	private IntPtr second;
}

internal struct NativeHandle2
{
	private IntPtr handle;
}
