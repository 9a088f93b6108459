/*
 * Moves an entity in a straight horizontal dash for 600 ms with collision enabled, then disables
 * collision and lets the entity pick its next state. The direction comes from the facing of the
 * entity's target when the dash begins.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
namespace sleep
{
    public class LinearAttackState : State
    {
        private bool isAttacking;
        private TimeSpan attackTime;
        private Vector2 vel;
        public LinearAttackState(Entity e)
        {
            entity = e;
            isAttacking = false;
            attackTime = TimeSpan.Zero;
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
            if(!isAttacking)
            {
                isAttacking = true;
                entity.IsEntityCollidable = true;
                attackTime = TimeSpan.FromMilliseconds(600);
                // Velocity is in pixels per update, not per second: at 60 updates a second the
                // dash covers about 36 × 7 = 252 pixels.
                if(entity.target.flip == SpriteEffects.FlipHorizontally)
                    vel.X = 7;
                else
                    vel.X = -7;
            }
            attackTime -= gameTime.ElapsedGameTime;
            if (attackTime <= TimeSpan.Zero)
            {
                attackTime = TimeSpan.Zero;
                // Clearing isAttacking lets the next entry into this state start a new dash.
                isAttacking = false;
                entity.IsEntityCollidable = false;
                entity.StateMachineDecision();
            }
            else
                entity.Position += vel;
        }
    }
}
