/*
 * Jump state that holds a fixed upward velocity for up to maxJumpTime seconds and then hands off
 * to a FallState. The limits come from entity.info or from the Player constructor's arguments.
 * ApplyPhysics runs every frame, including the frame where the jump ends, and moves the entity
 * horizontally under air control and rounds its position to whole pixels.
 */
namespace sleep
{
  using Microsoft.Xna.Framework;
  using Microsoft.Xna.Framework.Input;
  using Microsoft.Xna.Framework.Graphics;
  using Microsoft.Xna.Framework.Media;
  using Microsoft.Xna.Framework.Audio;
  using Microsoft.Xna.Framework.Content;
  using System;
  public class DoubleJumpState : PlayerState
  {
    float jumpTime = 0f;
    float maxJumpTime = 0;
    float jumpVelocity;
    public DoubleJumpState(Entity e)
    {
      entity = e;
      maxJumpTime = entity.info.MaxJumpTime;
      jumpVelocity = entity.info.JumpLaunchVelocity;
    }
    public DoubleJumpState(Player p, float maxTime, float upVel)
    {
      avatar = p;
      entity = p;
      maxJumpTime = maxTime;
      jumpVelocity = upVel;
    }
    public override void Update(GameTime gameTime)
    {
      // Start Timing this Jump
      Vector2 velocity = entity.Velocity;
      if (entity.hasTouchedCeiling == false)
      {
        jumpTime += (float)gameTime.ElapsedGameTime.TotalSeconds;
        // If the first frame has zero elapsed time, jumpTime stays 0, this test fails, and the
        // jump ends at once.
        if (0.0f < jumpTime && jumpTime <= maxJumpTime)
        {
          velocity.Y = jumpVelocity;
          entity.Velocity = velocity;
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
      ApplyPhysics( gameTime );
    }
    void JumpEnded()
    {
      Vector2 stopJump = entity.Velocity;
      stopJump.Y = 0.0f;
      entity.Velocity = stopJump;

      jumpTime = 0.0f;
      // Clearing the ceiling flag keeps this contact from cutting short a later jump, which checks
      // the flag on its first frame.
      entity.hasTouchedCeiling = false;
      entity.CurrentState = new FallState(entity, entity.GravityAcceleration);
    }
    public override void ApplyPhysics(GameTime gameTime)
    {
      // Method apply physics because we need its pieces in other movement states
      float elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;
      Vector2 velocity = entity.Velocity;
      velocity.X += (entity.movement * entity.info.WalkAccel * elapsed);
      if (entity.movement == 0.0f)
      {velocity.X *= entity.info.AirDragFactor;}
      velocity.X = MathHelper.Clamp(velocity.X, -entity.info.WalkSpeed, entity.info.WalkSpeed);
      // Save position and shift character
      entity.PreviousPosition = entity.Position;
      entity.Position = entity.Position + (velocity * elapsed);
      entity.Position = new Vector2((float)Math.Round(entity.Position.X), (float)Math.Round(entity.Position.Y));
      // When rounding leaves an axis unmoved, that axis's velocity is zeroed. At 1/60 s, 20 px/s
      // moves 0.33 px, which rounds back, so X velocity resets to 0.
      if (entity.Position.X == entity.PreviousPosition.X)
      {
        velocity.X = 0f;
      }
      if (entity.Position.Y == entity.PreviousPosition.Y)
      {
        velocity.Y = 0f;
      }
      entity.Velocity = velocity;
    }
  }
}
