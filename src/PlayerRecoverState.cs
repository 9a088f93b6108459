/*
 * Binds the player as avatar and entity and adds no overrides, leaving recovery behavior to the
 * PlayerState base.
 */
namespace sleep
{
  using Microsoft.Xna.Framework;
  using Microsoft.Xna.Framework.Input;
  using Microsoft.Xna.Framework.Graphics;
  using Microsoft.Xna.Framework.Media;
  using Microsoft.Xna.Framework.Audio;
  using Microsoft.Xna.Framework.Content;
  public class PlayerRecoverState : PlayerState
  {
    public PlayerRecoverState(Player p)
    {
      avatar = p;
      entity = p;
    }
  }
}
