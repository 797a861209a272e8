/*
 * Splits text on separators and word-wraps it to a pixel width measured with a Graphics and Font.
 * WrapLines splits on one separator and passes each block to WrapText. WrapText splits again on a
 * second separator and passes each piece to WrapLine. WrapLine does the measuring and breaking,
 * and the lines from all blocks are joined in order.
 */
using System;
internal static class TextWrapper
{
    // Splits a string at every occurrence of the separator; the separators are not kept.
    internal static string[] SplitText(string text, string separator)
    {
        System.Collections.Generic.List<string> parts = new System.Collections.Generic.List<string>();
        // Each pass keeps the text before the first match and then removes everything up to the
        // end of that match. With separator "," the text "a,b,,c" yields "a", "b", "", "c".
        string rest = text;
        int index = rest.IndexOf(separator);
        while (index > -1)
        {
            parts.Add(rest.Substring(0, index));
            rest = rest.Remove(0, index + separator.Length);
            index = rest.IndexOf(separator);
        }
        // The tail after the last separator is always added, so text without a separator gives one
        // element and a trailing separator gives a final empty string.
        parts.Add(rest);
        return parts.ToArray();
    }

    // Splits the text into blocks and wraps each block into lines that fit within the given width.
    internal static string[] WrapLines(System.Drawing.Graphics graphics, System.Drawing.Font font, string text, int maxWidth)
    {
        System.Collections.Generic.List<string> lines = new System.Collections.Generic.List<string>();
        var textBlocks = SplitText(text, ResourceStrings.GetString(1450933183));

        foreach (string block in textBlocks)
        {
            string[] blockLines = WrapText(graphics, font, block, maxWidth);
            lines.AddRange(blockLines);
        }

        return lines.ToArray();
    }

    // Splits the text into blocks and wraps each block into lines that fit within the given width.
    internal static string[] WrapText(System.Drawing.Graphics graphics, System.Drawing.Font font, string text, int maxWidth)
    {
        System.Collections.Generic.List<string> lines = new System.Collections.Generic.List<string>();
        var lfBlocks = SplitText(text, ResourceStrings.GetString(1450933168));

        foreach (string block in lfBlocks)
        {
            string[] blockLines = WrapLine(graphics, font, block, maxWidth);
            lines.AddRange(blockLines);
        }

        return lines.ToArray();
    }

    // Word-wraps a single block of text into lines that fit within the given width,
    // breaking words that are wider than a whole line.
    private static string[] WrapLine(System.Drawing.Graphics graphics, System.Drawing.Font font, string text, int maxWidth)
    {
        string[] words;
        System.Collections.Generic.List<string> lines;
        string currentLine, fragment, remainder;
        int charIndex;
        string[] result;
        System.Drawing.SizeF textSize = graphics.MeasureString(text, font);
        // Text narrower than the limit is returned as one line without any replacements.
        if (textSize.Width < maxWidth)
        {
            var ret = new string[1];
            ret[0] = text;
            return ret;
        }
        // Before splitting on spaces, a series of resource strings is replaced with other resource
        // strings.
        text = text.Replace(ResourceStrings.GetString(1450933168), ResourceStrings.GetString(1450933160));
        text = text.Replace(ResourceStrings.GetString(1450933152), ResourceStrings.GetString(1450933160));
        text = text.Replace(ResourceStrings.GetString(1450933208), ResourceStrings.GetString(1450933200));
        text = text.Replace(ResourceStrings.GetString(1450933193), ResourceStrings.GetString(1450933160));
        text = text.Replace(ResourceStrings.GetString(1450933185), ResourceStrings.GetString(1450933241));
        text = text.Replace(ResourceStrings.GetString(1450933234), ResourceStrings.GetString(1450933226));
        words = text.Split(new char[]
        {
            ' '
        });
        // Only an initial capacity estimate; the list grows as lines are added.
        lines = new System.Collections.Generic.List<string>(text.Length / maxWidth);
        currentLine = System.String.Empty;
        string[] array = words;
        for (int i = 0; i < array.Length; i++)
        {
            string word = array[i];
            // Consecutive spaces produce empty words, which are skipped.
            if (word.Length > 0)
            {
                // The candidate is measured with the separator included even when currentLine is
                // empty, so a lone first word must fit along with it.
                System.Drawing.SizeF lineSize = graphics.MeasureString(currentLine + ResourceStrings.GetString(1450933160) + word, font);
                if (lineSize.Width < maxWidth)
                {
                    // Only the very first word of the block is added without a leading separator.
                    if (lines.Count == 0 && currentLine.Length == 0)
                    {
                        currentLine = word;
                    }
                    else
                    {
                        currentLine = currentLine + ResourceStrings.GetString(1450933160) + word;
                    }
                }
                else
                {
                    // A word too wide to join even an empty line is broken into pieces character
                    // by character.
                    if (currentLine == System.String.Empty)
                    {
                        remainder = word;
                        System.Drawing.SizeF fragmentSize;
                        do
                        {
                            fragment = System.String.Empty;
                            // Characters are added while the piece stays within maxWidth. A piece
                            // equal to maxWidth is kept, because only a greater width stops the
                            // loop.
                            for (charIndex = 0; charIndex < remainder.Length; charIndex++)
                            {
                                fragmentSize = graphics.MeasureString(fragment + remainder[charIndex], font);
                                if (fragmentSize.Width > maxWidth)
                                {
                                    break;
                                }
                                fragment += remainder[charIndex];
                            }
                            // If not even one character fits, wrapping is abandoned and the whole
                            // text, after replacements, is returned as a single line.
                            if (fragment.Length == 0)
                            {
                                var ret = new string[1];
                                ret[0] = text;
                                result = ret;
                                return result;
                            }
                            lines.Add(fragment);
                            remainder = remainder.Remove(0, fragment.Length);
                            fragmentSize = graphics.MeasureString(remainder, font);
                        }
                        while (fragmentSize.Width > (float)maxWidth);
                        currentLine = remainder;
                    }
                    else
                    {
                        // The finished line is emitted, and the word that did not fit starts the
                        // next line.
                        lines.Add(currentLine);
                        currentLine = word;
                    }
                }
            }
        }
        // The last line is added only if it is not empty.
        if (currentLine != System.String.Empty)
        {
            lines.Add(currentLine);
        }
        return lines.ToArray();
    }
}
