// Stand-in for FlatRedBall: the members this game calls, written from its callers.
using System;
using System.Collections.Generic;
using System.Linq;
using FlatRedBall.Graphics;
using FlatRedBall.Input;
using FlatRedBall.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace FlatRedBall
{
    /// <summary>
    /// Runs the stand-in engine: keeps the game and its device, loads textures, updates time,
    /// input and attachments, and draws every visible sprite and text through the camera.
    /// </summary>
    public static class FlatRedBallServices
    {
        #region Fields

        static GraphicsOptions graphicsOptions;
        static SpriteBatch spriteBatch;
        static Dictionary<Texture2D, Texture2D> whiteTextures;

        #endregion
        #region Properties

        public static Game Game { get; private set; }
        public static GraphicsDevice GraphicsDevice { get { return Game.GraphicsDevice; } }
        public static Random Random { get; private set; } = new Random();

        #endregion
        #region Public methods

        public static void InitializeFlatRedBall(Game game, GraphicsDeviceManager graphics, GraphicsOptions options)
        {
            Game = game;
            graphicsOptions = options;
            // Without a window manager nothing moves a full screen window to the display's corner.
            game.Window.Position = Point.Zero;
            options.Initialize(graphics);
            spriteBatch = new SpriteBatch(game.GraphicsDevice);
            whiteTextures = new Dictionary<Texture2D, Texture2D>();
            SpriteManager.Initialize();
            TextManager.Initialize();
            SpriteManager.Camera.DestinationRectangle = game.GraphicsDevice.Viewport.Bounds;
        }

        /// <summary>
        /// Reads a texture from the PNG file of that name under FileManager.RelativeDirectory.
        /// </summary>
        public static T Load<T>(string assetName, string contentManagerName)
        {
            // contentManagerName is ignored here, and the only thing that can come back is a PNG
            // read into a Texture2D, cast to T. FlatRedBall's Load goes through the named content
            // manager and loads other asset types too.
            return (T)(object)Texture2D.FromFile(GraphicsDevice, FileManager.FullPath(assetName + ".png"));
        }

        public static void Update(GameTime gameTime)
        {
            TimeManager.SecondDifference = (float)gameTime.ElapsedGameTime.TotalSeconds;
            InputManager.Update();
            UpdateDependencies();
        }

        public static void Draw()
        {
            UpdateDependencies();
            GraphicsDevice device = GraphicsDevice;
            Camera camera = SpriteManager.Camera;

            device.Viewport = new Viewport(0, 0, device.PresentationParameters.BackBufferWidth, device.PresentationParameters.BackBufferHeight);
            device.Clear(graphicsOptions.BackgroundColor);
            device.Viewport = new Viewport(camera.DestinationRectangle);

            // World units to pixels of the destination rectangle, y turned to point down.
            Vector2 scale = new Vector2(camera.DestinationRectangle.Width / camera.OrthogonalWidth,
                camera.DestinationRectangle.Height / camera.OrthogonalHeight);
            Vector2 center = new Vector2(camera.DestinationRectangle.Width, camera.DestinationRectangle.Height) / 2;

            SamplerState samplerState = null;
            // FlatRedBall draws each layer's objects over the unlayered ones. Here every visible
            // object in SpriteManager.Sprites and TextManager.Texts is sorted by Z alone, and no
            // Layer's lists are read.
            IEnumerable<PositionedObject> drawn = SpriteManager.Sprites.Where(s => s.Visible).Cast<PositionedObject>()
                .Concat(TextManager.Texts.Where(t => t.Visible));
            foreach (PositionedObject item in drawn.OrderBy(o => o.Z).ToList())
            {
                Sprite sprite = item as Sprite;
                SamplerState wanted = sprite != null && sprite.TextureAddressMode == TextureAddressMode.Wrap ? SamplerState.LinearWrap : SamplerState.LinearClamp;
                if (wanted != samplerState)
                {
                    if (samplerState != null)
                        spriteBatch.End();
                    samplerState = wanted;
                    spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied, samplerState, null, RasterizerState.CullNone);
                }
                Vector2 position = center + new Vector2(item.X - camera.X, camera.Y - item.Y) * scale;
                if (sprite != null)
                    DrawSprite(sprite, position, scale);
                else
                    DrawText((Text)item, position, scale);
            }
            if (samplerState != null)
                spriteBatch.End();

            device.Viewport = new Viewport(0, 0, device.PresentationParameters.BackBufferWidth, device.PresentationParameters.BackBufferHeight);
        }

        #endregion
        #region Helper methods

        /// <summary>
        /// Updates the attached objects that the managers hold.
        /// </summary>
        static void UpdateDependencies()
        {
            foreach (PositionedObject positionedObject in SpriteManager.PositionedObjects.Concat(SpriteManager.Sprites).Concat(TextManager.Texts))
                positionedObject.UpdateDependencies();
            SpriteManager.Camera.UpdateDependencies();
        }

        static void DrawSprite(Sprite sprite, Vector2 position, Vector2 scale)
        {
            Texture2D texture = sprite.ColorOperation == ColorOperation.ColorTextureAlpha ? WhiteTexture(sprite.Texture) : sprite.Texture;
            int left = (int)System.Math.Round(sprite.LeftTextureCoordinate * texture.Width);
            int top = (int)System.Math.Round(sprite.TopTextureCoordinate * texture.Height);
            Rectangle source = new Rectangle(left, top,
                System.Math.Max(1, (int)System.Math.Round(sprite.RightTextureCoordinate * texture.Width) - left),
                System.Math.Max(1, (int)System.Math.Round(sprite.BottomTextureCoordinate * texture.Height) - top));
            Vector2 size = new Vector2(sprite.ScaleX * 2 * scale.X / source.Width, sprite.ScaleY * 2 * scale.Y / source.Height);
            spriteBatch.Draw(texture, position, source, new Color(sprite.Red, sprite.Green, sprite.Blue, sprite.Alpha),
                -sprite.RotationZ, new Vector2(source.Width, source.Height) / 2, size,
                sprite.FlipHorizontal ? SpriteEffects.FlipHorizontally : SpriteEffects.None, 0);
        }

        static void DrawText(Text text, Vector2 position, Vector2 scale)
        {
            BitmapFont font = text.Font;
            Texture2D texture = text.ColorOperation == ColorOperation.ColorTextureAlpha ? WhiteTexture(font.Texture) : font.Texture;
            int width = font.MeasureWidth(text.DisplayText);
            float x = text.HorizontalAlignment == HorizontalAlignment.Left ? 0 : text.HorizontalAlignment == HorizontalAlignment.Center ? -width / 2f : -width;
            float y = text.VerticalAlignment == VerticalAlignment.Top ? 0 : text.VerticalAlignment == VerticalAlignment.Center ? -font.LineHeight / 2f : -font.LineHeight;
            Color color = new Color(text.Red, text.Green, text.Blue, text.Alpha);
            foreach (char c in text.DisplayText)
            {
                BitmapFont.Glyph glyph;
                if (!font.Glyphs.TryGetValue(c, out glyph))
                    continue;
                spriteBatch.Draw(texture, position + new Vector2(x + glyph.XOffset, y + glyph.YOffset) * scale, glyph.Source, color, 0, Vector2.Zero, scale, SpriteEffects.None, 0);
                x += glyph.XAdvance;
            }
        }

        /// <summary>
        /// A white copy of the texture with its alpha, so that the tint alone gives the colour.
        /// </summary>
        static Texture2D WhiteTexture(Texture2D texture)
        {
            Texture2D white;
            if (!whiteTextures.TryGetValue(texture, out white))
            {
                Color[] data = new Color[texture.Width * texture.Height];
                texture.GetData(data);
                for (int i = 0; i < data.Length; i++)
                    data[i] = new Color((byte)255, (byte)255, (byte)255, data[i].A);
                white = new Texture2D(GraphicsDevice, texture.Width, texture.Height);
                white.SetData(data);
                whiteTextures[texture] = white;
            }
            return white;
        }

        #endregion
    }
}
