/*
 * A cinema step in which holding one button drives the car left with growing speed, while a drift
 * pulls it back toward zero. Once it passes -250 it locks and keeps going without the button, and
 * past -900 it plays the explosion, stops the song, teleports to room 6, flashes the screen and
 * advances the scene. At random intervals the car also gets a one-frame vertical jolt.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Input;


namespace sleep
{
    public class WaitForSingleInput : CinemaState
    {
        private Button expectedButton;
        bool locked;
        bool bounce;
        float maxTime;
        float currTime;
        int incrementor = 1;
        /// <summary>
        /// The fixed seed makes the sequence of bounce intervals the same on every run.
        /// </summary>
        System.Random random = new System.Random(262649);
        float seedTime = .5f;

        public WaitForSingleInput(Cinema c)
        {
            cinemaObject = c;
        }
        public WaitForSingleInput(Cinema c, Button button)
        {
            cinemaObject = c;
            expectedButton = button;
        }

        public void SetSingleButton(Button button)
        {
            expectedButton = button;
        }

        public override void Update(GameTime gameTime, SleepGame game)
        {
            // This runs on every update but does nothing once entered is set.
            this.OnEnterState(game);
            base.Update(gameTime, game);
            currTime += (float)gameTime.ElapsedGameTime.TotalSeconds;
            if (currTime > maxTime)
            {
                bounce = true;
                currTime = 0;
                // Next(20) is 0 to 19, and integer division by 10 gives 0 or 1, so the intervals
                // are 0.5 s or 1.5 s. maxTime starts at 0, so the first frame bounces.
                maxTime = seedTime + (random.Next(20) / 10);
            }
            // The button is updated before HandleInput so that its status reflects this frame.
            expectedButton.Update(gameTime);
            this.HandleInput(game);
            if (bounce)
            {
                bounce = false;
                // Every other frame resets Y to 0, so a bounce is a 3-pixel drop that lasts one
                // frame.
                game.carPosition = new Vector2(game.carPosition.X, game.carPosition.Y + 3);
            }
            else
            {
                game.carPosition = new Vector2(game.carPosition.X, 0);
            }

            game.UpdateZone(gameTime);
            game.UpdateCamera(gameTime);
        }

        //just the basic input handling...
        public void HandleInput(SleepGame game)
        {

            //since my button setup has already been hijacked, it makes sense to her to just check if the button is pressed


            //hey, make him reverse when they don't press the button
            if (game.carPosition.X < 0)
                game.carPosition = new Vector2(game.carPosition.X + 2, game.carPosition.Y);
            else if (game.carPosition.X > 0)
                game.carPosition = new Vector2(game.carPosition.X - 2, game.carPosition.Y);

            // Once locked, the car keeps moving left by the frozen incrementor whatever the button
            // does, and the drift of 2 still applies against it.
            if (locked)
            {
                game.carPosition = new Vector2(game.carPosition.X - incrementor, game.carPosition.Y);

            }
            else if(expectedButton.Status() >= ButtonAction.Pressed)
            {
                // While the button is held, the step grows by one each frame. Because the drift
                // pushes back by 2, net leftward progress starts only when the step exceeds 2.
                game.carPosition = new Vector2(game.carPosition.X - incrementor++, game.carPosition.Y);
                if (game.carPosition.X < -250) { locked = true; }
            }
            else
            {
                // Releasing the button resets the step, so the drift pulls the car back toward
                // zero.
                incrementor = 0;
            }


            if (game.carPosition.X < -900)
            {
                game.carExplosion.Play();
                game.StopSong();
                game.RoomTeleport(6);
                game.FlashScreen();
                cinemaObject.AdvanceScene();

            }
        }
        public override void Draw(SleepGame game, GraphicsDeviceManager graphics, GameTime gameTime, SpriteBatch spriteBatch, Camera2D camera)
        {
            // The car is drawn at carPosition with no camera transform, and before the base
            // content.
            spriteBatch.Draw(game.car, game.carPosition, Color.White);
            base.Draw(game, graphics, gameTime, spriteBatch, camera);
        }

        //do actions only once per state...
        private void OnEnterState(SleepGame game)
        {
            if (entered) return;
            game.RoomTeleport(1);// engine idle starts when entering room of this scene
        }
    }

}
