// Stand-in for the ProjectMercury particle library, which no package registry serves.
// One particle: where it is, how it moves, how old it is and how it looks.
using Microsoft.Xna.Framework;

namespace ProjectMercury
{
    public struct Particle
    {
        public Vector2 Position;
        public Vector2 Velocity;
        /// <summary>
        /// Share of its life gone, from 0 at release to 1 at its end.
        /// </summary>
        public float Age;
        public float Inception;
        public Vector3 Colour;
        public float Opacity;
        public float Scale;
        public float Rotation;
    }
}
