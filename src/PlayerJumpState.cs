/*
 * A player movement state that drives the upward part of a jump. Each update it keeps rising only
 * while the jump button holds and no ceiling is hit. After maxJumpTime, or on release or a ceiling
 * hit, JumpEnded hands control to the fall state.
 */
using System;

using Microsoft.Xna.Framework;

namespace sleep
{
    public class PlayerJumpState : PlayerState
    {
        float jumpTime;
        float maxJumpTime;


        public PlayerJumpState(Player p, float maxTime)
        {
            this.avatar = p;
            this.entity = p;
            maxJumpTime = maxTime;
        }

        public override void Update(GameTime gameTime)
        {
            Vector2 v = avatar.Velocity;
            {
                // Any ButtonAction at or after Pressed in the enum's order counts as holding the
                // jump.
                if (!avatar.hasTouchedCeiling && avatar.JumpButton.Status() >= ButtonAction.Pressed)
                {
                    // jumpTime is 0 only on the first frame of a jump, so the sound plays once per
                    // jump.
                    if (jumpTime == 0)
                        avatar.PlayJumpSound();

                    jumpTime += (float)gameTime.ElapsedGameTime.TotalSeconds;
                    avatar.hasTouchedGround = false;
                    if (0 < jumpTime && jumpTime <= maxJumpTime)
                    {
                        // Upward speed falls off as a 0.15 power of elapsed time. With maxJumpTime
                        // 0.4, it is about 998 at 0.004 s, about 198 at 0.2 s, and 0 at 0.4 s, so
                        // most of the lift comes early.
                        v.Y = -2000.0f * (1 - (float)Math.Pow((jumpTime / maxJumpTime), .150));
                        avatar.Velocity = v;
                    }
                    else
                    {
                        JumpEnded();
                    }
                }
                else
                {
                    JumpEnded();
                }
            }
        }

        /// <summary>
        /// Zeroes vertical velocity and resets jumpTime so the next jump replays the sound. It also
        /// clears the ceiling flag before switching the player to the fall state.
        /// </summary>
        void JumpEnded()
        {
            Vector2 v = avatar.Velocity;
            v.Y = 0;
            avatar.Velocity = v;
            jumpTime = 0;
            avatar.hasTouchedCeiling = false;
            avatar.MovementState = avatar.getFallState();
        }
    }
}
