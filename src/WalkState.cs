/*
 * Ground movement state. Each update slows the entity on rises, switches to IdleState once it has
 * stopped or to FallState once it leaves the ground, then applies ground physics. Speed is capped
 * at the entity's walk speed, or at an explicit speed from the second constructor.
 */
using System;
using Microsoft.Xna.Framework;

namespace sleep
{
    public class WalkState : PlayerState
    {
        private float moveSpeed;
        private float actualMoveSpeed;
        /// <summary>
        /// The speed factor applied while climbing, and the upward step in pixels per frame that
        /// counts as climbing.
        /// </summary>
        private float inclineDrag = 0.55f;
        private int inclineTolerance = 1;

        public WalkState(Entity e)
        {
            entity = e;
            moveSpeed = e.info.WalkSpeed;
            actualMoveSpeed = moveSpeed;
        }

        public WalkState(Entity e, float speed)
        {
            entity = e;
            moveSpeed = speed;
            actualMoveSpeed = moveSpeed;
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);

            // Y grows downward, so a positive difference means the entity rose. Example: rising 2
            // px in a frame at speed 200 caps it at 200 * 0.55 = 110, while rising exactly 1 px
            // leaves the full speed.
            if((entity.PreviousPosition.Y - entity.Position.Y) > inclineTolerance)
            {
                actualMoveSpeed = moveSpeed * inclineDrag;
            }
            else { actualMoveSpeed = moveSpeed; }

            // The new state is assigned, but this update carries on: StateMachineDecision and this
            // state's physics still run for the current frame.
            if (entity.movement == 0 && entity.Velocity.X == 0)
                entity.CurrentState = new IdleState(entity);
            else if (!entity.hasTouchedGround)
                entity.CurrentState = new FallState(entity, entity.info.GravityAcceleration);

            entity.StateMachineDecision();
            ApplyPhysics(gameTime);
        }

        public override void ApplyPhysics(GameTime gameTime)
        {
            float elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;

            Vector2 vel = entity.Velocity;

            // stop the horizontal velocity when walking
            // in opposite direction

            if (entity.movement < 0f && entity.Velocity.X > 0)
                vel.X = 0;
            else if (entity.movement > 0f && entity.Velocity.X < 0)
                vel.X = 0;

            vel.X += entity.movement * entity.info.WalkAccel * elapsed;


            vel.Y = MathHelper.Clamp(vel.Y + entity.GravityAcceleration * elapsed, -entity.MaxFallSpeed, entity.MaxFallSpeed);

            // Ground drag only applies with no input, shrinking vel.X by the drag factor each
            // frame until rounding stops the entity.
            if (entity.movement == 0)
                vel.X *= entity.info.GroundDragFactor;

            // Math.Abs keeps the clamp range valid even if a negative speed was passed to the
            // constructor.
            vel.X = MathHelper.Clamp(vel.X, -Math.Abs(actualMoveSpeed), Math.Abs(actualMoveSpeed));

            entity.PreviousPosition = entity.Position;
            entity.Position += vel * elapsed;

            // A step that rounds away to no movement zeroes that axis' velocity. This is also what
            // lets a dragged entity reach Velocity.X == 0 and drop into IdleState.
            entity.Position = new Vector2((float)Math.Round(entity.Position.X), (float)Math.Round(entity.Position.Y));
            if (entity.Position.X == entity.PreviousPosition.X)
                vel.X = 0;

            if (entity.Position.Y == entity.PreviousPosition.Y)
                vel.Y = 0;


            entity.Velocity = vel;
        }
    }
}
