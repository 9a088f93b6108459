/*
 * Ground running state whose top speed comes from info.RunSpeed or an explicit value and is halved
 * while climbing. It switches to IdleState when there is neither input nor horizontal velocity,
 * and to FallState when off the ground. ApplyPhysics still runs in the frame of the switch,
 * applying gravity, ground drag and the speed cap before rounding the position to whole pixels.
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
  public class RunState : PlayerState
  {
    float moveSpeed;
    float actualMoveSpeed;
    float inclineDrag = 0.5f;
    int inclineTolerance = 2;
    public RunState(Entity e)
    {
      entity = e;
      moveSpeed = e.info.RunSpeed;
      actualMoveSpeed = moveSpeed;
    }
    public RunState(Entity e, float speed)
    {
      entity = e;
      moveSpeed = speed;
      actualMoveSpeed = moveSpeed;
    }
    public override void Update(GameTime gameTime)
    {
      base.Update( gameTime );
      entity.sprite.SetFlashRenderColor( Color.Cyan );
      // Y decreasing by more than 2 px since the last frame counts as climbing: a 3 px rise caps
      // speed at moveSpeed * 0.5.
      if((entity.PreviousPosition.Y - entity.Position.Y) > inclineTolerance)
      {
        actualMoveSpeed = moveSpeed * inclineDrag;
      }
      else
      {
        actualMoveSpeed = moveSpeed;
      }
      if(entity.movement == 0 && entity.Velocity.X == 0)
      {
        entity.CurrentState = new IdleState( entity );
      }
      else if(entity.hasTouchedGround == false) // airborne
      {
        entity.CurrentState = new FallState( entity, entity.info.GravityAcceleration );
      }
      ApplyPhysics( gameTime );
    }
    public override void ApplyPhysics(GameTime gameTime)
    {
      float elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;
      Vector2 velocity = entity.Velocity;
      velocity.X += (entity.movement * entity.info.WalkAccel * elapsed);
      velocity.Y = MathHelper.Clamp(
        velocity.Y + (entity.GravityAcceleration * elapsed),
        -entity.MaxFallSpeed, entity.MaxFallSpeed
      );
      if (entity.movement == 0.0f)
      {velocity.X *= entity.info.GroundDragFactor;}
      // Math.Abs keeps the clamp range valid even if a negative speed was passed in.
      velocity.X = MathHelper.Clamp(velocity.X, -(Math.Abs(actualMoveSpeed)), (Math.Abs(actualMoveSpeed)) );
      // Save Previous Position
      entity.PreviousPosition = entity.Position;
      // Apply Velocity, shift
      entity.Position = entity.Position + (velocity * elapsed);
      entity.Position = new Vector2((float)Math.Round(entity.Position.X), (float)Math.Round(entity.Position.Y));
      // An axis that rounding leaves unmoved has its velocity zeroed.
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
