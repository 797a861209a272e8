/*
 * Keeps one SolidBrush and one Pen per Color in two static tables, creating each on first request
 * and returning the same object on later requests.
 */
using System.Collections;
using System.Drawing;

/// <summary>
/// Shares one brush and one pen per color.
/// </summary>
internal sealed class BrushPenCache
{
	public static Hashtable brushCache = new Hashtable();

	public static Hashtable penCache = new Hashtable();

	public static SolidBrush GetBrush(Color color)
	{
		// On a miss the new brush is stored before the lookup, so the first call reads it back
		// like any later one.
		if (!brushCache.ContainsKey(color))
		{
			brushCache.Add(color, new SolidBrush(color));
		}
		return brushCache[color] as SolidBrush;
	}

	public static Pen GetPen(Color color)
	{
		if (!penCache.ContainsKey(color))
		{
			penCache.Add(color, new Pen(color));
		}
		return penCache[color] as Pen;
	}
}
