/*
 * A melee strike entity owned by the player. While active, it follows the player at a
 * direction-dependent offset, hits enemies and balls it overlaps, and switches itself off when its
 * animation finishes. SetParent has to run before any strike, because activation and collisions
 * read the player's movement, pitch and facing. SetActive(true) picks the horizontal, vertical or
 * diagonal animation with its matching hit box, offset and flip. Update then repositions the
 * strike each frame and handles collisions, and Draw renders it only while active.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System.Collections.Generic;

namespace sleep
{
    public class HurtAttack : Entity
    {
        public HurtAttack(ContentManager cm, Vector2 position) : base()
        {
            LoadContent(cm);
            Reset(position, Vector2.Zero);

            // Reset leaves the attack active, so this turns it off until SetActive(true) starts a
            // strike.
            IsActive = false;

            IsEntityCollidable = true;
        }

        protected Animation horizontal;
        protected Animation vertical;
        protected Animation diagonal;
        protected Rectangle horizontalBounds;
        protected Rectangle verticalBounds;
        protected Rectangle diagonalBounds;

        public void LoadContent(ContentManager cm)
        {
            horizontal = new Animation(cm.Load<Texture2D>("Sprites/effect/Hurt/hurt_horizontal"), 116, 0.1f, false);
            vertical = new Animation(cm.Load<Texture2D>("Sprites/effect/Hurt/hurt_vertical"), 38, 0.1f, false);
            diagonal = new Animation(cm.Load<Texture2D>("Sprites/effect/Hurt/hurt_upDiagonal"), 88, 0.1f, false);

            defaultAnimation = horizontal;

            horizontal.SetStopFrame(5);
            vertical.SetStopFrame(5);
            diagonal.SetStopFrame(5);

            // Hit boxes are in sprite-local pixels and are swapped into localBounds together with
            // their animation, so the collision area follows the drawn shape.
            horizontalBounds = new Rectangle(2, 1, 114, 18);
            verticalBounds = new Rectangle(1, 2, 36, 114);
            diagonalBounds = new Rectangle(2, 2, 86, 96);

            localBounds = horizontalBounds;
        }

        /// <summary>
        /// This is the offset from the player's position chosen by DecideAnimation. Branches that
        /// do not set a component leave it at its value from the previous strike.
        /// </summary>
        private Vector2 offset;
        public override void DecideEntityCollisionResolution(Entity e)
        {
            string s = Entity.GetType(e);
            if (s == "Enemy")
            {
                // An enemy always takes 25 damage and triggers a player thought. Only an enemy not
                // under player control is also knocked back, with this attack as its target and
                // its entity collision turned off.
                player.AddThought("Stop");
                e.TakeDamage(25);
                if(!e.IsUnderPlayerControl)
                {
                    e.IsEntityCollidable = false;
                    e.target = this;
                    e.CurrentState = new KnockBackState(e);
                }
            }
            if(s == "Ball")
            {
                // A ball takes 10 damage and is always knocked back, with no control check.
                e.TakeDamage(10);
                e.target = this;
                e.CurrentState = new KnockBackState(e);
            }
        }
        
        private void resetTimer(ref TimeSpan timer, int ms)
        {
            timer = TimeSpan.FromMilliseconds(ms);
        }

        Player player;
        public override void SetParent(Entity e)
        {
            base.SetParent(e);
            // The cast requires the parent to be a Player; any other entity type throws
            // InvalidCastException here.
            player = (Player)parent;
        }

        #region Methods

        /// <summary>
        /// Resets the attack to the specified position.
        /// </summary>
        /// <param name="position">The position to spawn the attack at.</param>
        public virtual void Reset(Vector2 position, Vector2 vel)
        {
            base.Reset(position);
            Velocity = vel;
            IsActive = true;

            sprite.PlayAnimation(defaultAnimation);
        }

        /// <summary>
        /// Updates the attack.
        /// </summary>
        /// <param name="gameTime">Time passed since the last call to Update.</param>
        public void Update(GameTime gameTime, List<Entity> entities, Vector2 playerPos)
        {
            base.Update(gameTime);

            // The strike is moved to the player every frame, even while inactive.
            Position = playerPos + offset;
            
            // A finished animation ends the strike, and collisions are skipped from that frame on.
            if (sprite.CurrentAnimationIsComplete())
                SetActive(false);

            // Early out
            if (!IsActive)
                return;

            HandleEntityCollision(entities);
        }

        /// <summary>
        /// Draws the attack.
        /// </summary>
        /// <param name="gameTime">Time passed since the last call to Draw.</param>
        /// <param name="spriteBatch">SpriteBatch object used to draw the attack.</param>
        public override void Draw(GameTime gameTime, SpriteBatch spriteBatch, Camera2D camera)
        {
            // Early out
            if (!IsActive)
                return;
            
            sprite.Draw(gameTime, spriteBatch, camera.Transform(Position), flip);
        }

        /// <summary>
        /// Activating starts from the horizontal hit box, then picks the direction, whose vertical
        /// or diagonal box replaces it.
        /// </summary>
        public override void SetActive(bool active)
        {
            if (active == true)
            {
                IsActive = active;
                // Horizontal is the default hit box. DecideAnimation overrides it for diagonal or
                // vertical strikes and keeps it when no branch matches.
                localBounds = horizontalBounds;

                DecideAnimation();
            }
            if (active == false)
            {
                IsActive = active;
                // Rewinds the animation so the next activation plays it from the start.
                sprite.ResetAnimation();
            }
        }
        #endregion
        private void DecideAnimation()
        {
            // These are thresholds on the player's input: movement must reach 0.6 in magnitude to
            // count as a direction, and pitch 0.4 to count as up or down. Positive pitch aims
            // upward, since the upward branches use negative Y offsets and screen Y grows
            // downward.
            float minPitch = 0.4f;
            float minMove = 0.6f;

            //left
            if (player.movement <= -minMove)
            {
                // Example: movement -0.8 and pitch 0.5 give the up-left diagonal, drawn unflipped
                // 50 px left of and 60 px above the player.
                if (player.pitch >= minPitch)
                {
                    sprite.PlayAnimation(diagonal);
                    localBounds = diagonalBounds;
                    flip = SpriteEffects.None;
                    offset.X = -50;
                    offset.Y = -60;
                }
                else if (player.pitch <= -minPitch)
                {
                    sprite.PlayAnimation(diagonal);
                    localBounds = diagonalBounds;
                    flip = SpriteEffects.FlipVertically;
                    offset.X = -50;
                    offset.Y = 70;
                }
                else if (player.pitch == 0)
                {
                    sprite.PlayAnimation(horizontal);
                    localBounds = horizontalBounds;
                    offset.Y = -30;

                    flip = player.flip;
                    // offset.X is set only when the player faces left (no flip); facing right
                    // keeps the previous X offset.
                    if (flip == SpriteEffects.None)
                        offset.X = -70;
                }
            }

            //right
            else if (player.movement >= minMove)
            {
                if (player.pitch >= minPitch)
                {
                    sprite.PlayAnimation(diagonal);
                    localBounds = diagonalBounds;
                    // Mirrors the up-left diagonal, with the same 50 and 60 pixel offsets and X
                    // positive.
                    flip = SpriteEffects.FlipHorizontally;
                    offset.X = 50;
                    offset.Y = -60;
                }
                else if (player.pitch <= -minPitch)
                {
                    sprite.PlayAnimation(diagonal);
                    localBounds = diagonalBounds;
                    flip=  SpriteEffects.FlipHorizontally | SpriteEffects.FlipVertically;
                    offset.X = 50;
                    offset.Y = 70;
                }
                else if (player.pitch == 0)
                {
                    sprite.PlayAnimation(horizontal);
                    localBounds = horizontalBounds;
                    offset.Y = -30;

                    flip = player.flip;
                    if (flip == SpriteEffects.FlipHorizontally)
                        offset.X = 70;
                }
                
            }
            
            // none
            else if (Math.Abs(player.pitch) < minPitch)
                {
                    sprite.PlayAnimation(horizontal);
                    localBounds = horizontalBounds;
                    offset.Y = -30;

                    flip = player.flip;
                    if (flip == SpriteEffects.None)
                        offset.X = -70;
                    else if(flip == SpriteEffects.FlipHorizontally)
                        offset.X = 70;
                }

            // UP AND DOWN
            else if (player.pitch > 0)
            {
                // A straight-up strike sits 80 px above the player. A straight-down strike uses
                // the same sprite flipped vertically, 100 px below.
                sprite.PlayAnimation(vertical);
                localBounds = verticalBounds;
                flip = SpriteEffects.None;
                offset.Y = -80;
                offset.X = 0;
            }
            else if (player.pitch < 0)
            {
                sprite.PlayAnimation(vertical);
                localBounds = verticalBounds;
                flip = SpriteEffects.FlipVertically;
                offset.Y = 100;
                offset.X = 0;
            }
        }
    }
}
