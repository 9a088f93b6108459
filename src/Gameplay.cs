/*
 * The cinema state for normal play. Each frame it updates the current zone, then sets a fixed fade
 * tint and updates the camera and the HUD.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;

namespace sleep
{
    public class Gameplay : CinemaState
    {
        public Gameplay(Cinema c)
        {
            cinemaObject = c;
        }
        public override void Update(GameTime gameTime, SleepGame game)
        {
            base.Update(gameTime, game);

            game.UpdateZone(gameTime);
            // If the zone update replaced game.CurrentState, this frame stops here, so the camera
            // and HUD are not updated under the state that took over.
            if (game.CurrentState != this)
                return;

            game.FadeColor.A = 20;
            game.FadeColor.B = 40;
            game.FadeColor.R = 10;
            game.FadeColor.G = 10;

            game.UpdateCamera(gameTime);
            game.UpdateHUD(gameTime);
        }

        public override void HandleInput()
        {

        }
    }
}
