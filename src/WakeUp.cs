/*
 * A cinema state that shows the wake-up overlay and types a line into the HUD emo text. It adds
 * one more character each time delay seconds have built up. Once the full line has shown, it turns
 * text fading back on and advances the scene. Update runs the base state first, then the text step
 * and the camera.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace sleep
{
    public class WakeUp : CinemaState
    {
        Texture2D wakeUp;
        Vector2 position;
        bool updateWorld = true;
        bool preparedToAdvance;

        int textCounter;
        float counter;
        string completeText = "I just had the strangest dream.";
        float delay = .05f;

        public WakeUp(Cinema c, SleepGame game)
        {
            this.cinemaObject = c;
            wakeUp = game.Content.Load<Texture2D>("Overlays/awake");
            position = new Vector2(640+4, 300);
            counter = 0;
            textCounter = 0;
        }

        public override void Update(Microsoft.Xna.Framework.GameTime gameTime, SleepGame game)
        {
            base.Update(gameTime, game);
            if (!updateWorld) return;
            HandleText(gameTime, game);
            game.UpdateCamera(gameTime);
        }
        public override void Draw(SleepGame game, GraphicsDeviceManager graphics, GameTime gameTime, SpriteBatch spriteBatch, Camera2D camera)
        {
            spriteBatch.Draw(wakeUp, position, Color.White);
            base.Draw(game, graphics, gameTime, spriteBatch, camera);
        }

        public void HandleText(GameTime gameTime, SleepGame game)
        {
            if (!preparedToAdvance)
            {
                // Fading stays off while typing, so each partial line stays fully visible.
                game.fadeEmoText = false;
                if (delay > 0)
                {
                    if (counter < delay)
                    {
                        counter += (float)gameTime.ElapsedGameTime.TotalSeconds;
                        return;
                    }
                    else
                    {
                        counter = 0;
                        // textCounter runs from 0 to the full length inclusive. The 31-character
                        // line therefore takes 32 steps, from an empty prefix to the whole text,
                        // before preparedToAdvance is set.
                        if (textCounter <= completeText.Length)
                            game.SetEmoText(completeText.Substring(0, textCounter++));
                        else
                        {
                            preparedToAdvance = true;
                        }
                    }
                }
                else
                {
                    // A delay of 0 or less skips typing: it shows the whole line and advances at
                    // once.
                    game.SetEmoText(completeText);
                    cinemaObject.AdvanceScene();
                }
            }
            else
            {
                game.fadeEmoText = true;
                cinemaObject.AdvanceScene();
            }
        }
    }
}
