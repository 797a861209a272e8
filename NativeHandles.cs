using System;

/// <summary>
/// GDI+ 影線筆刷的原生控制代碼。
/// </summary>
internal struct NativeHatchBrush
{
    private IntPtr handle;

    /// <summary>
    /// Copies the raw pointer only; both values refer to the same native object and no ownership
    /// moves.
    /// </summary>
    public static implicit operator NativeHandle(NativeHatchBrush value)
    {
        NativeHandle result = default(NativeHandle);
        result.Value = value.handle;
        return result;
    }

    /// <summary>
    /// No type check is made; any handle value is accepted.
    /// </summary>
    public static explicit operator NativeHatchBrush(NativeHandle value)
    {
        NativeHatchBrush result = default(NativeHatchBrush);
        result.handle = value.Value;
        return result;
    }
}

/// <summary>
/// GDI+ 自訂線條端點的原生控制代碼。
/// </summary>
internal struct CustomLineCapHandle
{
    private IntPtr handle;

    /// <summary>
    /// Implicit so the value can be passed straight to native calls expecting IntPtr.
    /// </summary>
    public static implicit operator IntPtr(CustomLineCapHandle value)
    {
        return value.handle;
    }
}

/// <summary>
/// GDI+ 原生指標。
/// </summary>
internal struct NativePointer2
{
    private IntPtr handle;

    public static implicit operator NativeHandle(NativePointer2 value)
    {
        NativeHandle result = default(NativeHandle);
        result.Value = value.handle;
        return result;
    }

    /// <summary>
    /// The reverse of the implicit conversion, copying the pointer unchanged.
    /// </summary>
    public static explicit operator NativePointer2(NativeHandle value)
    {
        NativePointer2 result = new NativePointer2();
        result.handle = value.Value;
        return result;
    }
}

/// <summary>
/// GDI+ 原生物件的控制代碼。
/// </summary>
internal struct NativeObjectHandle
{
    private IntPtr handle;

    public static implicit operator NativeHandle(NativeObjectHandle value)
    {
        NativeHandle result = default(NativeHandle);
        result.Value = value.handle;
        return result;
    }

    public static explicit operator NativeObjectHandle(NativeHandle value)
    {
        NativeObjectHandle result = new NativeObjectHandle();
        result.handle = value.Value;
        return result;
    }
}
