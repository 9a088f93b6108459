using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace sleep
{
    /// <summary>
    /// Stores the texture and collision kind of a tile.
    /// </summary>
    internal struct Tile
    {
        /// <summary>
        /// Size must stay equal to Width and Height; all three describe one 64 by 48 pixel tile.
        /// </summary>
        public static readonly Vector2 Size = new Vector2(64, 48);
        public const int Width = 64;
        public const int Height = 48;

        public Texture2D Texture;
        public TileCollision Collision;

        /// <summary>
        /// Every tile carries a texture and a collision kind.
        /// </summary>
        public Tile(Texture2D texture, TileCollision collision)
        {
            Texture = texture;
            Collision = collision;
        }
    }
}
