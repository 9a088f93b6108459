using System;
using Microsoft.Xna.Framework;

namespace sleep
{
    /// <summary>
    /// The resting state entities start in and come back to: it lets the entity decide, then hands
    /// over to walking, running or falling.
    /// </summary>
    public class IdleState : State
    {
        public IdleState(Entity e)
        {
            entity = e;
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);

            entity.StateMachineDecision();

            // A decision that already picked another state wins over the checks below.
            if (entity.CurrentState == this)
            {
                if (!entity.hasTouchedGround)
                    entity.CurrentState = new FallState(entity, entity.info.GravityAcceleration);
                else if (Math.Abs(entity.movement) > 1)
                    entity.CurrentState = new RunState(entity);
                else if (entity.movement != 0)
                    entity.CurrentState = new WalkState(entity);
            }

            ApplyPhysics(gameTime);
        }

        public override void ApplyPhysics(GameTime gameTime)
        {
            float elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;

            Vector2 vel = entity.Velocity;

            vel.Y = MathHelper.Clamp(vel.Y + entity.GravityAcceleration * elapsed, -entity.MaxFallSpeed, entity.MaxFallSpeed);
            vel.X *= entity.info.GroundDragFactor;

            entity.PreviousPosition = entity.Position;
            entity.Position += vel * elapsed;

            entity.Position = new Vector2((float)Math.Round(entity.Position.X), (float)Math.Round(entity.Position.Y));
            if (entity.Position.X == entity.PreviousPosition.X)
                vel.X = 0;

            if (entity.Position.Y == entity.PreviousPosition.Y)
                vel.Y = 0;

            entity.Velocity = vel;
        }
    }
}
