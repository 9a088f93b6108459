// Stand-in for the ProjectMercury particle library, which no package registry serves.
// An effect is a list of emitters that are set up, triggered and updated together.
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using ProjectMercury.Emitters;

namespace ProjectMercury
{
    public class ParticleEffect : List<Emitter>
    {
        public void Initialise()
        {
            foreach (Emitter emitter in this)
                emitter.Initialise();
        }

        public void LoadContent(ContentManager content)
        {
            foreach (Emitter emitter in this)
                emitter.LoadContent(content);
        }

        public void Trigger(Vector2 position)
        {
            foreach (Emitter emitter in this)
                emitter.Trigger(position);
        }

        public void Update(float seconds)
        {
            foreach (Emitter emitter in this)
                emitter.Update(seconds);
        }
    }
}
