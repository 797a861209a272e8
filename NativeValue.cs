/*
 * Wraps one native pointer in a private field that no member exposes.
 */
using System;

internal struct NativeValue
{
    private IntPtr value;
}
