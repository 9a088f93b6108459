/*
 * Keeps a fixed pool of ten pick-ups, all created in LoadContent with zero position and velocity,
 * and reuses them instead of allocating new ones. Update and Draw visit only active pick-ups,
 * passing along the entity list or the drawing objects, and SpawnPickUp activates the first
 * inactive slot in array order.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using ProjectMercury.Renderers;

namespace sleep
{
    public class ItemManager
    {
        uint MaxNumberOfItems;
        public PickUp[] items;

        public ItemManager(ContentManager cm)
        {
            LoadContent(cm);
        }

        public void LoadContent(ContentManager cm)
        {
            // Calling LoadContent again builds a fresh array, dropping any pick-ups that were
            // active.
            MaxNumberOfItems = 10;
            items = new PickUp[MaxNumberOfItems];

            for (uint i = 0; i < MaxNumberOfItems; i++)
                items[i] = new PickUp(cm, Vector2.Zero, Vector2.Zero);
        }

        public void Update(GameTime gameTime, List<Entity> entities)
        {
            for (uint i = 0; i < MaxNumberOfItems; i++)
            {
                if (items[i].IsActive)
                {
                    items[i].Update(gameTime, entities);
                }
            }
        }

        public void Draw(GameTime gameTime, SpriteBatch spriteBatch, Camera2D camera, ProjectMercury.Renderers.Renderer particleRenderer)
        {
            for (uint i = 0; i < MaxNumberOfItems; i++)
            {
                if (items[i].IsActive)
                {
                    items[i].Draw(gameTime, spriteBatch, camera, particleRenderer);
                }
            }
        }

        // Spawns the first inactive pick-up
        public PickUp SpawnPickUp(Vector2 pos, Room rm)
        {
            for (uint i = 0; i < MaxNumberOfItems; i++)
            {
                if (!items[i].IsActive)
                {
                    return items[i].SpawnPickUp(pos, rm);
                }
            }
            // With all ten slots active, nothing spawns and the caller gets null.
            return null;
        }
    }
}
