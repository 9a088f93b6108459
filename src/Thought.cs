/*
 * A cinema state that writes a string to the game's on-screen text, revealing one more character
 * each time the per-character delay elapses, then asks the cinema to advance its scene. With no
 * delay the whole string is shown and the scene advanced on the first update. Holding the optional
 * advance button shortens the wait per character.
 */
using System;
using Microsoft.Xna.Framework;

namespace sleep
{
    public class Thought : CinemaState
    {
        string completeText;
        int textCounter;
        float counter;

        //optional How long a character will appear for 
        float delay;

        //optional button to advance text when end is reached
        Button advance;

        public Thought(Cinema c, string toDisplay)
        {
            cinemaObject = c;
            completeText = toDisplay;
            delay = 0;
            counter = 0;
            textCounter = 0;
        }

        public Thought(Cinema c, float charDelay, string toDisplay)
        {
            cinemaObject = c;
            completeText = toDisplay;
            delay = charDelay;
            counter = 0;
            textCounter = 0;
        }

        public Thought(Cinema c, float charDelay, Button adv, string toDisplay)
        {
            cinemaObject = c;
            completeText = toDisplay;
            delay = charDelay;
            counter = 0;
            textCounter = 0;
            advance = adv;
        }

        public Thought(Cinema c, float time)
        {
            cinemaObject = c;
            stateTimer = TimeSpan.FromSeconds(time);
        }

        public void SetTimer(float time)
        {
            stateTimer = TimeSpan.FromSeconds(time);
        }

        public override void Update(GameTime gameTime, SleepGame game)
        {
            base.Update(gameTime, game);

            // Cleared on every update, so the text stays unfaded while this state runs.
            game.fadeEmoText = false;
            //Update the text to delay
            if (delay > 0)
            {
                //Check if the advance
                float delayTime = delay;
                // By the enum's order, ">= Pressed" matches Pressed, Charging and ChargeComplete.
                if (advance != null && advance.Update(gameTime) >= ButtonAction.Pressed)
                {
                    delayTime = .005f;
                }

                // While waiting it returns early, so UpdateCamera is skipped on those frames.
                if (counter < delayTime)
                {
                    counter += (float) gameTime.ElapsedGameTime.TotalSeconds;
                    return;
                }
                else
                {
                    counter = 0;
                    // textCounter runs from 0 to Length inclusive; for "Hi" the display shows "",
                    // "H", "Hi", and the following tick advances the scene.
                    if (textCounter <= completeText.Length)
                        game.SetEmoText(completeText.Substring(0, textCounter++));
                    else
                        cinemaObject.AdvanceScene();
                }
            }
            else
            {
                game.SetEmoText(completeText);
                cinemaObject.AdvanceScene();
            }

            game.UpdateCamera(gameTime);
        }

    }
}
