using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace sleep
{
    /// <summary>
    /// The buttons the game reads, from a pad or from the keyboard. Update polls each once a frame.
    /// </summary>
    public class Controller
    {
        public Button A, B, X, Y, Start, Back, LT, LB, RB;

        /// <summary>
        /// Keyboard: W, A, S and D move in Player.GetInput and Escape quits, so the buttons sit on
        /// other keys.
        /// </summary>
        public Controller()
        {
            A = new Button(Keys.Space);
            B = new Button(Keys.L);
            X = new Button(Keys.J);
            Y = new Button(Keys.I);
            Start = new Button(Keys.Enter);
            Back = new Button(Keys.Back);
            LT = new Button(Keys.LeftShift);
            LB = new Button(Keys.Q);
            RB = new Button(Keys.E);
        }

        public Controller(PlayerIndex index)
        {
            A = new Button(Buttons.A, index);
            B = new Button(Buttons.B, index);
            X = new Button(Buttons.X, index);
            Y = new Button(Buttons.Y, index);
            Start = new Button(Buttons.Start, index);
            Back = new Button(Buttons.Back, index);
            LT = new Button(Buttons.LeftTrigger, index);
            LB = new Button(Buttons.LeftShoulder, index);
            RB = new Button(Buttons.RightShoulder, index);
        }

        public void Update(GameTime gameTime)
        {
            A.Update(gameTime);
            B.Update(gameTime);
            X.Update(gameTime);
            Y.Update(gameTime);
            Start.Update(gameTime);
            Back.Update(gameTime);
            LT.Update(gameTime);
            LB.Update(gameTime);
            RB.Update(gameTime);
        }
    }
}
