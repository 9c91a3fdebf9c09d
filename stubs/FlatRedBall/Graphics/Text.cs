// Stand-in for FlatRedBall: the members this game calls, written from its callers.
using System;
using System.Collections.Generic;
using System.IO;

namespace FlatRedBall.Graphics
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

    /// <summary>
    /// A line of text drawn with a bitmap font, one world unit per font pixel. Position is its
    /// anchor: the alignments tell which side of the text sits there.
    /// </summary>
    public class Text : PositionedObject
    {
        public string DisplayText { get; set; }
        internal BitmapFont Font { get; set; }
        public HorizontalAlignment HorizontalAlignment { get; set; } = HorizontalAlignment.Left;
        public VerticalAlignment VerticalAlignment { get; set; } = VerticalAlignment.Center;

        public float Red { get; set; } = 1;
        public float Green { get; set; } = 1;
        public float Blue { get; set; } = 1;
        public float Alpha { get; set; } = 1;
        public ColorOperation ColorOperation { get; set; }
        public bool Visible { get; set; } = true;

        public void SetColor(float red, float green, float blue)
        {
            Red = red;
            Green = green;
            Blue = blue;
        }
    }

    /// <summary>
    /// Holds the drawn texts. A text added without a font uses the stand-in's default font, which
    /// is copied beside the binaries.
    /// </summary>
    public static class TextManager
    {
        internal static List<Text> Texts = new List<Text>();
        static BitmapFont defaultFont;

        public static Text AddText(string displayText)
        {
            if (defaultFont == null)
            {
                string folder = Path.Combine(AppContext.BaseDirectory, "FlatRedBallDefaultFont");
                defaultFont = new BitmapFont(Path.Combine(folder, "defaultfont"), Path.Combine(folder, "defaultfont.fnt"), "Global");
            }
            return AddText(displayText, defaultFont);
        }

        public static Text AddText(string displayText, BitmapFont font)
        {
            Text text = new Text();
            text.DisplayText = displayText;
            text.Font = font;
            Texts.Add(text);
            return text;
        }

        public static void RemoveText(Text text)
        {
            Texts.Remove(text);
        }

        internal static void Initialize()
        {
            Texts.Clear();
            defaultFont = null;
        }
    }
}
