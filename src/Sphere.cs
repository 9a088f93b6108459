/*
 * Implements a circle effect that stays centered on the player and can only be switched on after a
 * cooldown. SetActive(true) succeeds only when ready, opening a 400 ms window in which Update runs
 * collisions and steps through six animations. When the window ends the sphere switches itself off
 * and resets its animation. While inactive, the 500 ms cooldown counts down and sets ready again,
 * so a new activation can follow; HugSphere overrides the collision resolution and SetActive.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
namespace sleep
{
    public class Sphere : Entity
    {
        /// <summary>
        /// True once the cooldown has run out; SetActive(true) is ignored until then.
        /// </summary>
        protected bool ready;
        protected Color renderColor;
        protected TimeSpan activeTimer;
        /// <summary>
        /// Also set to 500 ms at creation, so the first activation is possible only after 500 ms of
        /// inactive updates.
        /// </summary>
        protected TimeSpan cooldownTimer;
        protected Animation[] animationSet;
        /// <summary>
        /// Index into animationSet; reset to 0 on deactivation.
        /// </summary>
        protected int animationCounter;
        public Sphere(ContentManager cm, Vector2 position, Color clr)
        {
            renderColor = clr;
            animationSet = new Animation[6];
            LoadContent(cm);
            Reset(position,Vector2.Zero);
            IsActive = false;
            IsEntityCollidable = true;
            ready = false;
            resetTimer(ref cooldownTimer,500);
        }
        public Sphere(ContentManager cm, Vector2 position, Vector2 vel)
        {
            renderColor = Color.White;
            animationSet = new Animation[6];
            LoadContent(cm);
            Reset(position,vel);
            IsActive = false;
            IsEntityCollidable = true;
            ready = false;
            resetTimer(ref cooldownTimer,500);
        }

        public virtual void LoadContent(ContentManager cm)
        {
            defaultAnimation = new Animation(cm.Load<Texture2D>("Sprites/effect/circle"), 183, .01f, false);
            animationSet[0] = new Animation(cm.Load<Texture2D>("Sprites/effect/circle_1"), 183, .01f, false);
            animationSet[1] = new Animation(cm.Load<Texture2D>("Sprites/effect/circle_2"), 183, .01f, false);
            animationSet[2] = new Animation(cm.Load<Texture2D>("Sprites/effect/circle_3"), 183, .01f, false);
            animationSet[3] = new Animation(cm.Load<Texture2D>("Sprites/effect/circle_4"), 183, .01f, false);
            animationSet[4] = new Animation(cm.Load<Texture2D>("Sprites/effect/circle_5"), 183, .01f, false);
            animationSet[5] = new Animation(cm.Load<Texture2D>("Sprites/effect/circle_6"), 183, .01f, false);
            sprite.PlayAnimation(defaultAnimation);
            sprite.SetRenderColor(renderColor);
            int width = 183;
            int left = 0;
            int height = 183;
            int top = 0;
            // Collision bounds are a 183 by 183 square at the sprite's origin.
            localBounds = new Rectangle(left, top, width, height);
        }

        public virtual void Reset(Vector2 position, Vector2 vel)
        {
            base.Reset(position);
            Velocity = vel;
            IsActive = true;
            sprite.PlayAnimation(defaultAnimation);
        }

        public void Update(GameTime gameTime, List<Entity> entities, Vector2 playerPos)
        {
            base.Update(gameTime);
            // Position follows the player on every update, even while inactive, so the sphere
            // appears where the player is when it is activated.
            Position = playerPos;
            if (!IsActive)
            {
                // The cooldown only counts down while inactive; once ready it stays at zero until
                // the next activation sets it again.
                if (!ready)
                {
                    cooldownTimer -= gameTime.ElapsedGameTime;
                    if (cooldownTimer <= TimeSpan.Zero)
                    {
                        ready = true;
                        cooldownTimer = TimeSpan.Zero;
                    }
                }
                
                return;
            }
            activeTimer -= gameTime.ElapsedGameTime;
            if (activeTimer <= TimeSpan.Zero && !ready)
            {
                SetActive(false);
                return;
            }
            HandleEntityCollision(entities);

            // When an animation finishes, the next one is started and the index moves on. The
            // check against Length - 1 caps the index at 5, so both PlayAnimation calls stay
            // within the six-element set.
            if (sprite.CurrentAnimationIsComplete() && animationCounter < animationSet.Length - 1)
            {
                sprite.PlayAnimation(animationSet[animationCounter++]);
                return;
            }

            sprite.PlayAnimation(animationSet[animationCounter]);
        }
        public override void DecideEntityCollisionResolution(Entity e)
        {
        }
        private void HandleCollisions()
        {
            
        }

        public override void Draw(GameTime gameTime, SpriteBatch spriteBatch, Camera2D camera)
        {
            if (!IsActive)
            {
                return;
            }
            sprite.SetRenderColor(renderColor);
            sprite.Draw(gameTime, spriteBatch, camera.Transform(Position), flip);

        }
        public override void SetActive(bool active)
        {
            // A request to activate while not ready is dropped with no effect.
            if (active && ready)
            {
                IsActive = active;
                ready = false;
                // Starts the 400 ms active window, and the 500 ms cooldown that follows it.
                resetTimer(ref activeTimer,400);
                resetTimer(ref cooldownTimer,500);
            }
            // Deactivation is always accepted and rewinds the animation sequence, so the next
            // activation starts from the first animation.
            if (!active)
            {
                IsActive = active;
                animationCounter = 0;
                sprite.ResetAnimation();
            }
        }
        private void resetTimer(ref TimeSpan timer, int ms)
        {
            timer = TimeSpan.FromMilliseconds(ms);
        }
        /// <summary>
        /// Unlike SetActive(false), this also turns off entity collisions and leaves the animation
        /// index unchanged.
        /// </summary>
        public void KillBullet()
        {
            IsActive = false;
            IsEntityCollidable = false;
        }
    }
}
