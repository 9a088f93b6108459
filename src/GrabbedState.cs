/*
 * Each frame, tints the held entity red and places it 40 pixels to one side of the grabber and 30
 * pixels up, then defers to the entity's state machine.
 */
namespace sleep
{
  using Microsoft.Xna.Framework;
  using Microsoft.Xna.Framework.Input;
  using Microsoft.Xna.Framework.Graphics;
  using Microsoft.Xna.Framework.Media;
  using Microsoft.Xna.Framework.Audio;
  using Microsoft.Xna.Framework.Content;
  public class GrabbedState : State
  {
    Entity grabber;
    public GrabbedState(Entity e)
    {
      entity = e;
      grabber = entity.target;
    }
    public GrabbedState(Entity e, Entity g)
    {
      entity = e;
      grabber = g;
    }
    public override void Update(GameTime gameTime)
    {
      base.Update(gameTime);
      entity.sprite.SetRenderColor(Color.Red);
      // always be in front
      if (grabber.flip == SpriteEffects.FlipHorizontally)
        entity.Position = new Vector2(grabber.Position.X + 40, grabber.Position.Y - 30);
      else
        entity.Position = new Vector2(grabber.Position.X - 40, grabber.Position.Y - 30);
      entity.StateMachineDecision();
    }
  }
}
