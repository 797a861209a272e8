/*
 * Wraps two native pointers in private fields that no member exposes.
 */
using System;

internal struct HandlePair
{
    private IntPtr first;
    private IntPtr second;
}
