/*
 * State that pins its entity 30 pixels above the grabbed entity every frame and then lets the
 * entity's state machine choose what comes next.
 */
namespace sleep
{
  using Microsoft.Xna.Framework;
  using Microsoft.Xna.Framework.Input;
  using Microsoft.Xna.Framework.Graphics;
  using Microsoft.Xna.Framework.Media;
  using Microsoft.Xna.Framework.Audio;
  using Microsoft.Xna.Framework.Content;
  public class GrabState : State
  {
    Entity grabbee;
    public GrabState(Entity e)
    {
      entity = e;
      // The target is captured at construction, so later changes to entity.target don't change
      // whom this state follows.
      grabbee = entity.target;
    }
    public GrabState(Entity e, Entity g)
    {
      entity = e;
      grabbee = g;
    }
    public override void Update(GameTime gameTime)
    {
      base.Update( gameTime );
      // stay above grabbee
      entity.Position = new Vector2(grabbee.Position.X, grabbee.Position.Y - 30);
      entity.StateMachineDecision();
    }
  }
}
