/*
 * Runs the upside-down hero's jump one frame at a time. While the hero has not touched ground and
 * the jump button is held, it sets a positive (downward) vertical speed that shrinks as the jump
 * time grows. Once the time limit passes or the button is let go, JumpEnded zeroes the vertical
 * speed and hands movement to the upside-down fall state.
 */
using System;

using Microsoft.Xna.Framework;

namespace sleep
{
    /// <summary>
    /// PlayerJumpState mirrored for the upside-down hero: the jump pushes down, away from the
    /// ceiling, and ends in the upside-down fall.
    /// </summary>
    public class PlayerJumpUsdState : PlayerState
    {
        float jumpTime;
        float maxJumpTime;

        /// <summary>
        /// maxTime is compared against summed ElapsedGameTime seconds, so it is the jump's length
        /// in seconds.
        /// </summary>
        public PlayerJumpUsdState(Player p, float maxTime)
        {
            this.avatar = p;
            this.entity = p;
            maxJumpTime = maxTime;
        }

        public override void Update(GameTime gameTime)
        {
            Vector2 v = avatar.Velocity;
            if (!avatar.hasTouchedGround && avatar.JumpButton.Status() >= ButtonAction.Pressed)
            {
                // jumpTime is zero only on the first held frame, because JumpEnded resets it, so
                // the sound plays once per jump.
                if (jumpTime == 0)
                    avatar.PlayJumpSound();

                jumpTime += (float)gameTime.ElapsedGameTime.TotalSeconds;
                avatar.hasTouchedCeiling = false;
                if (0 < jumpTime && jumpTime <= maxJumpTime)
                {
                    // Speed is 2000 × (1 − (t/max)^0.15), which falls steeply early on. At t/max =
                    // 0.01 it is about 1000; at 0.5 it is about 198; at 1 it is 0.
                    v.Y = 2000.0f * (1 - (float)Math.Pow((jumpTime / maxJumpTime), .150));
                }
                else
                {
                    JumpEnded();
                }
                avatar.Velocity = v;
            }
            else
            {
                JumpEnded();
            }
        }

        void JumpEnded()
        {
            Vector2 v = avatar.Velocity;
            v.Y = 0;
            avatar.Velocity = v;
            // Clearing jumpTime lets the next jump restart the curve and replay the sound.
            jumpTime = 0;
            avatar.hasTouchedGround = false;
            avatar.MovementState = avatar.getFallUsdState();
        }
    }
}
