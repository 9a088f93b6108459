/*
 * Makes a firefly companion that trails a target entity, pulses green at a fixed frame count and
 * draws its particle glow in screen space. The constructor loads the animations and one particle
 * emitter, then Reset plays the idle strip, so LoadContent must run before Reset. Each Update
 * steers toward a point beside and above the target, ticks the pulse and advances the emitters.
 * Draw ends the caller's sprite batch to render the particles, then begins it again before drawing
 * the sprite.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using ProjectMercury;
using ProjectMercury.Emitters;
using ProjectMercury.Modifiers;

namespace sleep
{
    public class BugFamiliar : Entity
    {
        public Animation flyAnimation;
        /// <summary>
        /// Updates since the last pulse. It is compared before it is incremented, so starting from
        /// 0 the pulse begins on the 122nd Update.
        /// </summary>
        public int counter;
        /// <summary>
        /// Pulse strength, falling from 1 to 0. It tints the sprite between white and lime and
        /// keeps the glow emitter firing while above zero. At 0.02 per Update a pulse lasts about
        /// 50 Updates.
        /// </summary>
        private float interp;

        public BugFamiliar(ContentManager cm, Vector2 position, Entity player, Room room) : base()
        {
            Position = position;
            target = player;
            IsUnderPlayerControl = false;
            LoadContent(cm);
            counter = 0;
            interp = 0;
            info = new LightningBugMovementInfo();
            // Reset plays defaultAnimation, which LoadContent has just assigned.
            Reset(Vector2.Zero);
            SetCurrentRoom(room);
        }

        public void LoadContent(ContentManager cm)
        {
            defaultAnimation = new Animation(cm.Load<Texture2D>("Sprites/firefly/idle3"), 15, .2f, true);
            flyAnimation = new Animation(cm.Load<Texture2D>("Sprites/firefly/fly3"), 18, .1f, true);
            
            Emitter firefly = CreateEmitter(1000, 5, 3f, 2f, .6f, 5, Color.LimeGreen, 1f);
            LoadParticleTexture(firefly, cm, "particles/particle");
            
            // Particles fade in from 0 to full opacity and back to 0 over their lifetime.
            OpacityInterpolatorModifier omod = new OpacityInterpolatorModifier()
            {
                InitialOpacity = 0.0f,
                MiddleOpacity = 1.0f,
                FinalOpacity = 0.0f
            };

            firefly.Modifiers.Add(omod);

            particleEmitters.Add(firefly);
        }
        
        public override void Reset(Vector2 position)
        {
            base.Reset(position);
            Velocity = Vector2.Zero;
            sprite.PlayAnimation(defaultAnimation);
        }

        public override void Update(GameTime gameTime, List<Entity> entities)
        {
            // The base update runs even while inactive. Only the follow, pulse and emitter work is
            // skipped.
            base.Update(gameTime);

            if (!IsActive)
                return;

            Follow();

            if(interp > 0)
            {
                interp -= .02f;
                TriggerGlow();
            }

            if (interp < 0)
                interp = 0;

            if(counter++ > 120)
            {
                counter = 0;
                interp = 1;
            }
            sprite.SetRenderColor(Color.Lerp(Color.White, Color.Lime, interp));

            UpdateEmitters(gameTime);
        }

        public void TriggerGlow()
        {
            // Emits 8 units above Position, and only the first emitter in the list is used.
            particleEmitters[0].Trigger(new Vector2(Position.X, Position.Y - 8));
        }

        public override void Draw(GameTime gameTime, SpriteBatch spriteBatch, Camera2D camera, ProjectMercury.Renderers.Renderer particleRenderer)
        {
            if (!IsActive)
                return;

            // At zero horizontal velocity the previous facing is kept.
            if (Velocity.X > 0)
                flip = SpriteEffects.None;
            else if (Velocity.X < 0)
                flip = SpriteEffects.FlipHorizontally;

            // The batch is ended here and restarted below with non-premultiplied blending, so the
            // caller must have begun it. Particles are moved into screen coordinates for the
            // renderer and then back, so the simulation stays in world space.
            spriteBatch.End();

            foreach (Emitter e in particleEmitters)
            {
                for (int i = 0; i < e.Particles.Length; i++)
                {
                    e.Particles[i].Position = camera.Transform(e.Particles[i].Position);
                }

                particleRenderer.RenderEmitter(e);

                for (int i = 0; i < e.Particles.Length; i++)
                {
                    e.Particles[i].Position = camera.TransformBack(e.Particles[i].Position);
                }
            }

            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);

            sprite.Draw(gameTime, spriteBatch, camera.Transform(Position), flip);
        }

        private void Follow()
        {
            float dx, dy, d;
            Vector2 position = Position;
            Vector2 velocity = Velocity;

            // The goal point is 25 units left of the target when the target is unflipped, 25 right
            // when it is flipped horizontally, and level with it for any other flip value.
            if (target.flip == SpriteEffects.None)
                dx = (target.Position.X - position.X) - 25;
            else if (target.flip == SpriteEffects.FlipHorizontally)
                dx = (target.Position.X - position.X) + 25;
            else
                dx = (target.Position.X - position.X);

            dy = (target.Position.Y - position.Y) - 90;

            // Adding 1 keeps the divisor above zero at the goal point. Each Update adds a step of
            // length 0.99 toward the goal: dx 300 and dy 400 give d 501, adding about 0.593 to X
            // and 0.790 to Y.
            d = (float)(Math.Sqrt(dx * dx + dy * dy) + 1);

            velocity.X += dx / d * .99f;
            velocity.Y += dy / d * .99f;

            // Within 175 units horizontal speed is damped harder (0.75 instead of 0.9), so it
            // drops faster near the goal. Vertical damping stays at 0.9 at any distance.
            if (d < 175.0f)
                velocity.X *= .75f;
            else
                velocity.X *= .9f;

            velocity.Y *= .9f;

            position.X += velocity.X;
            position.Y += velocity.Y;

            Position = position;
            Velocity = velocity;

            // Beyond a d of 30 (distance plus the added 1) the fly strip plays; otherwise the idle
            // strip plays.
            if (d >30)
                sprite.PlayAnimation(flyAnimation);
            else
                sprite.PlayAnimation(defaultAnimation);
        }
    }
}
