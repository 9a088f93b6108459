/*
 * Player-specific states built on State: a base that also keeps the Player as avatar, a knockback
 * state and a death state. Knockback launches the player away from its target, flashes it red and
 * turns off entity collision. When a 400 ms timer runs out it returns the player to the idle
 * state.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace sleep
{
    public class PlayerState : State
    {
        public Player avatar;

        public PlayerState(){}
        public PlayerState(Entity e){ entity = e; }
        public PlayerState(Player p) : base() { avatar = p; entity = p; }
    }
    #region States
    //knockback after being hit
    public class PlayerKnockBackState : PlayerState
    {
        private bool isStunned;
        //knockback 400 ms
        private const int knockBackTime = 400;
        public PlayerKnockBackState(Player p) : base()
        {
            avatar = p;
            entity = p;
            resetTimer();
            isStunned = false;
        }

        //cause player to knockback and turn red until timer is done
        public override void Update(GameTime gameTime)
        {
            // The launch happens on the first Update only: Y velocity is set to -500 and X to 250
            // away from the target, going positive when the X positions are equal. The flicker
            // gets twice the remaining time, 800 ms.
            if (!isStunned)
            {
                isStunned = true;
                avatar.IsEntityCollidable = false;

                avatar.sprite.setFlicker(stateTimer + stateTimer);
                avatar.sprite.SetFlashRenderColor(Color.Red);

                Vector2 movement = avatar.Position - avatar.target.Position;
                movement.Y = -500;

                if (movement.X < 0)
                    movement.X = -250;
                else
                    movement.X = 250;

                avatar.Velocity =  movement;
            }

            stateTimer -= gameTime.ElapsedGameTime;

            if (stateTimer <= TimeSpan.Zero)
            {
                // The timer and the stun flag are reset so the same instance can run again.
                resetTimer();
                isStunned = false;
                avatar.IsEntityCollidable = true;
                avatar.CurrentState = avatar.getIdleState();
            }
            else
                avatar.ZeroPlayerMovement();
        }

        //reset timer for accuracy
        private void resetTimer()
        {
            stateTimer = TimeSpan.FromMilliseconds(knockBackTime);
        }
    }


    public class PlayerDeathState : PlayerState
    {
        public PlayerDeathState(Player p) : base()
        {
            avatar = p;
            entity = p;
        }
    }
    #endregion
}
