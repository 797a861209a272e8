internal struct IntPoint
{
    public int X;
    public int Y;
}

internal struct HandlePair
{
    private IntPtr first;
    private IntPtr second;
}
