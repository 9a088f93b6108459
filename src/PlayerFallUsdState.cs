/*
 * A player movement state that adds its own gravity value to the vertical velocity each update and
 * ends when the player touches the ceiling, switching to getIdleUsdState. Pressing jump flips the
 * sprite vertically and switches to the player's ordinary fall state instead.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace sleep
{
    public class PlayerFallUsdState : PlayerState
    {
        float gravity;

        public PlayerFallUsdState(Player p, float grav)
        {
            avatar = p;
            entity = p;
            gravity = grav;
        }

        public override void Update(GameTime gameTime)
        {
            if (avatar.JumpButton.Status() == ButtonAction.Pressed)
            {
                avatar.flip ^= SpriteEffects.FlipVertically;
                // Update does not return after this change, so gravity is still applied below this
                // frame. A ceiling contact in the same frame overrides this choice with
                // getIdleUsdState.
                avatar.MovementState = avatar.getFallState();

            }

            float elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;

            Vector2 vel = avatar.Velocity;
            // Only velocity changes here, and its vertical part is capped at 1200 in either
            // direction.
            vel.Y = MathHelper.Clamp(vel.Y + gravity * elapsed, -1200f, 1200f);
            avatar.Velocity = vel;


            if (avatar.hasTouchedCeiling)
                avatar.MovementState = avatar.getIdleUsdState();
        }
    }
}
