/*
 * The player's idle movement state: each update it switches to the jump state, but only once the
 * player has touched the ground and the jump button reads Pressed.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace sleep
{
    public class PlayerIdleState : PlayerState
    {
        public PlayerIdleState(Player p)
        {
            avatar = p;
            entity = p;
        }

        /// <summary>
        /// Calls for Player on update methods. 
        /// </summary>
        /// <param name="gameTime"></param>
        public override void Update(GameTime gameTime)
        {
            if (avatar.hasTouchedGround &&
                avatar.JumpButton.Status() == ButtonAction.Pressed)
            {
                avatar.MovementState = avatar.getJumpState();
            }
        }
    }
}
