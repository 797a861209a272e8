/// <summary>
/// Holds a time value split into low and high 32-bit halves, used in StorageStatistics.
/// </summary>
internal struct FileTime
{
    public int LowDateTime;
    public int HighDateTime;
}
