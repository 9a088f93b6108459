/*
 * Upside-down idle state that waits for the player to be touching the ceiling while pressing jump,
 * then switches to the upside-down jump state.
 */
namespace sleep
{
  using Microsoft.Xna.Framework;
  using Microsoft.Xna.Framework.Input;
  using Microsoft.Xna.Framework.Graphics;
  using Microsoft.Xna.Framework.Media;
  using Microsoft.Xna.Framework.Audio;
  using Microsoft.Xna.Framework.Content;

  public class PlayerIdleUsdState : PlayerState
  {
    public PlayerIdleUsdState(Player p)
    {
      avatar = p;
      entity = p;
    }
    public override void Update(GameTime gameTime)
    {
      if( avatar.hasTouchedCeiling && avatar.JumpButton.Status() == ButtonAction.Pressed)
      {
        avatar.MovementState = avatar.getJumpUsdState();
      }
    }
  }
}
