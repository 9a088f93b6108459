using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace sleep
{
    /// <summary>
    /// The intro's "press start" screen: shows the pause art and waits for Start.
    /// </summary>
    public class PauseCinema : CinemaState
    {
        public PauseCinema(Cinema c) { cinemaObject = c; }
        public override void Update(GameTime gameTime, SleepGame game)
        {
            // As in MenuCinema, the fade stays off while the screen shows.
            game.DrawFadeAndText(false);

            if (controller.Start.Status() == ButtonAction.Pressed)
            {
                cinemaObject.AdvanceScene();
            }

            if (game.CurrentState != this)
                game.DrawFadeAndText(true);
        }

        public override void Draw(SleepGame game, GraphicsDeviceManager graphics, GameTime gameTime, SpriteBatch spriteBatch, Camera2D camera)
        {
            base.Draw(game, graphics, gameTime, spriteBatch, camera);

            game.DrawPause();
        }
    }
}
