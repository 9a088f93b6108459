/*
 * Collectible entity that plays one looping mushroom animation, moves by its velocity each update,
 * and checks for collisions with other entities. When it touches a Player, it turns off the fill
 * color of that player's current room and deactivates itself. Inactive mushrooms are neither moved
 * nor drawn.
 */
namespace sleep
{
  using ProjectMercury.Renderers;
  using System.Collections.Generic;
  using Microsoft.Xna.Framework;
  using Microsoft.Xna.Framework.Input;
  using Microsoft.Xna.Framework.Graphics;
  using Microsoft.Xna.Framework.Media;
  using Microsoft.Xna.Framework.Audio;
  using Microsoft.Xna.Framework.Content;

  public class Mushroom : Entity
  {
    /* Basic constructor */
    public Mushroom(ContentManager cm, Vector2 position, Vector2 vel)
    {
      LoadContent( cm );
      Reset(position, vel);
      IsActive = true;
      Velocity = vel;
      IsEntityCollidable = true;
    }

    /* Loads a particular texture for this particular state */
    public void LoadContent(ContentManager cm)
    {
      // plays the default animation
      defaultAnimation = new Animation(cm.Load<Texture2D>("Items/mushroom"), 34, 0.2f, true);
      sprite.PlayAnimation(defaultAnimation);
      //When loading a state, set its bounding rectangle
      localBounds = new Rectangle(1, 1, 32, 32);
    }

    public void Reset(Vector2 position, Vector2 vel)
    {
      Position = position;
      Velocity = vel;
      IsActive = true;
      sprite.PlayAnimation(defaultAnimation);
    }
    public override void Reset(Vector2 position)
    {
      Reset(position, Vector2.Zero);
    }
    /* Updates this state */
    public override void Update(GameTime gameTime, List<Entity> entities)
    {
      base.Update(gameTime);
      if( IsActive && Velocity != Vector2.Zero )
      {
        // Velocity is added once per update without elapsed time, so it is measured in pixels per
        // update: (2, 0) moves 120 px per second at 60 updates a second.
        Position += Velocity;
      }
      // Runs whether or not IsActive is set.
      HandleEntityCollision(entities);
      // Continue updating every frame of the previous animation
      sprite.PlayAnimation(defaultAnimation);
    }
    public override void DecideEntityCollisionResolution(Entity e)
    {
      string type = Entity.GetType(e);
      switch (type)
      {
        case "Player":
        {
          Player p = (Player)e;
          // The cast is safe here because the type check already matched "Player".
          p.CurrentRoom.ToggleFillColor(false);
          IsActive = false;
        }
          break;
      }
    }
    /* Draws this state */
    public override void Draw(GameTime gameTime, SpriteBatch spriteBatch, Camera2D camera, Renderer particleRenderer)
    {
      if( IsActive == false )
      return;
      sprite.Draw(gameTime, spriteBatch, camera.Transform(Position), flip);
    }
  }
}
