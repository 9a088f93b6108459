/*
 * A reusable projectile entity that moves a fixed step each update, damages an Enemy it touches
 * and then switches itself off. The constructor loads the sprite and leaves the bullet inactive.
 * SpawnBullet or Reset turn it back on, and KillBullet turns off both drawing and entity
 * collision. Draw tints it blue and faces it along its horizontal velocity.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System.Collections.Generic;
using ProjectMercury;
using ProjectMercury.Emitters;
using ProjectMercury.Modifiers;
using ProjectMercury.Renderers;

namespace sleep
{
    public class Bullet : Entity
    {
        public Bullet(ContentManager cm, Vector2 position, Vector2 vel) : base()
        {
            LoadContent(cm);
            Reset(position, vel);

            // Reset has just set IsActive to true, so this turns it back off: a new bullet waits
            // idle until it is spawned.
            IsActive = false;
            Velocity = vel;

            IsEntityCollidable = true;
        }

        public void LoadContent(ContentManager cm)
        {
            defaultAnimation = new Animation(cm.Load<Texture2D>("Sprites/bullet_test"), 12, 0.2f, true);
            
            sprite.PlayAnimation(defaultAnimation);
            int width = 12;
            int left = 0;
            int height = 12;
            int top = 0;
            // The hit box is a 12 by 12 square anchored at the sprite's local origin.
            localBounds = new Rectangle(left, top, width, height);
        }

        public void Reset(Vector2 position, Vector2 vel)
        {
            base.Reset(position);
            Velocity = vel;
            IsActive = true;

            sprite.PlayAnimation(defaultAnimation);
        }

        public override void Update(GameTime gameTime, List<Entity> entities)
        {
            base.Update(gameTime);

            // Velocity is added once per update without scaling by elapsed time, so it is in
            // pixels per frame. A velocity of (8, 0) moves the bullet 8 pixels right each update.
            if (IsActive)
                Position += Velocity;

            HandleEntityCollision(entities);


            sprite.PlayAnimation(defaultAnimation);
        }

        public override void DecideEntityCollisionResolution(Entity e)
        {
            // GetType().ToString() gives the full runtime type name, so only an object whose type
            // is exactly sleep.Enemy matches. A type derived from it reports its own name.
            string s = e.GetType().ToString();
            if (s == "sleep.Enemy")
            {
                e.TakeDamage(2);
                // Killing the bullet on its first hit stops it from damaging further enemies while
                // it still overlaps them.
                KillBullet();
            }
        }

        private void HandleCollisions()
        {
        }

        public override void Draw(GameTime gameTime, SpriteBatch spriteBatch, Camera2D camera, Renderer particleRenderer = null)
        {
            // With zero horizontal velocity neither branch runs, and the facing from the previous
            // draw is kept.
            if (Velocity.X > 0)
                flip = SpriteEffects.None;
            else if (Velocity.X < 0)
                flip = SpriteEffects.FlipHorizontally;

            sprite.SetRenderColor(Color.Blue);
            sprite.Draw(gameTime, spriteBatch, camera.Transform(Position), flip);
        }

        public Bullet SpawnBullet()
        {
            // Position and velocity are left as they were, so the returned instance still has to
            // be placed by Reset or by direct assignment.
            IsActive = true;
            IsEntityCollidable = true;
            return this;
        }

        public void KillBullet()
        {
            // Clearing both flags makes BulletManager skip this bullet in Update and Draw, and
            // lets SpawnBullet hand it out again.
            IsActive = false;
            IsEntityCollidable = false;
        }
    }
}
