/*
 * Keeps a fixed pool of three Bullet objects, created up front and reused instead of allocating
 * new ones. Update advances only the active bullets. Draw first retires any bullet whose bounds
 * are off camera, then draws those still active. SpawnBullet hands out the first inactive slot.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using ProjectMercury.Emitters;
using ProjectMercury.Renderers;

namespace sleep
{
    public class BulletManager
    {
        public BulletManager(ContentManager cm)
        {
            LoadContent(cm);
        }

        private uint MaxNumberOfBullets;
        public Bullet[] bullets;
        public void LoadContent(ContentManager cm)
        {
            // This is the pool size: once all three bullets are active, SpawnBullet returns null.
            MaxNumberOfBullets = 3;
            bullets = new Bullet[MaxNumberOfBullets];
            for (int i = 0; i < MaxNumberOfBullets; i++)
            {
                // Every slot starts at the origin with zero velocity and, through the Bullet
                // constructor, inactive.
                bullets[i] = new Bullet(cm, Vector2.Zero, Vector2.Zero);
            }
        }

        public void Update(GameTime gameTime, List<Entity> entities)
        {
            for (uint i = 0; i < MaxNumberOfBullets; i++)
            {
                if (bullets[i].IsActive)
                {
                    bullets[i].Update(gameTime, entities);
                }
            }
        }
        public void Draw(GameTime gameTime, SpriteBatch spriteBatch, Camera2D camera, Renderer particleRenderer = null)
        {
            for (uint i = 0; i < MaxNumberOfBullets; i++)
            {
                // Bullets are retired here in Draw, so one that leaves the view during Update is
                // only switched off at the following draw. Calling KillBullet on a slot that is
                // already inactive has no further effect.
                if (!camera.IsObjectVisible(bullets[i].BoundingRect))
                {
                    bullets[i].KillBullet();
                }

                if (bullets[i].IsActive)
                {
                    bullets[i].Draw(gameTime, spriteBatch, camera, particleRenderer);
                }
            }
        }

        public Bullet SpawnBullet()
        {
            // Slots are scanned in index order, so the lowest-numbered free bullet is reused
            // first. A null result means every slot is busy, and callers have to check for it.
            for (uint i = 0; i < MaxNumberOfBullets; i++)
            {
                if (bullets[i].IsActive == false)
                {
                    return bullets[i].SpawnBullet();
                }
            }

            return null;
        }
    }
}
