/*
 * Builds a side wall at a given X. It has a wrapped texture strip, a solid colour fill reaching
 * outwards beyond it, and a static vertical Farseer edge. Each Update moves both the entity and
 * its edge to the camera controller's Y, so the wall always covers the view. It also scrolls the
 * strip's texture coordinates by the camera's movement, so the wall appears to pass by while
 * staying on screen. The sign of x decides which side the sprites face and extend towards.
 */
using ELSAVEL.Others;
using FarseerPhysics.Factories;
using FarseerPhysics.Dynamics;
using Microsoft.Xna.Framework;
using FlatRedBall;
using Microsoft.Xna.Framework.Graphics;

namespace ELSAVEL.Entities
{
    public class Wall : Entity
    {
        FlatRedBall.Sprite spriteFront;
        FlatRedBall.Sprite spriteBack;

        const float xOffset = -50;

        public Body PhysicsBody { get; private set; }

        public Wall(Screens.ScrGame scrGame, float x)
            : base(scrGame)
        {
            X = x;

            spriteFront = SpriteManager.AddSprite(ContentCentre.texWall);
            spriteFront.PixelSize = 0.5f;
            spriteFront.ScaleX = ContentCentre.texWall.Width * 0.5f;
            // ScaleY is a half-extent, and the texture height cancels out, so this works out to
            // 360, giving a 720-unit-tall strip.
            spriteFront.ScaleY = (720f / ContentCentre.texWall.Height) * ContentCentre.texWall.Height * 0.5f;
            // For either side, the strip is moved 50 units towards the middle: -50 when x is
            // positive and +50 when x is negative.
            spriteFront.RelativeX = xOffset * (x > 0 ? 1 : -1);
            spriteFront.RelativeZ = 5f;
            spriteFront.FlipHorizontal = x > 0;
            spriteFront.TextureAddressMode = TextureAddressMode.Wrap;
            spriteFront.AttachTo(this, false);

            spriteBack = SpriteManager.AddSprite(ContentCentre.texSinglePixel);
            spriteBack.PixelSize = 0.5f;
            spriteBack.ScaleX = 320;
            spriteBack.ScaleY = 720;
            // With a strip half-width of W, the fill's inner edge ends up at -50 + W - 1 from the
            // wall. This overlaps the strip's outer edge by one unit, so no gap shows between
            // them.
            spriteBack.RelativeX = ((xOffset + spriteBack.ScaleX + spriteFront.ScaleX) - 1) * (x > 0 ? 1 : -1);
            spriteBack.RelativeZ = 5f;
            spriteBack.AttachTo(this, false);
            // With a single-pixel texture, this colour operation draws the fill as a solid block
            // in the colour set below.
            spriteBack.ColorOperation = FlatRedBall.Graphics.ColorOperation.ColorTextureAlpha;
            spriteBack.Red = 0.03529412f;
            spriteBack.Green = 0.043137256f;
            spriteBack.Blue = 0.08235294f;
            spriteBack.Alpha = 1f;

            // The edge runs vertically from -36 to 36 physics units around the body's origin.
            PhysicsBody = BodyFactory.CreateEdge(scrGame.PhysicsWorld, new Vector2(0, -36), new Vector2(0, 36));
            PhysicsBody.BodyType = BodyType.Static;
            PhysicsBody.UserData = this;
            PhysicsBody.SleepingAllowed = false;
            PhysicsBody.LinearDamping = 0f;
            PhysicsBody.AngularDamping = 0f;
            PhysicsBody.Restitution = 0.2f;
            PhysicsBody.SetTransform(new Vector2(X, 0) * Screens.ScrGame.toPhysicsConversionRatio, 0f);
        }

        public override void Destroy(bool forced)
        {
            SpriteManager.RemoveSprite(spriteFront);
            SpriteManager.RemoveSprite(spriteBack);
            scrGame.PhysicsWorld.RemoveBody(PhysicsBody);
            base.Destroy(forced);
        }

        public override void Update()
        {
            base.Update();

            Y = scrGame.CameraController.Y;

            PhysicsBody.Position = new Vector2(PhysicsBody.Position.X, Y * Screens.ScrGame.toPhysicsConversionRatio);

            // scroll with it
            var shift = (scrGame.CameraController.Y - scrGame.CameraController.YPrev) / (spriteFront.ScaleY * 2);
            spriteFront.TopTextureCoordinate -= shift;
            spriteFront.BottomTextureCoordinate -= shift;
        }
    }
}
