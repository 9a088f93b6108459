/*
 * Cinema scene that fades the screen toward opaque black and then waits for the A, B, X and Y
 * buttons. The first press of each button marks it, teleports to room 6, tints the fade color, and
 * queues a colored monologue, a quick fade, a second line and this same scene before advancing.
 * The scene therefore comes back later with its flags intact. Once all four buttons are marked and
 * the fade has finished, it queues a wait, a closing monologue and a branch, and advances.
 */
namespace sleep
{
  using Microsoft.Xna.Framework;
  using Microsoft.Xna.Framework.Input;
  using Microsoft.Xna.Framework.Graphics;
  using Microsoft.Xna.Framework.Media;
  using Microsoft.Xna.Framework.Audio;
  using Microsoft.Xna.Framework.Content;

	public class DiscoverButtons : CinemaState
	{
    /// <summary>
    /// Set by UpdateFade when the color reaches black. HandleInput ignores input until then and
    /// clears the flag on each first press, so every button must wait for a new fade.
    /// </summary>
    bool fadeComplete;
    bool pressedA;
    bool pressedB;
    bool pressedX;
    bool pressedY;
    Player tempPlayer;

    string[] discoveries;
    /// <summary>
    /// Index of the next discovery line. Only the A, B and Y branches advance it, so it reaches at
    /// most 3.
    /// </summary>
    int count = 0;
    public DiscoverButtons(Cinema c, Player p)
    {
      cinemaObject = c;
      tempPlayer = p;

      discoveries = new string[3];
      discoveries[0] = "No, i'm remembering something.";
      discoveries[1] = "No, this is more than remembering.";
      discoveries[2] = "no, I feel like i'm actually there.";
    }
    public override void Update(GameTime gameTime, SleepGame game)
    {
      base.Update(gameTime, game);
      HandleInput(game);
      game.UpdateCamera(gameTime);
      UpdateFade(game);
      // Checked after the fade update, so after the fourth press the finale waits until this scene
      // returns and fades to black again.
      if(fadeComplete && pressedA && pressedB && pressedX && pressedY)
      {
        game.SetEmoText("");
        cinemaObject.AddScene(new Wait(cinemaObject, 2f));
        cinemaObject.AddScene(new Monologue(cinemaObject, 0.02f, "everything is jumbled.          \n   If I could just focus on one thing..."));
        cinemaObject.AddScene(new Branch(cinemaObject, tempPlayer));
        cinemaObject.AdvanceScene();
      }
    }
    private void UpdateFade(SleepGame game)
    {
      Color tempColor = game.FadeColor;
      // Each call raises alpha and lowers red, green and blue by 3, clamped to 255 and 0. Starting
      // from alpha 80, alpha reaches 255 on the 59th call.
      if(tempColor.A <= 252)
        tempColor.A += 3;
      else
        tempColor.A = 255;
      if(tempColor.B >= 3)
        tempColor.B -= 3;
      else
        tempColor.B = 0;
      if(tempColor.G >= 3)
        tempColor.G -= 3;
      else
        tempColor.G = 0;
      if(tempColor.R >= 3)
        tempColor.R -= 3;
      else
        tempColor.R = 0;

      game.FadeColor = tempColor;
      // Requires all four channels to finish, so the largest starting color channel decides how
      // long the fade lasts.
      if(tempColor == Color.Black)
        fadeComplete = true;
    }
    public void HandleInput(SleepGame game)
    {
      if(fadeComplete == false)
        return;
      if(controller.A.Status() == ButtonAction.Pressed)
      {
        if(pressedA == false)
        {
          pressedA = true;
          fadeComplete = false;
          game.SetEmoText("escape", Color.LimeGreen);
          game.RoomTeleport(6);

          Color tempColor = Color.LimeGreen;
          tempColor.A = 80;
          game.FadeColor = tempColor;
          cinemaObject.AddScene(new Monologue(cinemaObject, 0.03f, "I feel safe.", Color.LimeGreen));
          cinemaObject.AddScene(new QuickFade(cinemaObject));
          cinemaObject.AddScene(new Monologue(cinemaObject, 0.03f, discoveries[count++]));
          // Re-adding this same instance resumes it after the queued scenes, keeping the pressed
          // flags and count.
          cinemaObject.AddScene(this);
          cinemaObject.AdvanceScene();
        }
        else
        {
          // A repeat press only shows the word again, with no teleport or scenes.
          game.SetEmoText("escape", Color.LimeGreen);
        }
      }
      if(controller.B.Status() == ButtonAction.Pressed)
      {
        if(pressedB == false)
        {
          pressedB = true;
          fadeComplete = false;
          game.SetEmoText("hug", Color.Red);
          game.RoomTeleport(6);

          Color tempColor = Color.Red;
          tempColor.A = 80;
          game.FadeColor = tempColor;
          cinemaObject.AddScene(new Monologue(cinemaObject, 0.03f, "i love my mom.", Color.Red));
          cinemaObject.AddScene(new QuickFade(cinemaObject));
          cinemaObject.AddScene(new Monologue(cinemaObject, 0.03f, discoveries[count++]));
          cinemaObject.AddScene(this);
          cinemaObject.AdvanceScene();
        }
        else
        {
          game.SetEmoText("hug", Color.Red);
        }
      }
      if(controller.Y.Status() == ButtonAction.Pressed)
      {
        if(pressedY == false)
        {
          pressedY = true;
          fadeComplete = false;
          game.SetEmoText("help", Color.Yellow);
          game.RoomTeleport(6);

          Color tempColor = Color.Yellow;
          tempColor.A = 80;
          game.FadeColor = tempColor;
          cinemaObject.AddScene(new Monologue(cinemaObject, 0.03f, "I trust my friends.", Color.Yellow));
          cinemaObject.AddScene(new QuickFade(cinemaObject));
          cinemaObject.AddScene(new Monologue(cinemaObject, 0.03f, discoveries[count++]));
          cinemaObject.AddScene(this);
          cinemaObject.AdvanceScene();
        }
        else
        {
          game.SetEmoText("help", Color.Yellow);
        }
      }
      if(controller.X.Status() == ButtonAction.Pressed)
      {
        if(pressedX == false)
        {
          pressedX = true;
          fadeComplete = false;
          game.SetEmoText("hurt", Color.Cyan);
          game.RoomTeleport(6);

          Color tempColor = Color.Blue;
          tempColor.A = 80;
          game.FadeColor = tempColor;
          cinemaObject.AddScene(new Monologue(cinemaObject, 0.03f, "No. That hurts.", Color.Cyan));
          cinemaObject.AddScene(new QuickFade(cinemaObject));
          cinemaObject.AddScene(new Monologue(cinemaObject, 0.03f, "that scares me."));
          cinemaObject.AddScene(this);
          cinemaObject.AdvanceScene();
        }
        else
        {
          game.SetEmoText("hurt", Color.Cyan);
        }
      }
    }
	}
}
