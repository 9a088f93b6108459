/*
 * Applies a knockback. The entity is made collidable and, on the first update, given the throw
 * velocity; it then flashes red and moves under this state's physics for 500 ms. When the timer
 * runs out, the timer and flag are reset, the entity is set active and collidable again, and it
 * decides its next state.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
namespace sleep
{
    public class ThrownState : State
    {
        private Vector2 aggressorPosition;
        private Vector2 throwVel;
        private const int launchTime = 500;
        private bool isStunned;
        public ThrownState(Entity e, Vector2 thrown)
        {
            entity = e;
            entity.IsEntityCollidable = true;
            throwVel = thrown;
            resetTimer();
            isStunned = false;
        }


        public void SetAggressor(Entity e)
        {
            aggressorPosition = e.Position;
        }

        public override void Update(GameTime gameTime)
        {
           
            entity.sprite.SetFlashRenderColor(Color.Red);
            if (!isStunned)
            {
                entity.Velocity = throwVel;
                isStunned = true;
            }
            stateTimer -= gameTime.ElapsedGameTime;
            if (stateTimer <= TimeSpan.Zero)
            {
                resetTimer();
                
                isStunned = false;
                entity.SetToActive(entity);
                entity.IsEntityCollidable = true;
                entity.StateMachineDecision();
            }
            else
            {
                ApplyPhysics(gameTime);
            }
        }

        public override void ApplyPhysics(GameTime gameTime)
        {
            //cancel velocity on wall/ground collision
            float elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;
            Vector2 currentVel = entity.Velocity;

            // The throw keeps pushing: X speed grows by throwVel.X per second, e.g. a throw of 300
            // adds 5 per update at 1/60 s.
            currentVel.X += (throwVel.X * elapsed);

            // Gravity is added and the vertical speed is clamped to plus or minus MaxFallSpeed.
            currentVel.Y = MathHelper.Clamp(currentVel.Y + entity.GravityAcceleration * elapsed, -entity.MaxFallSpeed, entity.MaxFallSpeed);

            entity.PreviousPosition = entity.Position;
            entity.Position += (currentVel * elapsed);
            // Positions are rounded to whole pixels, so an axis that did not move this update is
            // treated as blocked and its speed is zeroed. A speed under 30 pixels per second moves
            // less than half a pixel at 1/60 s and is zeroed the same way.
            entity.Position = new Vector2((float)Math.Round(entity.Position.X), (float)Math.Round(entity.Position.Y));
            if (entity.Position.X == entity.PreviousPosition.X)
                currentVel.X = 0;

            if (entity.Position.Y == entity.PreviousPosition.Y)
                currentVel.Y = 0;

            entity.Velocity = currentVel;
        }
        private void resetTimer()
        {
            stateTimer = TimeSpan.FromMilliseconds(launchTime);
        }
    }
}
