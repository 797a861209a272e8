/// <summary>
/// ARGB 色彩的四個位元組
/// </summary>
internal struct ArgbBytes
{
    public byte Alpha;
    public byte Red;
    public byte Green;
    public byte Blue;
    /// <summary>
    /// Arguments map in order: c1 becomes Alpha, c2 Red, c3 Green and c4 Blue.
    /// </summary>
    public ArgbBytes(byte c1, byte c2, byte c3, byte c4)
    {
        this.Alpha = c1;
        this.Red = c2;
        this.Green = c3;
        this.Blue = c4;
    }

}
