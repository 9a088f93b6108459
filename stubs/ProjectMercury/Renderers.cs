// Stand-in for the ProjectMercury particle library, which no package registry serves.
// Draws each live particle with its emitter's texture, colour, opacity and scale, in the
// emitter's blend mode, with a sprite batch of its own.
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using ProjectMercury.Emitters;

namespace ProjectMercury.Renderers
{
    public abstract class Renderer
    {
        public IGraphicsDeviceService GraphicsDeviceService;

        public abstract void LoadContent(ContentManager content);

        public abstract void RenderEmitter(Emitter emitter);

        public void RenderEffect(ParticleEffect effect)
        {
            foreach (Emitter emitter in effect)
                RenderEmitter(emitter);
        }
    }

    public class SpriteBatchRenderer : Renderer
    {
        private SpriteBatch batch;
        private ContentManager content;

        public override void LoadContent(ContentManager content)
        {
            this.content = content;
            batch = new SpriteBatch(GraphicsDeviceService.GraphicsDevice);
        }

        /// <summary>
        /// An emitter whose texture was never loaded gets it here, by its asset name. Scale is the
        /// particle's size in pixels.
        /// </summary>
        public override void RenderEmitter(Emitter emitter)
        {
            if (emitter.ActiveCount == 0)
                return;
            if (emitter.ParticleTexture == null && emitter.ParticleTextureAssetName != null)
                emitter.ParticleTexture = content.Load<Texture2D>(emitter.ParticleTextureAssetName);
            Texture2D texture = emitter.ParticleTexture;
            if (texture == null)
                return;
            Vector2 origin = new Vector2(texture.Width / 2f, texture.Height / 2f);
            batch.Begin(SpriteSortMode.Deferred,
                emitter.BlendMode == BlendMode.Additive ? BlendState.Additive : BlendState.NonPremultiplied);
            for (int i = 0; i < emitter.ActiveCount; i++)
            {
                Particle p = emitter.Particles[i];
                Color colour = new Color(p.Colour.X, p.Colour.Y, p.Colour.Z, MathHelper.Clamp(p.Opacity, 0f, 1f));
                batch.Draw(texture, p.Position, null, colour, p.Rotation, origin, p.Scale / texture.Width, SpriteEffects.None, 0f);
            }
            batch.End();
        }
    }
}
