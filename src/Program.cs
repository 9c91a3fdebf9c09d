using System;
#if WINDOWS || XBOX
using System.Windows.Forms;
#endif

namespace ELSAVEL
{
#if WINDOWS || XBOX
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        static void Main(string[] args)
        {
            try
            {
                using (Game1 game = new Game1())
                {
                    game.Run();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Whoops! Looks like the game spent his heartbeats already. Sorry about that!" 
                    + Environment.NewLine + Environment.NewLine 
                    + "The following information will tell you exactly WHY the game crashed. Not interested? Well, "
                    + "you you might do us a great favour if you'd make a screenshot and send it over. We can then work out a "
                    + "solution. Thanks!"
                    + Environment.NewLine + Environment.NewLine 
                    + ex.ToString(), "Fatal error", MessageBoxButtons.OK, MessageBoxIcon.Error, 
                    MessageBoxDefaultButton.Button1);
            }
        }
    }
#else
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        static void Main(string[] args)
        {
            using (Game1 game = new Game1())
            {
                game.Run();
            }
        }
    }
#endif
}
