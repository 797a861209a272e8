/*
 * Pairs an integer index with a Color; both fields stay public and writable after construction.
 */
using System;
using System.Drawing;

internal sealed class IndexedColor
{
    public int Index;
    public Color Shade;

    public IndexedColor(int index, Color shade)
    {
        Index = index;
        Shade = shade;
    }
}
