/// <summary>
/// Wraps a native brush pointer and converts it to a BrushHandle implicitly and back explicitly,
/// copying only the pointer value in each direction.
/// </summary>
internal struct NativeBrushHandle
{
    private nint handle;
    public static implicit operator BrushHandle(NativeBrushHandle value)
    {
        BrushHandle result = new BrushHandle();
        result.Value = value.handle;
        return result;
    }
    public static explicit operator NativeBrushHandle(BrushHandle value)
    {
        NativeBrushHandle result = new NativeBrushHandle();
        result.handle = value.Value;
        return result;
    }
}
