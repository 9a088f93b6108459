/*
 * A player state that binds the player as avatar and entity, with no behaviour of its own.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Input;

namespace sleep
{
    public class PlayerRunState : PlayerState
    {
        public PlayerRunState(Player p)
        {
            avatar = p;
            entity = p;
        }
    }
}
