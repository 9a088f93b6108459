/*
 * An empty class whose only member is a parameterless constructor. It holds no state.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace sleep
{
    public class CutScene
    {
        public CutScene() {
        }
    }
}
