/*
 * Fades the screen to black one step per update while, by default, the zone and camera keep
 * updating underneath. A non-transparent starting colour is copied into the game's fade on the
 * first update. Each update raises alpha and lowers red, green and blue by 3. Once the fade is
 * opaque black, the world stops updating and the cinema advances.
 */
using System.Timers;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace sleep
{
    public class QuickFade : CinemaState
    {
        Color initialColor = Color.Transparent;
        bool updateWorld = true;

        public QuickFade(Cinema c)
        {
            cinemaObject = c;
        }
        public QuickFade(Cinema c, bool update)
        {
            cinemaObject = c;
            updateWorld = update;
        }
        public QuickFade(Cinema c, Color clr)
        {
            cinemaObject = c;
            initialColor = clr;
        }
        public QuickFade(Cinema c, Color clr, bool update)
        {
            cinemaObject = c;
            initialColor = clr;
            updateWorld = update;
        }

        public override void Update(GameTime gameTime, SleepGame game)
        {
            if (initialColor != Color.Transparent)
            {
                game.FadeColor = initialColor;
                initialColor = Color.Transparent;
            }

            base.Update(gameTime, game);

            UpdateFade(game);

            if (!updateWorld)
                return;

            game.UpdateZone(gameTime);
            game.UpdateCamera(gameTime);
        }

        private void UpdateFade(SleepGame game)
        {
            Color clr = game.FadeColor;

            // From alpha 0, 85 steps of 3 reach 255 exactly. The clamps cover channels that don't
            // start at a multiple of 3.
            if (clr.A <= 252)
            {
                clr.A += 3;
            }
            else { clr.A = 255; }

            if (clr.B >= 3)
            {
                clr.B -= 3;
            }
            else { clr.B = 0; }

            if (clr.G >= 3)
            {
                clr.G -= 3;
            }
            else { clr.G = 0; }

            if (clr.R >= 3)
            {
                clr.R -= 3;
            }
            else { clr.R = 0; }

            game.FadeColor = clr;


            if (clr == Color.Black)
            {
                updateWorld = false;
                cinemaObject.AdvanceScene();
            }
        }
    }
}
