using System;
/// <summary>
/// Turns a GdiplusStatus into an object by implicit conversion and throws a System.Exception, whose
/// message is formatted from a resource template, for any status other than Ok.
/// </summary>
internal sealed class StatusChecker
{
    public GdiplusStatus Status;
    public StatusChecker()
    {
    }
    public static implicit operator StatusChecker(GdiplusStatus status)
    {
        StatusChecker checker = new StatusChecker();
        checker.Status = status;
        if (status != GdiplusStatus.Ok)
        {
            throw new System.Exception(System.String.Format(ResourceStrings.GetString(1450933648), ((object)status)));
        }
        return checker;
    }
}
