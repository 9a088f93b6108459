/*
 * Waits for the player to press A, B, Y or X, then fades out before advancing the cinema. The
 * press sends the game to room 6 and sets a faint tint of that button's color. UpdateFade then
 * moves the fade toward opaque black each update, and the scene advances only once a press has
 * happened and the fade has reached black.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
namespace sleep
{
    public class WaitForFaceButtonInput : CinemaState
    {
        /// <summary>
        /// Reset on the press, so a fade that was already black before it cannot end the scene
        /// early.
        /// </summary>
        private bool fadeComplete;
        private bool pressed;
        public WaitForFaceButtonInput(Cinema c): base()
        {
            cinemaObject = c;
        }

        public override void Update(GameTime gameTime, SleepGame game)
        {
            OnEnterState(game);
            base.Update(gameTime, game);
            HandleInput(game);
            game.UpdateCamera(gameTime);
            UpdateFade(game);
            if (fadeComplete && pressed)
            {
                cinemaObject.AdvanceScene();
            }
        }

        public void HandleInput(SleepGame game)
        {
            
                // The !pressed checks make only the first button count; later presses, even in the
                // same update, are ignored.
                if (!pressed && controller.A.Status() == ButtonAction.Pressed)
                {
                    game.SetThoughtText("");
                    pressed = true;
                    fadeComplete = false;
                    game.RoomTeleport(6);
                    Color t = Color.LimeGreen;
                    t.A = 50;
                    game.FadeColor = t;
                }
                if (!pressed && controller.B.Status() == ButtonAction.Pressed)
                {
                    game.SetThoughtText("");
                    pressed = true;
                    fadeComplete = false;
                    game.RoomTeleport(6);
                    Color t = Color.Red;
                    t.A = 50;
                    game.FadeColor = t;
                }
                if (!pressed && controller.Y.Status() == ButtonAction.Pressed)
                {
                    game.SetThoughtText("");
                    pressed = true;
                    fadeComplete = false;
                    game.RoomTeleport(6);
                    Color t = Color.Yellow;
                    t.A = 50;
                    game.FadeColor = t;
                }
                if (!pressed && controller.X.Status() == ButtonAction.Pressed)
                {
                    game.SetThoughtText("");
                    pressed = true;
                    fadeComplete = false;
                    game.RoomTeleport(6);
                    Color t = Color.Blue;
                    t.A = 50;
                    game.FadeColor = t;
                }
        }

        /// <summary>
        /// Same 3-per-update step as Branch's fade, plus a completion check; e.g. the red tint at
        /// alpha 50 needs 85 updates for R to go from 255 to 0, while alpha reaches 255 after 69.
        /// </summary>
        private void UpdateFade(SleepGame game)
        {
            Color fade = game.FadeColor;
            if (fade.A <= 252)
                fade.A += 3;
            else
                fade.A = 255;
            if (fade.B >= 3)
                fade.B -= 3;
            else
                fade.B = 0;
            if (fade.G >= 3)
                fade.G -= 3;
            else
                fade.G = 0;
            if (fade.R >= 3)
                fade.R -= 3;
            else
                fade.R = 0;

            // Equality with Color.Black needs all three channels at 0 and alpha at 255.
            if (fade == Color.Black)
                fadeComplete = true;
            game.FadeColor = fade;
        }

        private void OnEnterState(SleepGame game)
        {
            if (entered)
                return;
            game.RoomTeleport(6);
        }
    }
}
