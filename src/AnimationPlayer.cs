using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Linq;

namespace sleep
{
    /// <summary>
    /// Controls playback of an Animation.
    /// </summary>
    public struct AnimationPlayer
    {
        #region Properties

        // Returns the animation currently playing.
        public Animation CurrentAnimation
        {
            get { return currentAnimation; }
        }
        Animation currentAnimation;


        // Gets the source rectangle of the current frame in the animation.
        public Rectangle CurrentFrame
        {
            get 
            {
                // Frames sit side by side in one horizontal strip, so frame 3 of a 26-pixel-wide
                // animation starts at x = 78.
                return new Rectangle(FrameIndex * CurrentAnimation.FrameWidth, 0, 
                    CurrentAnimation.FrameWidth, CurrentAnimation.FrameHeight); 
            }
        }
        public int FrameIndex { get { return frameIndex; } }

        public Color RenderColor { get { return renderColor; } }

        public Vector2 Origin
        {
            get
            {
                // Bottom-centre of the frame, so the draw position marks where the sprite stands.
                // A 26x40 frame gives (13, 40).
                return new Vector2(CurrentAnimation.FrameWidth / 2.0f, CurrentAnimation.FrameHeight);
            }
        }
        public Vector2 Center
        {
            get
            {
                return new Vector2(CurrentAnimation.FrameWidth / 2.0f, CurrentAnimation.FrameHeight / 2.0f);
            }
        }

        #endregion


        #region Fields
        // The current frame in the animation.
        int frameIndex;

        // Rendering color
        Color renderColor;

        // The amount of time in seconds that the current frame has been shown for.
        float time;

        // Placeholder for strobing flash
        bool flash;
        int flashCounter;

        bool complete;

        bool flicker;
        TimeSpan flickerTimer;
        #endregion

        #region Public Methods


        /// <summary>
        /// Begins or continues playback of an animation.
        /// </summary>
        public void PlayAnimation(Animation nextAnimation)
        {
            // If this animation is already running, do not restart it.
            if (CurrentAnimation == nextAnimation)
                return;

            // Start the new animation.
            currentAnimation = nextAnimation;
            // Switching animation always starts again from frame 0 in white, with flash, flicker
            // and completion cleared.
            ResetAnimation();
        }
        public void ResetAnimation()
        {
            frameIndex = 0;
            time = 0;
            renderColor = Color.White;
            flash = false;
            complete = false;
            flickerTimer = TimeSpan.Zero;
        }

        /// <summary>
        /// Updates the flicker and flash effects.
        /// </summary>
        public void Update(GameTime gameTime)
        {
            // Visibility toggles on every Update while the timer is positive, so the blink rate
            // follows the update rate, not the timer length.
            if (flickerTimer > TimeSpan.Zero)
            {
                flickerTimer -= gameTime.ElapsedGameTime;
                flicker = !flicker;
            }
            else
            {
                flicker = false;
            }

            if (flash)
            {
                // Post-increment means the counter checks 0 through 10, so the flash colour holds
                // for 11 updates before going back to white.
                if (flashCounter++ >= 10)
                {
                    flash = false;
                    SetRenderColor(Color.White);
                }
            }
        }

        /// <summary>
        /// Frames advance only here, so an animation that is not drawn does not move on.
        /// </summary>
        public void Draw(GameTime gameTime, SpriteBatch spriteBatch, Vector2 position, SpriteEffects spriteEffects)
        {
            // PlayAnimation must be called before the first Draw.
            if (CurrentAnimation == null)
                throw new NotSupportedException("No animation is currently playing.");

            // Process passing time.
            time += (float)gameTime.ElapsedGameTime.TotalSeconds;
            // A loop rather than an if, so a long frame gap skips ahead by several frames.
            while (time > CurrentAnimation.FrameTime)
            {
                time -= CurrentAnimation.FrameTime;

                // Advance the frame index; looping or clamping as appropriate.
                if (CurrentAnimation.IsLooping)
                {
                    frameIndex = (frameIndex + 1) % CurrentAnimation.FrameCount;
                }
                else
                {
                    // advance the frame index, but dont loop it
                    frameIndex = Math.Min(frameIndex + 1, CurrentAnimation.FrameCount - 1);

                    // With 5 frames, complete becomes true once the index reaches 4, the last frame.
                    // It stays true until ResetAnimation, and looping animations never set it.
                    if (frameIndex >= CurrentAnimation.FrameCount - 1)
                        complete = true;
                }
            }

            Rectangle sourceRectangle = CurrentFrame;
            
            //Draw 
            if (!flicker)
            {
                // Hidden flicker frames skip only the draw. Frame time still advances above.
                spriteBatch.Draw(CurrentAnimation.Texture, position, sourceRectangle, renderColor,
                    0.0f, Origin, 1.0f, spriteEffects, 0.0f);
            }
        }

        /// <summary>
        /// Sets the RenderColor of the sprite
        /// </summary>
        /// <param name="nextColor"></param>
        public void SetRenderColor(Color nextColor)
        {
            renderColor = nextColor;
        }

        /// <summary>
        /// The flash colour lasts about 11 Updates, then Update restores white.
        /// </summary>
        public void SetFlashRenderColor(Color nextColor)
        {
            flash = true;
            flashCounter = 0;
            SetRenderColor(nextColor);
        }

        public void setFlicker(TimeSpan amount)
        {
            flickerTimer = amount;
        }

        public bool CurrentAnimationIsComplete()
        {
            return complete;
        }

        #endregion
    }
}
