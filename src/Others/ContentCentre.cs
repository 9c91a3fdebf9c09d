/*
 * Static registry of the shared fonts, textures and audio objects that the rest of the game reads
 * directly. LoadContent fills every field in one pass, so these fields are null until it has run.
 * Textures are loaded through FlatRedBall under a Graphics subfolder and fonts under a Fonts
 * subfolder, both using the content manager named by the caller. The XACT audio objects are built
 * from fixed paths instead. The static constructor sets the base directory once, before any of
 * this loading happens.
 */
using FlatRedBall.Graphics.Animation;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;

namespace ELSAVEL.Others
{
	public static class ContentCentre
	{
		// Directories
        const string strContentDirectory = "Content\\";
        /// <summary>
        /// Subfolder names are joined to asset names with nothing in between, so "planet" becomes
        /// Graphics\planet.
        /// </summary>
        const string strGraphicsDirectory = "Graphics\\";
        const string strFontsDirectory = "Fonts\\";

		//----------------------------------------------------------------------------

        // Fonts
        public static FlatRedBall.Graphics.BitmapFont font64;
        public static FlatRedBall.Graphics.BitmapFont font128;

		//----------------------------------------------------------------------------

        // Textures
        public static Microsoft.Xna.Framework.Graphics.Texture2D texSinglePixel;
        public static Microsoft.Xna.Framework.Graphics.Texture2D texCharacter;
        public static Microsoft.Xna.Framework.Graphics.Texture2D texCharacterGrey;
        public static Microsoft.Xna.Framework.Graphics.Texture2D texEyeball;
        public static Microsoft.Xna.Framework.Graphics.Texture2D texEyeballClosed;
        public static Microsoft.Xna.Framework.Graphics.Texture2D texEyeballClosedGrey;
        public static Microsoft.Xna.Framework.Graphics.Texture2D texArmStart;
        public static Microsoft.Xna.Framework.Graphics.Texture2D texArmMiddle;
        public static Microsoft.Xna.Framework.Graphics.Texture2D texArmEnd;
        public static Microsoft.Xna.Framework.Graphics.Texture2D texPlanet;
        public static Microsoft.Xna.Framework.Graphics.Texture2D texPlanetLit;
        public static Microsoft.Xna.Framework.Graphics.Texture2D texWall;
        public static Microsoft.Xna.Framework.Graphics.Texture2D texSearchlightLeft;
        public static Microsoft.Xna.Framework.Graphics.Texture2D texSearchlightRight;
        public static Microsoft.Xna.Framework.Graphics.Texture2D texBackground;

        public static Microsoft.Xna.Framework.Graphics.Texture2D texScreenSplash1;
        public static Microsoft.Xna.Framework.Graphics.Texture2D texScreenSplash2;
        public static Microsoft.Xna.Framework.Graphics.Texture2D texScreenMenu;
        public static Microsoft.Xna.Framework.Graphics.Texture2D texScreenCredits;

        //----------------------------------------------------------------------------
        // Sounds

        // Wave banks
        public static WaveBank waveBank;

        // SFX sound bank
        public static SoundBank SoundBank;

        // Creates an audio engine.
        //----------------------------------------------------------------------------
        public static AudioEngine AudioEngine;
        //----------------------------------------------------------------------------

        static ContentCentre()
        {
            // Runs once, on the first use of the class. It appends Content\ to the FileManager's
            // relative directory so that later loads resolve under it.
            FlatRedBall.IO.FileManager.RelativeDirectory += strContentDirectory;    // Sets the default directory when loading file
        }

        public static void LoadContent()
        {
            // The parameterless form loads into the "GameContent" content manager.
            LoadContent("GameContent");
        }

        public static void LoadContent(string strContentManager)
        {
            // A 1×1 black texture built in code rather than loaded from a file.
            texSinglePixel = new Texture2D(FlatRedBall.FlatRedBallServices.GraphicsDevice, 1, 1);
            texSinglePixel.SetData(new[] { Microsoft.Xna.Framework.Color.Black });

            // Each asset is assigned to its field through a ref parameter.
            LoadTexture(ref texCharacter, "character", strContentManager);
            LoadTexture(ref texCharacterGrey, "character_grey", strContentManager);
            LoadTexture(ref texEyeball, "eyeball", strContentManager);
            LoadTexture(ref texEyeballClosed, "eyeball_closed", strContentManager);
            LoadTexture(ref texEyeballClosedGrey, "eyeball_closed_grey", strContentManager);
            LoadTexture(ref texArmStart, "arm_start", strContentManager);
            LoadTexture(ref texArmMiddle, "arm_middle", strContentManager);
            LoadTexture(ref texArmEnd, "arm_end", strContentManager);
            LoadTexture(ref texPlanet, "planet", strContentManager);
            LoadTexture(ref texPlanetLit, "planet_lit", strContentManager);
            LoadTexture(ref texWall, "wall", strContentManager);
            LoadTexture(ref texSearchlightLeft, "searchlight_left", strContentManager);
            LoadTexture(ref texSearchlightRight, "searchlight_right", strContentManager);
            LoadTexture(ref texBackground, "background", strContentManager);

            // Screen images sit in a screens subfolder under Graphics.
            LoadTexture(ref texScreenSplash1, "screens/splash_1", strContentManager);
            LoadTexture(ref texScreenSplash2, "screens/splash_2", strContentManager);
            LoadTexture(ref texScreenMenu, "screens/menu", strContentManager);
            LoadTexture(ref texScreenCredits, "screens/credits", strContentManager);

            // The audio engine is created first because the wave bank and sound bank constructors
            // take it. These paths are fixed and do not go through the content manager.
            AudioEngine = new AudioEngine("Content/Audio/GGJ 2013 B-100.xgs");
            waveBank = new WaveBank(AudioEngine, "Content/Audio/Wave Bank.xwb");
            SoundBank = new SoundBank(AudioEngine, "Content/Audio/Sound Bank.xsb");

            // The texture and the .fnt data share one base name inside Fonts.
            LoadFont(ref font64, "font64", "font64", strContentManager);
            LoadFont(ref font128, "font128", "font128", strContentManager);
        }

        #region Helper functions

        /// <summary>
        /// Loads a BitmapFont
        /// </summary>
        /// <param name="fntTarget">BitmapFont to load</param>
        /// <param name="strTexture">Filename of texture</param>
        /// <param name="strFont">Filename of font data</param>
        /// <param name="strContentManager">Content Manager</param>
        public static void LoadFont(ref FlatRedBall.Graphics.BitmapFont fntTarget, string strTexture, string strFont, string strContentManager)
        {
            // Only the font data path gets an extension; the texture path is passed without one.
            fntTarget = new FlatRedBall.Graphics.BitmapFont(strFontsDirectory + strTexture, strFontsDirectory + strFont + ".fnt", strContentManager);
        }

        /// <summary>
        /// Loads a Texture
        /// </summary>
        /// <param name="texTarget">Texture to load</param>
        /// <param name="strSprite">Filenameof texture</param>
        /// <param name="strContentManager">Content manager</param>
        public static void LoadTexture(ref Microsoft.Xna.Framework.Graphics.Texture2D texTarget, string strSprite, string strContentManager)
        {
            // The content manager name selects which FlatRedBall content manager loads and caches
            // the texture.
            texTarget = FlatRedBall.FlatRedBallServices.Load<Microsoft.Xna.Framework.Graphics.Texture2D>(strGraphicsDirectory + strSprite, strContentManager);
        }

        /// <summary>
        /// Does the same load as the ref overload but returns the texture instead of assigning it
        /// to a field.
        /// </summary>
        public static Texture2D LoadTexture(string strSprite, string strContentManager)
        {
            return FlatRedBall.FlatRedBallServices.Load<Microsoft.Xna.Framework.Graphics.Texture2D>(strGraphicsDirectory + strSprite, strContentManager);
        }

        /// <summary>
        /// Loads an Animation Chain
        /// </summary>
        /// <param name="aniTarget">AnimationChain to load</param>
        /// <param name="strAnimation">Filename of animation</param>
        /// <param name="strContentManager">Content manager</param>
        public static void LoadAnimation(ref AnimationChain aniTarget, string strAnimation, string strContentManager)
        {
            // Loads the whole animation chain list and keeps only its first chain.
            aniTarget = FlatRedBall.FlatRedBallServices.Load<AnimationChainList>(strGraphicsDirectory + strAnimation, strContentManager)[0];
        }

        #endregion
	}
}
