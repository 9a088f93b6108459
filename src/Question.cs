/*
 * Cinema state that stores its Cinema and leaves both its update and its input handling empty.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace sleep
{
    public class Question : CinemaState
    {
        public Question(Cinema c)
        {
            cinemaObject = c;
        }

        public override void Update(GameTime gameTime, SleepGame game)
        {


        }

        public override void HandleInput()
        {

        }
    }
}
