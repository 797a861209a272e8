/// <summary>
/// Pairs a System.Drawing.Color with an integer position given at construction.
/// </summary>
internal sealed class IndexedColor
{
    public int Position;
    public System.Drawing.Color Color;
    public IndexedColor(int index, System.Drawing.Color color)
    {
        this.Position = index;
        this.Color = color;
    }
}
