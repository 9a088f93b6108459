/*
 * Base for entity states. Update refreshes the offset and distance from the entity to its target;
 * ApplyPhysics is an empty hook for subclasses.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
namespace sleep
{
    public class State
    {
        public Entity entity;
        public TimeSpan stateTimer;
        public Vector2 delta;
        public float distance;

        public State()
        {
            stateTimer = TimeSpan.Zero;
        }

        public State(Entity e)
        {
            stateTimer = TimeSpan.Zero;
            entity = e;
        }

        public virtual void Update(GameTime gameTime)
        {
            // With no target, delta and distance keep their last values.
            if (entity.target != null)
            {
                delta = entity.target.Position - entity.Position;
                distance = Vector2.Distance(entity.target.Position, entity.Position);
            }
        }

        public virtual void ApplyPhysics(GameTime gameTime)
        {
        }
    }
}
