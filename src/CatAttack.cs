/*
 * An item entity that loads one looping animation, moves by its velocity on each update when that
 * velocity is non-zero, and takes part in entity collision checks without reacting to any contact
 * itself.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Content;

namespace sleep
{
    public class CatAttack : Entity
    {
        public CatAttack(ContentManager cm, Vector2 position, Vector2 vel)
        {
            // LoadContent has to run before Reset, because Reset plays defaultAnimation and
            // LoadContent is what assigns it.
            LoadContent(cm);
            Reset(position, vel);
            IsActive = true;
            Velocity = vel;
            IsEntityCollidable = true;
        }

        public void LoadContent(ContentManager cm)
        {
            defaultAnimation = new Animation(cm.Load<Texture2D>("Items/sami_charge"), 36, .2f, true);
            sprite.PlayAnimation(defaultAnimation);
            // The collision box is 34 by 34 and starts one pixel in from the sprite's top-left
            // corner.
            localBounds = new Rectangle(1, 1, 34, 34);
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
            // A plain position reset leaves the velocity at zero, so Update skips the movement
            // branch and the item stays where it was placed.
            this.Reset(position, Vector2.Zero);
        }

        public override void Update(GameTime gameTime, List<Entity> entities)
        {
            base.Update(gameTime);
            if (IsActive && Velocity != Vector2.Zero)
            {
                // The velocity is added once per Update call and is not scaled by elapsed time, so
                // a velocity of (3, 0) moves the item 3 units every frame.
                Position += Velocity;
            }

            HandleEntityCollision(entities);
            sprite.PlayAnimation(defaultAnimation);
        }

        /// <summary>
        /// Left empty, so any contact that HandleEntityCollision finds produces no response from
        /// this entity.
        /// </summary>
        public override void DecideEntityCollisionResolution(Entity e)
        {
        }

        public override void Draw(GameTime gameTime, SpriteBatch spriteBatch, Camera2D camera, ProjectMercury.Renderers.Renderer particleRenderer)
        {
            if (!IsActive) return;
            sprite.Draw(gameTime, spriteBatch, camera.Transform(Position), flip);
        }
    }
}
