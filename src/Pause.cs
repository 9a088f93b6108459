/*
 * Holds the game paused. Each update hides the fade and text, Start asks the cinema to unpause,
 * and if the game's current state has then changed away from this one, the fade and text are
 * turned back on. Drawing adds the pause overlay after the base drawing.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
namespace sleep
{
    public class Pause : CinemaState
    {
        public Pause(Cinema c): base()
        {
            cinemaObject = c;
        }

        public override void Update(GameTime gameTime, SleepGame game)
        {

            game.DrawFadeAndText(false);

            if ((controller.Start.Status() == ButtonAction.Pressed))
                cinemaObject.UnpauseGame();
            if(game.CurrentState != this)
                game.DrawFadeAndText(true); //hack as final override
        }
		
		public override void Draw(SleepGame game, GraphicsDeviceManager graphics, GameTime gameTime, SpriteBatch spriteBatch, Camera2D camera)
        {
			base.Draw(game, graphics, gameTime, spriteBatch, camera);
            game.DrawPause();
		}
    }
}
