/*
 * Airborne movement state. Each update applies air physics to the entity, and once it touches
 * ground it hands over to WalkState or IdleState, depending on how far the stick is pushed.
 * Horizontal speed is capped at the entity's walk speed, or at its run speed with the
 * three-argument constructor.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace sleep
{
    /// <summary>
    /// The state of an entity that is falling.
    /// </summary>
    public class FallState : State
    {
        private float moveSpeed;
        private float gravity;

        public FallState(Entity e, float grav)
        {
            entity = e;
            moveSpeed = entity.info.WalkSpeed;
            gravity = grav;
        }

        // falls with the run speed as horizontal limit
        public FallState(Entity e, float grav, bool running)
        {
            // The bool is not read; passing either value selects RunSpeed.
            entity = e;
            moveSpeed = entity.info.RunSpeed;
            gravity = grav;
        }


        public override void Update(GameTime gameTime)
        {
            ApplyPhysics(gameTime);

            if (entity.hasTouchedGround)
            {
                // A movement of at least 0.9 in either direction lands into walking; anything
                // weaker lands into idle.
                if (Math.Abs(entity.movement) >= .9f)
                    entity.CurrentState = new WalkState(entity);
                else
                    entity.CurrentState = new IdleState(entity);
            }
        }

        public override void ApplyPhysics(GameTime gameTime)
        {
            float elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;

            Vector2 vel = entity.Velocity;

            vel.X += entity.movement * entity.info.WalkAccel * elapsed;
            // Vertical velocity is limited to plus or minus MaxFallSpeed, so a long fall reaches a
            // fixed top speed.
            vel.Y = MathHelper.Clamp(vel.Y + entity.GravityAcceleration * elapsed, -entity.MaxFallSpeed, entity.MaxFallSpeed);

            // Air drag only applies with no input, so the entity slows to a stop instead of
            // halting at once.
            if (entity.movement == 0)
                vel.X *= entity.info.AirDragFactor;

            vel.X = MathHelper.Clamp(vel.X, -moveSpeed, moveSpeed);

            entity.PreviousPosition = entity.Position;
            entity.Position += vel * elapsed;

            // Position is snapped to whole pixels, and if the snap cancels a step, that axis'
            // velocity is zeroed. Example: 20 px/s at 1/60 s moves 0.33 px, which rounds back to
            // the old X, so vel.X becomes 0 and the next frame accelerates from zero again.
            entity.Position = new Vector2((float)Math.Round(entity.Position.X), (float)Math.Round(entity.Position.Y));
            if (entity.Position.X == entity.PreviousPosition.X)
                vel.X = 0;

            if (entity.Position.Y == entity.PreviousPosition.Y)
                vel.Y = 0;


            entity.Velocity = vel;
        }
    }
}
