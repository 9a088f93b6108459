using System.Timers;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace sleep
{
    /// <summary>
    /// Cutscene step that fades the screen to opaque black, optionally starting from a given
    /// colour, then advances the scene.
    /// </summary>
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
            // TransparentBlack doubles as "no start colour", so the given colour is applied once
            // on the first update only.
            if (initialColor != Color.Transparent)
            {
                game.FadeColor = initialColor;
                initialColor = Color.Transparent;
            }

            base.Update(gameTime, game);

            UpdateFade(game);

            // Once the fade finishes this is cleared, so the world stops updating even if this
            // state keeps running.
            if (!updateWorld)
                return;

            game.UpdateZone(gameTime);
            game.UpdateCamera(gameTime);
        }

        /// <summary>
        /// Each call raises alpha by 3 and lowers each colour channel by 3, clamped to 0..255; from
        /// TransparentBlack it takes 85 updates to reach black.
        /// </summary>
        private void UpdateFade(SleepGame game)
        {
            Color clr = game.FadeColor;

            // The byte would wrap past 255 without this clamp, so the last step snaps to 255.
            if (clr.A <= 252)
            {
                clr.A += 3;
            }
            else { clr.A = 255; }

            // Checking before subtracting keeps the byte from wrapping below zero.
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


            // Color.Black is reached only when all four channels hit their limits, so the slowest
            // channel sets the length of the fade.
            if (clr == Color.Black)
            {
                updateWorld = false;
                cinemaObject.AdvanceScene();
            }
        }
    }
    /// <summary>
    /// Cutscene step that plays six eye frames in turn, from eyeClose6 to eyeClose1, then moves to
    /// a given state or the next scene.
    /// </summary>
    public class EyesOpen : CinemaState
    {
        Vector2 renderPosition;
        CinemaState nextState;
        AnimationPlayer sprite;
        Animation[] animationSet;
        int animationCounter;

        public EyesOpen(Cinema c, SleepGame game)
        {
            cinemaObject = c;
            renderPosition = new Vector2(426f, 480f);

            animationSet = new Animation[6];
            animationSet[0] = new Animation(game.Content.Load<Texture2D>("Menus/eyes/eyeClose6"), 853, 0.05f, false);
            animationSet[1] = new Animation(game.Content.Load<Texture2D>("Menus/eyes/eyeClose5"), 853, 0.05f, false);
            animationSet[2] = new Animation(game.Content.Load<Texture2D>("Menus/eyes/eyeClose4"), 853, 0.05f, false);
            animationSet[3] = new Animation(game.Content.Load<Texture2D>("Menus/eyes/eyeClose3"), 853, 0.05f, false);
            animationSet[4] = new Animation(game.Content.Load<Texture2D>("Menus/eyes/eyeClose2"), 853, 0.05f, false);
            animationSet[5] = new Animation(game.Content.Load<Texture2D>("Menus/eyes/eyeClose1"), 853, 0.05f, false);
            // animationCounter is still 0 here, so the first frame set is eyeClose6.
            sprite.PlayAnimation(animationSet[animationCounter]);
        }
        public EyesOpen(Cinema c, SleepGame game, CinemaState nxt) : this(c, game)
        {
            nextState = nxt;
        }

        public override void Update(GameTime gameTime, SleepGame game)
        {
            // Clears any fade left by an earlier step, so the eyes are seen unobscured.
            game.FadeColor = Color.Transparent;

            // A finished set moves the index on first, so the next set starts at once.
            if (sprite.CurrentAnimationIsComplete() && animationCounter < animationSet.Length - 1)
                sprite.PlayAnimation(animationSet[++animationCounter]);
            else
                sprite.PlayAnimation(animationSet[animationCounter]);

            // Only the last set finishing ends this step; a given next state takes the place of
            // advancing the scene.
            if (animationCounter == animationSet.Length - 1 && sprite.CurrentAnimationIsComplete())
            {
                if (nextState != null)
                    game.CurrentState = nextState;
                else
                    cinemaObject.AdvanceScene();

            }


            game.UpdateCamera(gameTime);
        }

        public override void Draw(SleepGame game, GraphicsDeviceManager graphics, GameTime gameTime, SpriteBatch spriteBatch, Camera2D camera)
        {
            sprite.Draw(gameTime, spriteBatch, renderPosition, SpriteEffects.None);
            base.Draw(game, graphics, gameTime, spriteBatch, camera);
        }
    }
}
