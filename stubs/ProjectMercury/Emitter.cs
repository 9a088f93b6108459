// Stand-in for the ProjectMercury particle library, which no package registry serves.
// An emitter releases particles where it is triggered, ages and moves them, and lets its
// modifiers change them over their life.
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using ProjectMercury.Modifiers;

namespace ProjectMercury.Emitters
{
    public class Emitter
    {
        protected static readonly Random random = new Random();

        public int Budget;
        /// <summary>
        /// A particle's life in seconds.
        /// </summary>
        public float Term;
        public string Name;
        public BlendMode BlendMode = BlendMode.Alpha;
        public int ReleaseQuantity = 1;
        public VariableFloat ReleaseSpeed;
        public VariableFloat ReleaseRotation;
        public VariableFloat ReleaseScale = 1f;
        public VariableFloat3 ReleaseColour = Vector3.One;
        public VariableFloat ReleaseOpacity = 1f;
        public string ParticleTextureAssetName;
        public Texture2D ParticleTexture;
        public ModifierCollection Modifiers = new ModifierCollection();
        /// <summary>
        /// Live particles are the first ActiveCount entries.
        /// </summary>
        public Particle[] Particles = new Particle[0];
        public int ActiveCount;
        public bool Initialised;
        private float totalSeconds;

        public void Initialise()
        {
            Particles = new Particle[Budget];
            ActiveCount = 0;
            Initialised = true;
        }

        public void LoadContent(ContentManager content)
        {
            if (ParticleTexture == null && ParticleTextureAssetName != null)
                ParticleTexture = content.Load<Texture2D>(ParticleTextureAssetName);
        }

        /// <summary>
        /// Releases ReleaseQuantity particles at the position, as many as the budget leaves room
        /// for.
        /// </summary>
        public void Trigger(Vector2 position)
        {
            if (!Initialised)
                return;
            for (int i = 0; i < ReleaseQuantity && ActiveCount < Particles.Length; i++)
            {
                Vector2 offset;
                Vector3 colour = ReleaseColour.Sample(random);
                if (!GenerateOffset(ref colour, out offset))
                    continue;
                float speed = ReleaseSpeed.Sample(random);
                Vector2 direction = GenerateDirection();
                Particles[ActiveCount++] = new Particle
                {
                    Position = position + offset,
                    Velocity = direction * speed,
                    Age = 0f,
                    Inception = totalSeconds,
                    Colour = colour,
                    Opacity = ReleaseOpacity.Sample(random),
                    Scale = ReleaseScale.Sample(random),
                    Rotation = ReleaseRotation.Sample(random)
                };
            }
        }

        /// <summary>
        /// Where a new particle starts from the trigger point; false when it should not be
        /// released.
        /// </summary>
        protected virtual bool GenerateOffset(ref Vector3 colour, out Vector2 offset)
        {
            offset = Vector2.Zero;
            return true;
        }

        /// <summary>
        /// A point emitter releases in every direction.
        /// </summary>
        protected virtual Vector2 GenerateDirection()
        {
            double angle = random.NextDouble() * Math.PI * 2;
            return new Vector2((float)Math.Cos(angle), (float)Math.Sin(angle));
        }

        public void Update(float seconds)
        {
            if (!Initialised)
                return;
            totalSeconds += seconds;
            int i = 0;
            while (i < ActiveCount)
            {
                float age = Term > 0 ? (totalSeconds - Particles[i].Inception) / Term : 1f;
                if (age >= 1f)
                {
                    // The last live particle takes the place of the expired one.
                    Particles[i] = Particles[--ActiveCount];
                    continue;
                }
                Particles[i].Age = age;
                foreach (Modifier modifier in Modifiers)
                    modifier.Process(seconds, ref Particles[i]);
                Particles[i].Position += Particles[i].Velocity * seconds;
                i++;
            }
        }

        public void Terminate()
        {
            ActiveCount = 0;
        }
    }

    /// <summary>
    /// Releases particles from the opaque pixels of a texture's rectangle, laid out around the
    /// trigger point, taking the pixels' colours when ApplyPixelColours is set.
    /// </summary>
    public class TextureEmitter : Emitter
    {
        public Texture2D Texture;
        public Rectangle TextureRect;
        public bool ApplyPixelColours;
        private Texture2D readTexture;
        private Color[] pixels;

        protected override bool GenerateOffset(ref Vector3 colour, out Vector2 offset)
        {
            offset = Vector2.Zero;
            if (Texture == null)
                return false;
            if (readTexture != Texture)
            {
                pixels = new Color[Texture.Width * Texture.Height];
                Texture.GetData(pixels);
                readTexture = Texture;
            }
            Rectangle rect = TextureRect.IsEmpty ? Texture.Bounds : Rectangle.Intersect(TextureRect, Texture.Bounds);
            if (rect.IsEmpty)
                return false;
            int x = rect.X + random.Next(rect.Width);
            int y = rect.Y + random.Next(rect.Height);
            Color pixel = pixels[x + y * Texture.Width];
            if (pixel.A == 0)
                return false;
            if (ApplyPixelColours)
                colour = pixel.ToVector3();
            offset = new Vector2(x - rect.X - rect.Width / 2f, y - rect.Y - rect.Height / 2f);
            return true;
        }
    }

    /// <summary>
    /// Releases particles along a horizontal line centred on the trigger point, downward, or up
    /// and down when EmitBothWays is set.
    /// </summary>
    public class LineEmitter : Emitter
    {
        public float Length;
        public bool EmitBothWays;

        protected override bool GenerateOffset(ref Vector3 colour, out Vector2 offset)
        {
            offset = new Vector2(((float)random.NextDouble() - 0.5f) * Length, 0f);
            return true;
        }

        protected override Vector2 GenerateDirection()
        {
            if (EmitBothWays && random.Next(2) == 0)
                return -Vector2.UnitY;
            return Vector2.UnitY;
        }
    }
}
