using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace sleep
{
    /// <summary>
    /// One 853x480 cell of a room: its collision layer, background and foreground, loaded from the
    /// room's folder under the cell's colour name, and drawn through the camera.
    /// </summary>
    public class Background
    {
        const int CellWidth = 853;
        const int CellHeight = 480;
        /// <summary>
        /// How many copies a blurred layer is drawn as along each side (2 gives a 2x2 grid).
        /// </summary>
        const int BlurSteps = 2;
        const float ScrollSpeed = 20f;

        public Vector2 Position;
        public Texture2D CollisionLayer;
        public Texture2D[] BackgroundLayers;
        private Texture2D foreground;
        private Color renderColor = Color.White;
        private Vector2 blur = Vector2.Zero;
        private bool drawCollision;
        private float scroll;

        public Rectangle BoundingRectangle
        {
            get { return new Rectangle((int)Position.X, (int)Position.Y, CellWidth, CellHeight); }
        }

        public Background(ContentManager cm, Vector2 position, string colourName, int pack, int center, int edge, string roomPath)
        {
            Position = position;
            string path = roomPath + colourName + "/";
            CollisionLayer = cm.Load<Texture2D>(path + "collision");
            BackgroundLayers = new Texture2D[] { cm.Load<Texture2D>(path + "background") };
            foreground = cm.Load<Texture2D>(path + "foreground");
        }

        public void Update(GameTime gameTime)
        {
            scroll = (scroll + ScrollSpeed * (float)gameTime.ElapsedGameTime.TotalSeconds) % CellWidth;
        }

        public void DrawBackground(GameTime gameTime, SpriteBatch spriteBatch, Camera2D camera)
        {
            for (int i = 0; i < BackgroundLayers.Length; i++)
                DrawLayer(spriteBatch, BackgroundLayers[i], camera.Transform(Position), null);
            if (drawCollision)
                spriteBatch.Draw(CollisionLayer, camera.Transform(Position), Color.White);
        }

        /// <summary>
        /// The layers slide sideways and wrap inside the cell.
        /// </summary>
        public void DrawScrollingBackground(GameTime gameTime, SpriteBatch spriteBatch, Camera2D camera)
        {
            Vector2 screen = camera.Transform(Position);
            int split = (int)scroll;
            for (int i = 0; i < BackgroundLayers.Length; i++)
            {
                Texture2D layer = BackgroundLayers[i];
                DrawLayer(spriteBatch, layer, screen + new Vector2(split, 0), new Rectangle(0, 0, layer.Width - split, layer.Height));
                DrawLayer(spriteBatch, layer, screen, new Rectangle(layer.Width - split, 0, split, layer.Height));
            }
            if (drawCollision)
                spriteBatch.Draw(CollisionLayer, screen, Color.White);
        }

        public void DrawForeground(GameTime gameTime, SpriteBatch spriteBatch, Camera2D camera)
        {
            DrawLayer(spriteBatch, foreground, camera.Transform(Position), null);
        }

        /// <summary>
        /// A blurred layer is drawn as a grid of copies spread over a quarter of the blur, each
        /// weighted so that together they average. A source rectangle draws only that part.
        /// </summary>
        private void DrawLayer(SpriteBatch spriteBatch, Texture2D layer, Vector2 screen, Rectangle? source)
        {
            if (blur.X <= 0)
            {
                spriteBatch.Draw(layer, screen, source, renderColor);
                return;
            }
            float spread = blur.X / 4f;
            int drawn = 0;
            for (int y = 0; y < BlurSteps; y++)
            {
                for (int x = 0; x < BlurSteps; x++)
                {
                    Vector2 offset = (new Vector2(x, y) / (BlurSteps - 1) * 2 - Vector2.One) * spread;
                    Color weighted = renderColor;
                    weighted.A = (byte)(renderColor.A / (float)++drawn);
                    spriteBatch.Draw(layer, screen + offset, source, weighted);
                }
            }
        }

        public void ToggleDrawnCollision()
        {
            drawCollision = !drawCollision;
        }

        public void SetBlur(Vector2 blur)
        {
            this.blur = blur;
        }

        public void SetRenderColor(Color clr)
        {
            renderColor = clr;
        }

        public void SetAlpha(int alpha)
        {
            renderColor.A = (byte)MathHelper.Clamp(alpha, 0, 255);
        }
    }
}
