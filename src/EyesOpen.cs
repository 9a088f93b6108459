/*
 * Plays six eyelid strips in order, from eyeClose6 down to eyeClose1, while holding the game's
 * fade at transparent. Each Update moves on to the next strip once the current one completes. When
 * the last strip completes, control passes to the state given to the constructor or, if none was
 * given, the cinema advances its scene. The camera keeps updating throughout, and Draw puts the
 * current frame at a fixed screen point before the base drawing.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace sleep
{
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

            // Each strip uses 853-pixel frames, one cell width, at 0.05 seconds a frame, and none
            // loop, so each one can report that it has completed.
            animationSet = new Animation[6];
            animationSet[0] = new Animation(game.Content.Load<Texture2D>("Menus/eyes/eyeClose6"), 853, 0.05f, false);
            animationSet[1] = new Animation(game.Content.Load<Texture2D>("Menus/eyes/eyeClose5"), 853, 0.05f, false);
            animationSet[2] = new Animation(game.Content.Load<Texture2D>("Menus/eyes/eyeClose4"), 853, 0.05f, false);
            animationSet[3] = new Animation(game.Content.Load<Texture2D>("Menus/eyes/eyeClose3"), 853, 0.05f, false);
            animationSet[4] = new Animation(game.Content.Load<Texture2D>("Menus/eyes/eyeClose2"), 853, 0.05f, false);
            animationSet[5] = new Animation(game.Content.Load<Texture2D>("Menus/eyes/eyeClose1"), 853, 0.05f, false);
            sprite.PlayAnimation(animationSet[animationCounter]);
        }
        public EyesOpen(Cinema c, SleepGame game, CinemaState nxt) : this(c, game)
        {
            nextState = nxt;
        }

        public override void Update(GameTime gameTime, SleepGame game)
        {
            game.FadeColor = Color.Transparent;

            // A finished set moves the index on first, so the next set starts at once.
            if (sprite.CurrentAnimationIsComplete() && animationCounter < animationSet.Length - 1)
                sprite.PlayAnimation(animationSet[++animationCounter]);
            else
                sprite.PlayAnimation(animationSet[animationCounter]);

            if (animationCounter == animationSet.Length - 1 && sprite.CurrentAnimationIsComplete())
            {
                // A null next state falls back to the cinema's own scene order.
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
