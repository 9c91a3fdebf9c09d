// Stand-in for FlatRedBall: the members this game calls, written from its callers.
using System;
using System.Collections.Generic;
using System.IO;
using FlatRedBall.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace FlatRedBall.Graphics
{
    /// <summary>
    /// A font drawn from one page texture, described by an AngelCode text .fnt file.
    /// </summary>
    public class BitmapFont
    {
        #region Nested types

        internal struct Glyph
        {
            public Rectangle Source;
            public int XOffset;
            public int YOffset;
            public int XAdvance;
        }

        #endregion
        #region Properties

        internal Texture2D Texture { get; private set; }
        internal int LineHeight { get; private set; }
        internal Dictionary<char, Glyph> Glyphs { get; private set; }

        #endregion

        public BitmapFont(string textureFile, string fontFile, string contentManagerName)
        {
            Texture = FlatRedBallServices.Load<Texture2D>(textureFile, contentManagerName);
            Glyphs = new Dictionary<char, Glyph>();
            foreach (string line in File.ReadAllLines(FileManager.FullPath(fontFile)))
            {
                Dictionary<string, string> values = new Dictionary<string, string>();
                foreach (string pair in line.Split(' ', StringSplitOptions.RemoveEmptyEntries))
                {
                    int equals = pair.IndexOf('=');
                    if (equals > 0)
                        values[pair.Substring(0, equals)] = pair.Substring(equals + 1);
                }
                if (line.StartsWith("common "))
                    LineHeight = int.Parse(values["lineHeight"]);
                else if (line.StartsWith("char "))
                {
                    Glyph glyph = new Glyph();
                    glyph.Source = new Rectangle(int.Parse(values["x"]), int.Parse(values["y"]), int.Parse(values["width"]), int.Parse(values["height"]));
                    glyph.XOffset = int.Parse(values["xoffset"]);
                    glyph.YOffset = int.Parse(values["yoffset"]);
                    glyph.XAdvance = int.Parse(values["xadvance"]);
                    Glyphs[(char)int.Parse(values["id"])] = glyph;
                }
            }
        }

        /// <summary>
        /// Width of a line of text in font pixels.
        /// </summary>
        internal int MeasureWidth(string text)
        {
            int width = 0;
            foreach (char c in text)
            {
                Glyph glyph;
                if (Glyphs.TryGetValue(c, out glyph))
                    width += glyph.XAdvance;
            }
            return width;
        }
    }
}
