/*
 * Cinema scene that moves the game to another room, through a Door when one is given and otherwise
 * by room number, and advances the cinema in the same frame.
 */
namespace sleep
{
  using Microsoft.Xna.Framework;
  using Microsoft.Xna.Framework.Input;
  using Microsoft.Xna.Framework.Graphics;
  using Microsoft.Xna.Framework.Media;
  using Microsoft.Xna.Framework.Audio;
  using Microsoft.Xna.Framework.Content;

  public class NextRoom : CinemaState
  {
    bool updateWorld;
    Door doorToRoom;
    int roomNumber = -1;
    public NextRoom(Cinema c, int roomNum)
    {
      cinemaObject = c;
      roomNumber = roomNum;
    }
    public NextRoom(Cinema c, Door door)
    {
      cinemaObject = c;
      doorToRoom = door;
    }
    public override void Update(GameTime gameTime, SleepGame game)
    {
      // A door takes precedence. roomNumber defaults to -1, so the door constructor never takes
      // the numbered path, and a negative number changes no room.
      if(doorToRoom != null)
        game.NextRoom(doorToRoom);
      else if(roomNumber >= 0)
        game.NextRoom(roomNumber);
      cinemaObject.AdvanceScene();
      if(updateWorld)
      {
        game.UpdateZone(gameTime);
        game.UpdateCamera(gameTime);
      }
    }
  }
}
