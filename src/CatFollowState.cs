/*
 * Moves the cat familiar toward a target each frame while it is more than 20 units away, and hands
 * control back to the cat's idle state once it is within that range.
 */
using Microsoft.Xna.Framework;

namespace sleep
{
    public class CatFollowState : CatState
    {
        public CatFollowState(CatFamiliar c)
        {
            cat = c;
            entity = c;
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);

            // The same 20-unit test ends the follow and switches state, so a cat at exactly 20
            // goes idle.
            if (distance > 20f)
                Follow();
            else
                entity.CurrentState = cat.getIdleState();
        }

        private void Follow()
        {
            Vector2 pos = entity.Position, vel = entity.Velocity;
            
            vel.X += delta.X / distance * 0.99f;
            vel.Y += delta.Y / distance * 0.99f;

            vel.X = delta.X * 0.04f;
            vel.Y = vel.Y * 0.90f;
            pos += vel;
            entity.Position = pos;
            entity.Velocity = vel;

        }
    }
}
