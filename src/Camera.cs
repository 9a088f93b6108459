/*
 * Builds a fixed view matrix and a perspective projection once, in the constructor, and exposes
 * them as read-only outside subclasses; Initialize and Update only defer to the base component.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace sleep
{
    public class Camera : GameComponent
    {
        
        public Matrix view { get; protected set; }
        public Matrix projection { get; protected set; }

        public Camera(Game game, Vector3 pos, Vector3 target, Vector3 up)
            : base(game)
        {
            view = Matrix.CreateLookAt(pos, target, up);
            // Casting Width makes the division floating point, so an 800x600 window gives an
            // aspect of 1.333; near and far planes clip at 1 and 100 units.
            projection = Matrix.CreatePerspectiveFieldOfView(MathHelper.PiOver4, (float) base.Game.Window.ClientBounds.Width / base.Game.Window.ClientBounds.Height, 1.0f, 100.0f);
                
        }

        public override void Initialize()
        {

            base.Initialize();
        }

        public override void Update(GameTime gameTime)
        {
            
            base.Update(gameTime);
        }
    }
    
}
