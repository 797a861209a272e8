/// <summary>
/// 可由null字串建立的空原生控制代碼。
/// </summary>
internal struct NullableHandle
{
    private IntPtr handle;

    public static implicit operator IntPtr(NullableHandle value)
    {
        return value.handle;
    }

    /// <summary>
    /// Lets a literal null stand for an empty handle. Any non-null string throws ArgumentException.
    /// </summary>
    public static implicit operator NullableHandle(string value)
    {
        if (value != null)
        {
            throw new ArgumentException();
        }
        // The default holds IntPtr.Zero.
        return default(NullableHandle);
    }
}

/// <summary>
/// GDI+ 線條端點的原生控制代碼。
/// </summary>
internal struct LineCapHandle
{
    private IntPtr handle;

    public static implicit operator IntPtr(LineCapHandle value)
    {
        return value.handle;
    }
}

/// <summary>
/// GDI+ 筆刷的原生控制代碼。
/// </summary>
internal struct BrushHandle
{
    private IntPtr handle;

    public static implicit operator IntPtr(BrushHandle value)
    {
        return value.handle;
    }
}
