/*
 * Cat idle state that runs the base CatState update and then switches to the cat's follow state
 * once distance exceeds 21.
 */
namespace sleep
{
  using Microsoft.Xna.Framework;
  using Microsoft.Xna.Framework.Input;
  using Microsoft.Xna.Framework.Graphics;
  using Microsoft.Xna.Framework.Media;
  using Microsoft.Xna.Framework.Audio;
  using Microsoft.Xna.Framework.Content;


  public class CatIdleState : CatState
  {
    public CatIdleState(CatFamiliar c)
    {
      cat = c;
      entity = c;
    }
    public override void Update(GameTime gameTime)
    {
      base.Update(gameTime);
      if(distance > 21)
      { entity.CurrentState = cat.getFollowState();}
    }
  }
}
