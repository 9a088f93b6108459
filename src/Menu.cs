/*
 * A menu state layered over a cinema: each update turns fade-and-text drawing off and closes the
 * menu through the cinema when Back is pressed, while drawing adds the menu after the base state's
 * own drawing.
 */
using Microsoft.Xna.Framework;

namespace sleep
{
    public class Menu : CinemaState
    {
        public Menu(Cinema c)
        {
            cinemaObject = c;
        }

        public override void Update(GameTime gameTime, SleepGame game)
        {
            game.DrawFadeAndText(false);

            if (controller.Back.Status() == ButtonAction.Pressed)
            {
                cinemaObject.HideMenu();
            }

            // Once the game's current state is no longer this menu, such as after HideMenu, fade
            // and text drawing is switched back on.
            if (game.CurrentState != this)
            {
                game.DrawFadeAndText(true);
            }
        }

        public override void Draw(SleepGame game, Microsoft.Xna.Framework.GraphicsDeviceManager graphics, GameTime gameTime, Microsoft.Xna.Framework.Graphics.SpriteBatch spriteBatch, Camera2D camera)
        {
            base.Draw(game, graphics, gameTime, spriteBatch, camera);
            game.DrawMenu();
        }
    }
}
