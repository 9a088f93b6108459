/*
 * Plays a scripted car approach. On its first update the car is placed far to the left; each
 * update then moves it right by a step that grows by 1 every third update, until it passes X 370.
 * At that point the explosion sound plays, the song stops, the screen flashes and the cinema
 * advances. Clearing entered hides the car and makes the next entry reset the position and the
 * speed.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
namespace sleep
{
    public class CarBossIntro : CinemaState
    {
        private Random random = new Random(262649);
        private Button expectedButton;
        private int counter = 0;
        private int incrementor = 1;

        public CarBossIntro(Cinema c): base()
        {
            cinemaObject = c;
        }

        public CarBossIntro(Cinema c, Button button) : base()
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
            base.Update(gameTime, game);
            OnEnterState(game);
            HandleInput(game);
            game.UpdateZone(gameTime);
            game.UpdateCamera(gameTime);
        }

        public void HandleInput(SleepGame game)
        {
                // The Y set here on every update replaces the -100 set on entry.
                int yPos = -185;

                game.carPosition.Y = yPos;
                int endPositionX = 370;
                if (game.carPosition.X < endPositionX)
                {
                    
                    game.carPosition = new Vector2(game.carPosition.X + (incrementor), game.carPosition.Y);
                }
                // counter wraps every 3 updates, so the speed runs 1,1,1,2,2,2,3 and so on; the
                // car covers the 1370 pixels from -1000 in about 90 updates.
                counter++;
                if (counter > 2)
                {
                    incrementor += 1;
                    counter = 0;
                }
                if(game.carPosition.X > endPositionX)
                {
                    entered = false;
                    game.carExplosion.Play();
                    game.StopSong();            
                    game.FlashScreen();
                    cinemaObject.AdvanceScene();
                }

        }
        public override void Draw(SleepGame game, GraphicsDeviceManager graphics, GameTime gameTime, SpriteBatch spriteBatch, Camera2D camera)
        {
            // Nothing is drawn until the first update after entry, or after the explosion, since
            // entered is false then.
            if (!entered)
                return;

           spriteBatch.Draw(game.car, game.carPosition, null, Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.FlipHorizontally, 0f);
           base.Draw(game, graphics, gameTime, spriteBatch, camera); 
        }

        private void OnEnterState(SleepGame game)
        {
            if (entered)
                return;
            game.carPosition.X = -1000;
            game.carPosition.Y = -100;
            counter = 0;
            incrementor = 1;
            
            entered = true;
        }
    }
}
