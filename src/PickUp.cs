/*
 * A health pickup that heals the player by amount on contact and then deactivates. It follows the
 * same update and draw pattern as other collectible entities. A new pickup starts hidden until
 * SpawnPickUp places it in a room and activates it.
 */
using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
namespace sleep
{
    public class PickUp : Entity
    {
        public int amount = 15;

        public PickUp(ContentManager cm, Vector2 position, Vector2 vel)
        {
            LoadContent(cm);
            Reset(position, vel);
            // Reset has just set IsActive to true, so this line turns it back off and keeps the
            // pickup hidden until SpawnPickUp.
            this.IsActive = false;
            this.Velocity = vel;
            this.IsEntityCollidable = true;
        }
        public void LoadContent(ContentManager cm)
        {
            defaultAnimation = new Animation(cm.Load<Texture2D>("Items/health_pickup"), 26, 0.2f, true);

            sprite.PlayAnimation(defaultAnimation);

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
            sprite.PlayAnimation(defaultAnimation);
        }
        public override void DecideEntityCollisionResolution(Entity e)
        {
            // Compares the full runtime type name, so only an exact sleep.Player matches. A
            // subclass would report its own name.
            string s = e.GetType().ToString();
            if (s == "sleep.Player")
            {
                e.Heal(amount);
                // Clears IsActive and IsEntityCollidable right after healing, so Draw skips the
                // pickup.
                KillPickUp();
            }
        }
        public override void Draw(GameTime gameTime, SpriteBatch spriteBatch, Camera2D camera, ProjectMercury.Renderers.Renderer particleRenderer)
        {
            if (!IsActive)
                return;

            sprite.Draw(gameTime, spriteBatch, camera.Transform(Position), flip);
        }
        public PickUp SpawnPickUp(Vector2 pos, Room rm)
        {
            // Places the pickup 25 pixels above the given point.
            Position = new Vector2(pos.X, pos.Y - 25);
            CurrentRoom = rm;
            IsActive = true;
            IsEntityCollidable = true;
            // Returns the same instance so the caller can use it directly.
            return this;
        }
        public void KillPickUp()
        {
            IsActive = false;
            IsEntityCollidable = false;
        }
    }
}
