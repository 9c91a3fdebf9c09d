/*
 * Screen-fixed heads-up display for one player. It is a positioned object that moves to the
 * camera's position on every Update and carries two attached text labels: an orange count of the
 * player's remaining beats and a white distance in metres in the lower right. GameEnded freezes
 * these live values and turns the same labels into the end message. Destroy removes both labels
 * and the object itself from their managers.
 */
using FlatRedBall;
using FlatRedBall.Graphics;
using Microsoft.Xna.Framework;
using ELSAVEL.Entities;
using ELSAVEL.Others;

namespace ELSAVEL.Displays
{
    public class PlayerHUD : PositionedObject
    {
        #region Fields

        const float labelsZ = 10;

        Text beatsLabel;
        Text distanceLabel;
        bool ended;

        public Player Player { get; private set; }

        readonly Color beatsColor = new Color(240, 123, 10);
        readonly Color distanceColor = Color.White;

        #endregion

        #region Constructors

        public PlayerHUD(Player player)
        {
            Player = player;
            // Registered with the SpriteManager so the labels attached to it follow its position.
            SpriteManager.AddPositionedObject(this);

            beatsLabel = TextManager.AddText("", ContentCentre.font128);
            beatsLabel.AttachTo(this);
            beatsLabel.RelativePosition = new Vector3(0f, 250f, labelsZ);
            beatsLabel.HorizontalAlignment = HorizontalAlignment.Center;
            beatsLabel.VerticalAlignment = VerticalAlignment.Center;
            beatsLabel.ColorOperation = ColorOperation.ColorTextureAlpha;
            beatsLabel.Red = beatsColor.R / 256f;
            beatsLabel.Green = beatsColor.G / 256f;
            beatsLabel.Blue = beatsColor.B / 256f;

            distanceLabel = TextManager.AddText("", ContentCentre.font64);
            distanceLabel.AttachTo(this);
            distanceLabel.RelativePosition = new Vector3(450f, -300f, labelsZ);
            distanceLabel.HorizontalAlignment = HorizontalAlignment.Right;
            distanceLabel.VerticalAlignment = VerticalAlignment.Center;
            distanceLabel.ColorOperation = ColorOperation.ColorTextureAlpha;
            distanceLabel.Red = distanceColor.R / 256f;
            distanceLabel.Green = distanceColor.G / 256f;
            distanceLabel.Blue = distanceColor.B / 256f;
            distanceLabel.Alpha = 1f;

            ended = false;
        }

        #endregion

        #region Public methods

        public void Destroy()
        {
            TextManager.RemoveText(beatsLabel);
            TextManager.RemoveText(distanceLabel);
            SpriteManager.RemovePositionedObject(this);
        }

        public void Update()
        {
            // Following the camera keeps the labels at fixed screen offsets; for example, the beat
            // count stays 250 units above the view centre.
            Position = Player.scrGame.CameraController.Position;
            // Once GameEnded has run, live values no longer overwrite the end-screen text.
            if (!ended)
            {
                beatsLabel.DisplayText = Player.BeatsLeft.ToString();
                distanceLabel.DisplayText = string.Format("{0}m", Player.Distance);
            }
        }

        public void GameEnded(bool newScore)
        {
            ended = true;
            // show the end screen -> the game has ended
            beatsLabel.Alpha = 1f;
            if (newScore)
                beatsLabel.DisplayText = "NEW HIGHSCORE";
            else
                beatsLabel.DisplayText = "you died at";
            // Moves the distance label from the lower-right corner to the centre, 100 units above
            // the view centre, under the headline.
            distanceLabel.RelativeX = 0f;
            distanceLabel.RelativeY = 100f;
            distanceLabel.HorizontalAlignment = HorizontalAlignment.Center;
            distanceLabel.DisplayText = string.Format("{0}m high", Player.Distance);
        }

        #endregion
    }
}
