/*
 * Knockback state: on its first update it launches the entity away from its target with a fixed
 * impulse, makes it flicker red and disables entity collisions. It then applies gravity physics
 * for 700 ms, after which it restores collisions and lets the entity choose its next state.
 * SetAggressor must be called before the first Update, because the launch direction comes from
 * entity.target.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;

namespace sleep
{
    public class KnockBackState : State
    {
        private const int knockBackTime = 700;
        private bool isStunned;
        private Vector2 aggressorPosition;

        public KnockBackState(Entity e)
        {
            entity = e;
            // Collisions are turned off as soon as the state is created, not only when it first
            // updates.
            entity.IsEntityCollidable = false;
            resetTimer();
            isStunned = false;
        }
        public void SetAggressor(Entity e)
        {
            // The launch step reads the target's position, so the target must be set before the
            // first Update.
            entity.target = e;
            aggressorPosition = e.Position;
        }

        public override void Update(GameTime gameTime)
        {
            if (!isStunned)
            {
                isStunned = true;
                entity.IsEntityCollidable = false;
                // On a fresh state the timer is 700 ms, so the flicker lasts 1400 ms, longer than
                // the knockback itself.
                entity.sprite.setFlicker(stateTimer + stateTimer);
                entity.sprite.SetFlashRenderColor(Color.Red);
                // Only the sign of the X difference is used. For example, an entity at x 100 hit
                // by a target at x 160 gets X of -250, and Y is always -500.
                Vector2 impactForce = entity.Position - entity.target.Position;
                impactForce.Y = -500f;
                if (impactForce.X < 0)
                    impactForce.X = -250f;
                else
                    impactForce.X = 250f;
                entity.Velocity = impactForce;

            }
            stateTimer -= gameTime.ElapsedGameTime;

            if (stateTimer <= TimeSpan.Zero)
            {

                // The timer and the stun flag are reset so that the same instance can be reused
                // for the next hit.
                resetTimer();
                isStunned = false;
                entity.IsEntityCollidable = true;
                entity.StateMachineDecision();
                return;
            }
            //physics
            ApplyPhysics(gameTime);
        }

        public override void ApplyPhysics(GameTime gameTime)
        {
            float elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;
            Vector2 velocity = entity.Velocity;

            // Gravity is added, then the result is clamped to plus or minus MaxFallSpeed; with the
            // player values, -500 plus 2500 times 0.016 gives -460.
            velocity.Y = MathHelper.Clamp(velocity.Y + entity.info.GravityAcceleration * elapsed, -entity.info.MaxFallSpeed, entity.info.MaxFallSpeed);



            velocity.X = MathHelper.Clamp(velocity.X, -entity.info.MaxMoveSpeed, entity.info.MaxMoveSpeed);

            entity.PreviousPosition = entity.Position;
            entity.Position += velocity * elapsed;
            // Rounding to whole pixels means a frame step under half a pixel counts as no movement
            // in the checks below.
            entity.Position = new Vector2(
              (float)Math.Round(entity.Position.X),
              (float)Math.Round(entity.Position.Y));

            //if collided set velocity to 0
            if (entity.Position.X == entity.PreviousPosition.X)
                velocity.X = 0;
            // For example, a Y velocity of 20 at 0.016 s moves 0.32 units, rounds back to the same
            // Y, and sets the Y velocity to zero.
            if (entity.Position.Y == entity.PreviousPosition.Y)
                velocity.Y = 0;
            entity.Velocity = velocity;
        }

        private void resetTimer()
        {
            stateTimer = TimeSpan.FromMilliseconds(knockBackTime);
        }
    }
}
