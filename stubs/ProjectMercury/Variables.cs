// Stand-in for the ProjectMercury particle library, which no package registry serves.
// Written from the game's calls only: a value with a random variation, and the blend modes.
using System;
using Microsoft.Xna.Framework;

namespace ProjectMercury
{
    public enum BlendMode
    {
        Alpha,
        Additive
    }

    /// <summary>
    /// A float that may vary: each sample lies within Variation of Value.
    /// </summary>
    public struct VariableFloat
    {
        public float Value;
        public float Variation;

        public static implicit operator VariableFloat(float value)
        {
            return new VariableFloat { Value = value };
        }

        public static explicit operator float(VariableFloat value)
        {
            return value.Value;
        }

        public float Sample(Random random)
        {
            return Value + Variation * ((float)random.NextDouble() * 2f - 1f);
        }
    }

    /// <summary>
    /// A vector, such as a colour, that may vary by Variation on each component.
    /// </summary>
    public struct VariableFloat3
    {
        public Vector3 Value;
        public Vector3 Variation;

        public static implicit operator VariableFloat3(Vector3 value)
        {
            return new VariableFloat3 { Value = value };
        }

        public Vector3 Sample(Random random)
        {
            return Value + Variation * ((float)random.NextDouble() * 2f - 1f);
        }
    }
}
