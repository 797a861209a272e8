/// <summary>
/// Wraps a native pen pointer and converts it to a BrushHandle implicitly and back explicitly,
/// copying only the pointer value.
/// </summary>
internal struct NativePenHandle
{
    private nint handle;
    public static implicit operator BrushHandle(NativePenHandle value)
    {
        BrushHandle result = new BrushHandle();
        result.Value = value.handle;
        return result;
    }
    public static explicit operator NativePenHandle(BrushHandle value)
    {
        NativePenHandle result = new NativePenHandle();
        result.handle = value.Value;
        return result;
    }
}
