/*
 * Defines an assembly-level attribute that may be applied once and is not inherited; it holds a
 * boolean flag set at construction and an enabled switch that starts true.
 */
using System;
[System.AttributeUsage(System.AttributeTargets.Assembly, AllowMultiple = false, Inherited = false), System.Runtime.InteropServices.ComVisible(true)]
internal sealed class AssemblyFlagAttribute : System.Attribute
{
    private bool flag;
    private bool enabled;
    public AssemblyFlagAttribute(bool flag)
    {
        this.flag = flag;
        this.enabled = true;
    }
    public bool GetFlag()
    {
        return this.flag;
    }
    public bool IsEnabled()
    {
        return this.enabled;
    }
    public void SetEnabled(bool enabled)
    {
        this.enabled = enabled;
    }
}
