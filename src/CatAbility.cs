/*
 * A collectible entity that plays one looping animation and moves by its velocity on each update.
 * When it collides with the player, it grants the Sami ability, calls ActivateCat, and deactivates
 * itself. Draw then skips it because IsActive is false.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using ProjectMercury.Renderers;
using System.Collections.Generic;

namespace sleep
{
    public class CatAbility : Entity
    {
        public CatAbility(ContentManager cm, Vector2 position, Vector2 vel)
        {
            // LoadContent must run before Reset, because Reset plays defaultAnimation and it would
            // otherwise be null.
            LoadContent(cm);
            Reset(position, vel);
            this.IsActive = true;
            this.Velocity = vel;
            this.IsEntityCollidable = true;
        }
        public void LoadContent(ContentManager cm)
        {
            defaultAnimation = new Animation(cm.Load<Texture2D>("Items/sami"), 62, 1f, true);
            flip = SpriteEffects.FlipHorizontally;
            sprite.PlayAnimation(defaultAnimation);
            localBounds = new Rectangle(1, 1, 60, 22);

        }

        public void Reset(Vector2 position, Vector2 vel)
        {
            this.Position = position;
            this.Velocity = vel;
            this.IsActive = true;
            sprite.PlayAnimation(defaultAnimation);
        }
        public override void Reset(Vector2 position)
        {
            Reset(position, Vector2.Zero);
        }

        public override void Update(GameTime gameTime, List<Entity> entities)
        {
            base.Update(gameTime);
            if (this.IsActive && Velocity != Vector2.Zero)
                this.Position += Velocity;

            // Handle collision with the player
            HandleEntityCollision(entities);
            // Calling PlayAnimation with the animation that is already current returns at once, so
            // this keeps playback going without restarting it.
            sprite.PlayAnimation(defaultAnimation);
        }
        public override void DecideEntityCollisionResolution(Entity e)
        {
            // Type matching here uses the Entity.GetType helper and compares the result with the
            // string "Player".
            string s = Entity.GetType(e);
            if (s == "Player")
            {
                Player p = (Player)e;
                p.abilities.AquireSami();
                p.ActivateCat();
                this.IsActive = false;
            }
        }
        public override void Draw(GameTime gameTime, SpriteBatch spriteBatch, Camera2D camera, ProjectMercury.Renderers.Renderer particleRenderer)
        {
            if (!IsActive)
                return;

            // The world position is converted to screen space through the camera before drawing.
            sprite.Draw(gameTime, spriteBatch, camera.Transform(Position), flip);
        }
    }
}
