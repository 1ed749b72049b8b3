/*
 * A component that holds a text's string, font, size, colour, alignment and layout limits, and
 * measures the laid-out text from the font's glyph metrics. Size asks GetLines to split the text
 * into lines, takes the width of the widest line, and sums the line heights with SpacingY between
 * lines. GetLines first loads the text's glyphs into the font texture at FontSize, so that the
 * later GetCharacterInfo calls in MeasureWidth and MeasureHeight can find them.
 */
using System.Collections.Generic;
using UnityEngine;

namespace uxLib
{
    /// <summary>
    /// A text on screen: its string, font, size, colour and alignment; measured from the font's glyphs.
    /// </summary>
    public class TextLabel : MonoBehaviour
    {
        public enum HorizontalAlignment
        {
            Left,
            Center,
            Right
        }

        public enum VerticalAlignment
        {
            Top,
            Center,
            Bottom
        }

        public string Text;
        public Font Font;
        public int FontSize;
        public Color Color = Color.white;
        public HorizontalAlignment Horizontal;
        public VerticalAlignment Vertical;
        public int MaxWidth;
        public int SpacingY;
        public int SortingOrder;

        /// <summary>
        /// Width and height of the text as laid out: lines broken at '\n' and, when MaxWidth is set, wrapped at words.
        /// </summary>
        public Vector3 Size
        {
            get
            {
                var lines = GetLines();
                float width = 0f;
                float height = 0f;
                for (int i = 0; i < lines.Count; i++)
                {
                    width = Mathf.Max(width, MeasureWidth(lines[i]));
                    height += MeasureHeight(lines[i]);
                }
                // Spacing goes only between lines: 3 lines of height 20 with SpacingY 4 give 3*20
                // + 2*4 = 68. GetLines always returns at least one line, even for empty Text.
                height += (lines.Count - 1) * SpacingY;
                return new Vector3(width, height, 0f);
            }
        }

        List<string> GetLines()
        {
            var text = Text ?? string.Empty;
            Font.RequestCharactersInTexture(text, FontSize);

            var lines = new List<string>();
            foreach (var paragraph in text.Split('\n'))
            {
                // A MaxWidth of zero or less turns wrapping off, so each paragraph split at '\n'
                // becomes one line however wide it is.
                if (MaxWidth <= 0)
                {
                    lines.Add(paragraph);
                    continue;
                }

                string line = null;
                // Splitting on single spaces keeps empty words where spaces are doubled, so runs
                // of spaces survive the rejoin and are measured.
                foreach (var word in paragraph.Split(' '))
                {
                    // The first word always starts the line, even when that word alone is wider
                    // than MaxWidth; words are never broken.
                    if (line == null)
                    {
                        line = word;
                    }
                    else if (MeasureWidth(line + " " + word) > MaxWidth)
                    {
                        // Adding the word would pass MaxWidth, so the line closes and the word
                        // starts the next one. For example, with MaxWidth 100, "ab" at 60 plus a
                        // space at 10 plus "cd" at 50 gives 120, so "cd" wraps.
                        lines.Add(line);
                        line = word;
                    }
                    else
                    {
                        line += " " + word;
                    }
                }
                lines.Add(line);
            }
            return lines;
        }

        float MeasureWidth(string line)
        {
            float width = 0f;
            CharacterInfo info;
            foreach (var ch in line)
            {
                // Characters the font cannot supply at this size add nothing to the width.
                if (Font.GetCharacterInfo(ch, out info, FontSize))
                    width += info.advance;
            }
            return width;
        }

        float MeasureHeight(string line)
        {
            CharacterInfo info;
            // Starts from the space glyph's height, which is the whole height of an empty line.
            Font.GetCharacterInfo(' ', out info, FontSize);
            float height = info.glyphHeight;
            foreach (var ch in line)
            {
                if (Font.GetCharacterInfo(ch, out info, FontSize))
                    height = Mathf.Max(height, info.glyphHeight);
            }
            return height;
        }
    }
}
