/*
 * A gravity-well effect that is drawn only as a particle emitter; a radial gravity modifier pulls
 * the emitted particles toward a separate centre point. The entity's Position is where particles
 * are triggered on each update, while Reset places the gravity centre on its own, so the emission
 * point and the pull point can differ. Update advances the particles on every call, then runs one
 * of two countdowns: a cooldown while inactive that sets ready, or an active timer that turns the
 * well off. LoadContent must run before Reset, because it creates the gravity modifier that Reset
 * moves.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using ProjectMercury;
using ProjectMercury.Emitters;
using ProjectMercury.Renderers;
using ProjectMercury.Modifiers;

namespace sleep
{

    public class GravityWell : Sphere
    {
        private TextureEmitter textureEmitter;
        private RadialGravityModifier gravity;

        public GravityWell(ContentManager cm, Vector2 position, Color clr)
            : base(cm, position, clr)
        {
            // renderColor has to be set before LoadContent, which passes it to the sprite.
            renderColor = clr;
            LoadContent(cm);
            IsActive = false;
            // LoadContent creates gravity, which Reset writes to, so it must run first. Reset sets
            // IsActive to true, so this constructor leaves the well active, pulling toward itself.
            Reset(position, position);
            this.IsEntityCollidable = true;
            // The well starts out not ready, so the cooldown countdown in Update applies as soon
            // as it goes inactive.
            ready = false;
        }

        //refer back to to original method here
        public GravityWell(ContentManager cm, Vector2 position, Vector2 vel)
            : base(cm, position, vel)
        {
            // This constructor always tints the sprite white, and the tint is applied in
            // LoadContent.
            renderColor = Color.White;
            LoadContent(cm);
            // The second vector is passed as the gravity centre, not as a velocity, so particles
            // are pulled toward vel.
            Reset(position, vel);
            // Unlike the colour constructor, this one turns the well off after Reset, so it starts
            // inactive.
            IsActive = false;
            this.IsEntityCollidable = true;
            ready = false;
        }
        public override void LoadContent(ContentManager cm)
        {
            //Texture2D load
            defaultAnimation = new Animation(cm.Load<Texture2D>("Sprites/effect/warpCircle"), 183, .01f, false);
            sprite.PlayAnimation(defaultAnimation);
            sprite.SetRenderColor(renderColor);


            // The collision box is 99 by 99 and anchored at the sprite's top-left corner.
            int width = 99;
            int left = 0;
            int height = 99;
            int top = 0;
            localBounds = new Rectangle(left, top, width, height);

            // This creates the emitter and the gravity field; Reset reads the field, so it is null
            // until this line has run.
            CreateWellParticles(cm);
        }

        public override void Reset(Vector2 emit, Vector2 grav)
        {
            Position = emit;
            // Only the modifier's centre moves here; the emission point follows Position through
            // UpdateParticles.
            this.gravity.Position = grav;
            IsActive = true;
            sprite.PlayAnimation(defaultAnimation);
        }

        public override void Update(GameTime gameTime, List<Entity> entities)
        {
            base.Update(gameTime);
            // Particles are triggered and advanced before the active check, so emission and fading
            // go on even while the well is inactive.
            UpdateParticles(gameTime);
            if (!IsActive)
            {
                if (!ready)
                {
                    // The cooldown counts down by frame time, and at zero ready is set and the
                    // timer is held at zero instead of going negative.
                    cooldownTimer -= gameTime.ElapsedGameTime;
                    if (cooldownTimer <= TimeSpan.Zero)
                    {
                        ready = true;
                        cooldownTimer = TimeSpan.Zero;
                    }
                }
                return;
            }

            activeTimer -= gameTime.ElapsedGameTime;
            // Once the active time has run out, the well turns itself off only if ready is false.
            if (activeTimer <= TimeSpan.Zero)
            {
                if (!ready)
                {
                    SetActive(false);
                    return;
                }
            }
            //position update else where 
            sprite.PlayAnimation(defaultAnimation);
        }



        public override void DecideEntityCollisionResolution(Entity e)
        {
        }

        public override void Draw(GameTime gameTime, SpriteBatch spriteBatch, Camera2D camera, ProjectMercury.Renderers.Renderer particleRenderer)
        {

            // Only the emitter is rendered; the sprite animation played in Update is never drawn
            // here.
            RenderParticles(textureEmitter, spriteBatch, camera, particleRenderer);
        }

        private void UpdateParticles(GameTime gameTime)
        {
            //Move our source to the sprite's center
            this.textureEmitter.Trigger(this.Position);

            float dt = (float)gameTime.ElapsedGameTime.TotalSeconds;
            // The emitter is advanced only after Initialise has run at the end of
            // CreateWellParticles.
            if (textureEmitter != null && textureEmitter.Initialised)
            {
                this.textureEmitter.Update(dt);
            }
        }

        private void CreateWellParticles(ContentManager cm)
        {
            // See ParticleEFfectManager.cs for more info on how these are set up
            textureEmitter = new TextureEmitter()
            {
                Budget = 2000,
                Term = 5.0f,
                Name = "WellEmitter",
                BlendMode = BlendMode.Additive,
                ReleaseQuantity = 10,
                ReleaseColour = Color.Blue.ToVector3(),
                ReleaseRotation = new VariableFloat
                {
                    Value = 0f,
                    Variation = 0f
                },
                ReleaseScale = 4f,
                ReleaseSpeed = new VariableFloat
                {
                    Value = 0f,
                    Variation = 0f
                },
                ParticleTextureAssetName = "particles/particle",
                ApplyPixelColours = true,
                Texture = cm.Load<Texture2D>("Sprites/effect/warpCircle"),
                Modifiers = new ModifierCollection
                {
                    new OpacityModifier
                    {
                    // Each particle fades from fully opaque to fully transparent.
                    Initial = 1f,
                    Ultimate = 0f
                    }
                }
            };

            // The modifier is kept in a field, not just put in the collection, so that Reset can
            // move its centre later.
            gravity = new RadialGravityModifier()
            {
                Position = this.Position,
                Radius = 100,
                InnerRadius = 40,
                Strength = 100f
            };

            textureEmitter.Modifiers.Add(gravity);
            // Initialise is called after every modifier, gravity included, has been added.
            textureEmitter.Initialise();
        }
    }
}
