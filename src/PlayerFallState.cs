/*
 * Falling state for the player. Each frame it adds gravity to vertical velocity, caps the speed at
 * 1200 either way, and switches to idle on ground contact. Pressing jump flips the sprite
 * vertically and switches to the upside-down fall state.
 */
namespace sleep
{
  using Microsoft.Xna.Framework;
  using Microsoft.Xna.Framework.Input;
  using Microsoft.Xna.Framework.Graphics;
  using Microsoft.Xna.Framework.Media;
  using Microsoft.Xna.Framework.Audio;
  using Microsoft.Xna.Framework.Content;
  public class PlayerFallState : PlayerState
  {
    float Gravity;
	
    public PlayerFallState(Player p, float grav)
    {
      avatar = p;
      entity = p;
      Gravity = grav;
    }
    public override void Update(GameTime gameTime)
    {
      if ( avatar.JumpButton.Status() == ButtonAction.Pressed )
      {
        // XOR toggles only the vertical flip bit and leaves any horizontal flip in place.
        avatar.flip = avatar.flip ^ SpriteEffects.FlipVertically;
        avatar.MovementState = avatar.getFallUsdState();
      }
      float elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;
      Vector2 currentVelocity = avatar.Velocity;
      // For example, grav 3000 at 1/60 s adds 50 to vertical velocity.
      currentVelocity.Y += Gravity * elapsed;
      if (currentVelocity.Y < -1200.0f)
      { currentVelocity.Y = -1200.0f;}
      else if ( currentVelocity.Y > 1200.0f )
      {currentVelocity.Y = 1200.0f;}
      avatar.Velocity = currentVelocity;
      // This check runs after the jump check, so landing in the same frame overrides the switch to
      // the upside-down fall.
      if (avatar.hasTouchedGround == true)
      {
        // swap animations
        avatar.MovementState = avatar.getIdleState();
      }
    }
  }
}
