/*
 * Cinema scene that sets an entity's state and advances immediately. The state is either given
 * directly or built from a name, and "InBedState" is the only name recognized.
 */
namespace sleep
{
  using Microsoft.Xna.Framework;
  using Microsoft.Xna.Framework.Input;
  using Microsoft.Xna.Framework.Graphics;
  using Microsoft.Xna.Framework.Media;
  using Microsoft.Xna.Framework.Audio;
  using Microsoft.Xna.Framework.Content;

  public class SetEntityNextState : CinemaState
  {
    bool updateWorld;
    string stateName;
    Entity entity;
    State nextState;
    public SetEntityNextState(Cinema c, Entity e, State state)
    {
      cinemaObject = c;
      entity = e;
      nextState = state;
    }
    public SetEntityNextState(Cinema c, Entity e, string name)
    {
      cinemaObject = c;
      entity = e;
      stateName = name;
    }
    public override void Update(GameTime gameTime, SleepGame game)
    {
      // This name requires the entity to be a Player. With any other name from the name
      // constructor, nextState stays null and null is assigned.
      if(stateName == "InBedState")
      { nextState = new InBedState((Player)entity);}
      entity.CurrentState = nextState;
      cinemaObject.AdvanceScene();
      if (updateWorld)
      {
        game.UpdateZone(gameTime);
        game.UpdateCamera(gameTime);
      }
    }
    public void CreateStateList()
    {}
  }
}
