/*
 * Marks an assembly, once and without inheritance, with a boolean fixed at construction and an
 * active switch that every new instance starts as true and SetActive can change.
 */
using System;
using System.Runtime.InteropServices;

[ComVisible(true)]
[AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = false)]
internal sealed class AssemblyFlagAttribute : Attribute
{
    public AssemblyFlagAttribute(bool allowPartiallyTrustedCallers)
    {
        this.value = allowPartiallyTrustedCallers;
        this.active = true;
    }
    
    public bool GetValue()
    {
        return this.value;
    }
    
    public bool GetActive()
    {
        return this.active;
    }
    
    public void SetActive(bool b)
    {
        this.active = b;
    }
    
    private bool value;
    
    private bool active;
}
