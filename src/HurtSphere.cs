/*
 * Sphere that starts inactive but entity-collidable, in either a tinted form or a thrown form with
 * a velocity. When it touches an entity classified as Enemy, the owning player thinks "Ouch".
 * Unless that enemy is player-controlled, the sphere deactivates, makes the enemy non-collidable
 * and knocks it back. A Ball is knocked back while the sphere stays active.
 */
namespace sleep
{
  using ProjectMercury.Renderers;
  using Microsoft.Xna.Framework;
  using Microsoft.Xna.Framework.Input;
  using Microsoft.Xna.Framework.Graphics;
  using Microsoft.Xna.Framework.Media;
  using Microsoft.Xna.Framework.Audio;
  using Microsoft.Xna.Framework.Content;

  public class HurtSphere : Sphere
  {
    // player instance
    Player player = null;

    // for subspace weapon initializations
    public HurtSphere(ContentManager cm, Vector2 position, Color clr) : base(cm, position, clr)
    {
      renderColor = clr;
      LoadContent( cm );
      Reset(position, Vector2.Zero);
      IsActive = false;
      IsEntityCollidable = true;
    }

    // for thrown weapons
    public HurtSphere(ContentManager cm, Vector2 position, Vector2 vel) : base(cm, position, vel)
    {
      renderColor = Color.White;
      LoadContent( cm );
      Reset(position, vel);
      IsActive = false;
      IsEntityCollidable = true;
    }

    public override void DecideEntityCollisionResolution(Entity e)
    {
      // Start Collision stuff
      string type = Entity.GetType(e);
      switch (type)
      {
        case "Enemy":
          {
            // The player field is set only through SetParent, so SetParent must run before any
            // Enemy collision.
            player.AddThought("Ouch");
            if (!e.IsUnderPlayerControl)
            {
              IsActive = false;
              e.IsEntityCollidable = false;
              e.target = this;
              e.CurrentState = new KnockBackState(e);
            }
          }
          break;
        case "Ball":
          {
            e.target = this;
            e.CurrentState = new KnockBackState(e);
          }
          break;
      }
    }

    /* Create a pointer back to the player */
    public override void SetParent(Entity e)
    {
      base.SetParent( e );
      // Reads parent after the base call, and the cast requires that parent to be a Player.
      player = (Player) parent;
    }
  }
}
