/// <summary>
/// Holds one color as four separate byte channels: red, green, blue and alpha.
/// </summary>
internal struct ColorBytes
{
    public byte Red;
    public byte Green;
    public byte Blue;
    public byte Alpha;
    public ColorBytes(byte red, byte green, byte blue, byte alpha)
    {
        this.Red = red;
        this.Green = green;
        this.Blue = blue;
        this.Alpha = alpha;
    }
}
