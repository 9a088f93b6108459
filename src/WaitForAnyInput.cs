/*
 * A cinema step that holds the scene until one particular button or key is pressed. It then sets
 * the game's fadeEmoText flag and advances the cinema to its next queued state. Only the button
 * chosen at construction counts.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace sleep
{
    /// <summary>
    /// Waiting for Input. Simple.
    /// </summary>
    public class WaitForAnyInput : CinemaState
    {
        Button expectedButton;

        /// <summary>
        /// With no button given, the scene waits for Start, as the notice and the ending do.
        /// </summary>
        public WaitForAnyInput(Cinema c)
        {
            cinemaObject = c;
            expectedButton = c.controller.Start;
        }
        /// <summary>
        /// Takes an existing Button as it is. The Buttons and Keys overloads wrap a gamepad button
        /// or a keyboard key in a new Button.
        /// </summary>
        public WaitForAnyInput(Cinema c, Button button)
        {
            cinemaObject = c;
            expectedButton = button;
        }
        public WaitForAnyInput(Cinema c, Buttons button)
        {
            cinemaObject = c;
            expectedButton = new Button(button);
        }
        public WaitForAnyInput(Cinema c, Keys key)
        {
            cinemaObject = c;
            expectedButton = new Button(key);
        }


        public override void Update(GameTime gameTime, SleepGame game)
        {
            if (expectedButton.Status() == ButtonAction.Pressed)
            {
                // The flag is set before advancing, so it is already on when the next state first
                // updates.
                game.fadeEmoText = true;
                cinemaObject.AdvanceScene();
            }
        }
    }
}
