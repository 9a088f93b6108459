// Stand-in for the ProjectMercury particle library, which no package registry serves.
// Modifiers change each live particle every update, by its age or by forces.
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace ProjectMercury.Modifiers
{
    public abstract class Modifier
    {
        public abstract void Process(float seconds, ref Particle particle);
    }

    public class ModifierCollection : List<Modifier>
    {
    }

    public class LinearGravityModifier : Modifier
    {
        public Vector2 Gravity;

        public override void Process(float seconds, ref Particle particle)
        {
            particle.Velocity += Gravity * seconds;
        }
    }

    /// <summary>
    /// Pulls particles between InnerRadius and Radius toward Position, Strength pixels per
    /// second each second.
    /// </summary>
    public class RadialGravityModifier : Modifier
    {
        public Vector2 Position;
        public float Radius;
        public float InnerRadius;
        public float Strength;

        public override void Process(float seconds, ref Particle particle)
        {
            Vector2 toCentre = Position - particle.Position;
            float distance = toCentre.Length();
            if (distance <= InnerRadius || distance > Radius)
                return;
            particle.Velocity += toCentre / distance * Strength * seconds;
        }
    }

    public class OpacityModifier : Modifier
    {
        public float Initial;
        public float Ultimate;

        public override void Process(float seconds, ref Particle particle)
        {
            particle.Opacity = MathHelper.Lerp(Initial, Ultimate, particle.Age);
        }
    }

    /// <summary>
    /// Opacity goes from InitialOpacity to MiddleOpacity at MiddlePosition of the life, then to
    /// FinalOpacity.
    /// </summary>
    public class OpacityInterpolatorModifier : Modifier
    {
        public float InitialOpacity;
        public float MiddleOpacity;
        public float FinalOpacity;
        public float MiddlePosition = 0.5f;

        public override void Process(float seconds, ref Particle particle)
        {
            if (particle.Age < MiddlePosition)
                particle.Opacity = MathHelper.Lerp(InitialOpacity, MiddleOpacity, particle.Age / MiddlePosition);
            else
                particle.Opacity = MathHelper.Lerp(MiddleOpacity, FinalOpacity, (particle.Age - MiddlePosition) / (1f - MiddlePosition));
        }
    }

    public class ColourModifier : Modifier
    {
        public Vector3 InitialColour;
        public Vector3 UltimateColour;

        public override void Process(float seconds, ref Particle particle)
        {
            particle.Colour = Vector3.Lerp(InitialColour, UltimateColour, particle.Age);
        }
    }

    public class ScaleModifier : Modifier
    {
        public float InitialScale;
        public float UltimateScale;

        public override void Process(float seconds, ref Particle particle)
        {
            particle.Scale = MathHelper.Lerp(InitialScale, UltimateScale, particle.Age);
        }
    }
}
