/*
 * Timed player state that counts throwTimer down from 0.4 s by each frame's elapsed time and then
 * switches the entity to a new IdleState. Its Update neither calls the base update nor applies
 * physics.
 */
namespace sleep
{
  using Microsoft.Xna.Framework;
  using Microsoft.Xna.Framework.Input;
  using Microsoft.Xna.Framework.Graphics;
  using Microsoft.Xna.Framework.Media;
  using Microsoft.Xna.Framework.Audio;
  using Microsoft.Xna.Framework.Content;

  public class ThrowState : PlayerState
  {
    float throwTimer = 0.400f;
    const float throwTime = 0.400f;
    float moveSpeed;
    float actualMoveSpeed;
    float inclineDrag = 0.55f;
    int inclineTolerance = 1;
    public ThrowState(Entity e)
    {
      entity = e;
      moveSpeed = e.info.WalkSpeed;
      actualMoveSpeed = moveSpeed;
    }
    public ThrowState(Entity e, float speed)
    {
      entity = e;
      moveSpeed = speed;
      actualMoveSpeed = moveSpeed;
    }
    public override void Update(GameTime gameTime)
    {
      // Count down till state ends
      throwTimer -= (float)gameTime.ElapsedGameTime.TotalSeconds;
      // At 1/60 s per frame this triggers on about the 24th frame. The timer is clamped at 0 in
      // the same step.
      if( throwTimer <= 0 )
      {
        throwTimer = 0;
        entity.CurrentState = new IdleState( entity );
      }
    }
  }
}
