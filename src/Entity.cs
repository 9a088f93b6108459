/*
 * Provides game objects with a sprite, health, platformer physics and pixel-level collision
 * against the room and each other. ApplyPhysics adds gravity, rounds to whole pixels and calls
 * HandleWorldCollision, which lifts the box out of world-colored pixels one pixel per recursive
 * call. HandleRefinedWorldCollision instead makes one pass that measures penetration along the
 * box's center row and column. Both read the room's collision colors for the current BoundingRect,
 * so Position, the sprite origin and localBounds together decide what is tested. Entity contacts
 * use a rectangle test, then a per-pixel alpha test, and go to the overridable
 * DecideEntityCollisionResolution. Damage and healing pass through CheckForLife to OnDeath.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using ProjectMercury.Renderers;
using ProjectMercury.Emitters;
using ProjectMercury;

namespace sleep
{
    public class Entity
    {
        public Animation defaultAnimation;
        public SpriteEffects flip = SpriteEffects.None;
        Texture2D particleTexture;
        public AnimationPlayer sprite;
        /// <summary>
        /// Number of world or cloud pixels found in the box by the last HandleRefinedWorldCollision
        /// pass.
        /// </summary>
        int collisionCount;
        public float movement = 0f;
        public MovementInfo info;
        public Entity parent;
        public Entity target;
        public bool IsActive { get; set; }
        public bool IsStunned { get; set; }
        public bool IsVisible { get; set; }
        public TimeSpan timer = TimeSpan.Zero;



        public bool IsEntityCollidable { get; set; }
        public bool IsUnderPlayerControl { get; set; }
        public bool hasEnteredRoom,hasHitWall;
        public Room CurrentRoom;


        //Positional information
        public Rectangle localBounds;
        public Vector2 Position { get; set; }
        public Vector2 PreviousPosition { get; set; }
        /// <summary>
        /// Center of the collision box (BoundingRect), not of Position.
        /// </summary>
        public Vector2 Center { get { return new Vector2(BoundingRect.Center.X,BoundingRect.Center.Y); } set { } }
        public Vector2 Velocity { get; set; }
        public Vector2 Acceleration { get; set; }
        /// <summary>
        /// Room pixels match these only by exact equality. World color blocks every side; cloud
        /// color only ever counts toward ground contact in HandleRefinedWorldCollision.
        /// </summary>
        public Color WorldCollisionColor;
        public Color CloudCollisionColor;
        //states
        public State CurrentState{ get; set; }
        public State MovementState { get; set; }
        public State ActionState { get; set; }


        public List<Emitter> particleEmitters = new List<Emitter>();
        public bool hasTouchedGround = false;
        public bool wasTouchingGround = false;
        public bool hasTouchedCeiling = false;
        #region HealthStats
        public int currentHealth = 15;
        public int maxHealth = 15;
        #endregion


        #region Physics
        public float MoveAcceleration = 8500.0f;
        public float MaxMoveSpeed = 250.0f;
        public float GroundDragFactor = 0.58f;
        public float AirDragFactor = 0.65f;
        public float MaxJumpTime = 0.5f;
        public float JumpLaunchVelocity = -2000.0f;
        /// <summary>
        /// At 60 updates per second this adds 50 to Y velocity per step, so a body starting at rest
        /// reaches MaxFallSpeed 500 in ten steps.
        /// </summary>
        public float GravityAcceleration = 3000.0f;
        public float MaxFallSpeed = 500.0f;
        public float JumpControlPower = 0.14f;
        public Rectangle BoundingRect
        {
            get
            {
                // Position minus the sprite origin is the frame's top-left, and localBounds
                // offsets into it; e.g. a frame corner at (370,300) with the cat's (5,4,57,30)
                // gives (375,304,57,30).
                if (!localBounds.IsEmpty)
                {
                    int left = (int)Math.Round(Position.X - sprite.Origin.X) + localBounds.X;
                    int top = (int)Math.Round(Position.Y - sprite.Origin.Y) + localBounds.Y;

                    return new Rectangle(left, top, localBounds.Width, localBounds.Height);
                }
                // Without localBounds the box is the whole current frame at truncated Position,
                // with no origin shift. With no default animation it falls back to 20 by 20.
                if (defaultAnimation != null)
                {
                    return new Rectangle((int)Position.X, (int)Position.Y,
                                         sprite.CurrentAnimation.FrameWidth,
                                         sprite.CurrentAnimation.FrameHeight);
                }
                return new Rectangle((int)Position.X, (int)Position.Y, 20, 20);
            }
        }
        public Rectangle PreviousBoundingRect
        {
            get
            {
                // Same box at PreviousPosition. Without localBounds it always reads the current
                // animation's frame size, so an animation must be playing.
                if (!localBounds.IsEmpty)
                {
                    int left = (int)Math.Round(PreviousPosition.X - sprite.Origin.X) + localBounds.X;
                    int top = (int)Math.Round(PreviousPosition.Y - sprite.Origin.Y) + localBounds.Y;

                    return new Rectangle(left, top, localBounds.Width, localBounds.Height);
                }
                return new Rectangle((int)PreviousPosition.X, (int)PreviousPosition.Y,
                                         sprite.CurrentAnimation.FrameWidth,
                                         sprite.CurrentAnimation.FrameHeight);
            }
        }
        /// <summary>
        /// Where the pixels of GetPixelData lie: with localBounds set they are the whole frame, so
        /// the box's offset in the frame is taken back off; otherwise they fill BoundingRect.
        /// </summary>
        Rectangle PixelDataRect
        {
            get
            {
                Rectangle bounds = BoundingRect;
                if (localBounds.IsEmpty)
                    return bounds;
                // Continuing the BoundingRect example, a box at (375,304) with offset (5,4) gives
                // frame-sized pixel data starting at (370,300).
                return new Rectangle(bounds.X - localBounds.X, bounds.Y - localBounds.Y,
                                     sprite.CurrentFrame.Width, sprite.CurrentFrame.Height);
            }
        }
        #endregion

        public Entity()
        {
            IsActive = true;
            IsVisible = true;
            IsUnderPlayerControl = false;
            localBounds = Rectangle.Empty;
            // An entity is its own parent until SetParent replaces it.
            parent = this;
            WorldCollisionColor = new Color(0, 255, 255, 255);
            CloudCollisionColor = new Color(0, 255, 0, 255);
        }

        public virtual void SetCurrentRoom(Room nextRoom)
        {
            // The entity leaves its old room before joining the new one. nextRoom must be non-null
            // because it is registered unconditionally.
            if (CurrentRoom == nextRoom) return; //prevent duplicate registrations

            if(CurrentRoom!= null) CurrentRoom.removeEntity(this);
            CurrentRoom = nextRoom;
            CurrentRoom.registerEntity(this);
        }

        /// <summary>
        /// Resets entity into active state by placing it at the specified position.
        /// </summary>
        /// <param name="newPos"></param>
        public virtual void Reset(Vector2 newPos)
        {
            Position = newPos;
        }

        public virtual void Update(GameTime gameTime)
        {
            sprite.Update(gameTime);
        }
        /// <summary>
        /// The base version ignores the list and only advances the sprite.
        /// </summary>
        public virtual void Update(GameTime gameTime, List<Entity> entities)
        {
            Update(gameTime);
        }

        public virtual void Draw(GameTime gameTime, SpriteBatch spriteBatch, Camera2D camera)
        {
        }
        public virtual void Draw(GameTime gameTime, SpriteBatch spriteBatch, Camera2D camera, Renderer particleRenderer)
        {
        }

        public virtual void SetActive(bool active)
        {
            IsActive = active;
        }

        public virtual void SetToSubmissive(Entity e)
        {
        }

        public virtual void SetToActive(Entity e)
        {
        }
        public virtual void ApplyPhysics(GameTime gameTime)
        {
            float elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;

            Vector2 velocity = Velocity;

            // The clamp is symmetric, so upward speed is held to MaxFallSpeed too; e.g. a velocity
            // of -2000 becomes -1950 after gravity, then -500.
            velocity.Y = MathHelper.Clamp(velocity.Y + GravityAcceleration * elapsed,
                -MaxFallSpeed, MaxFallSpeed);

            // Horizontal speed is only limited here; nothing in this method accelerates it.
            velocity.X = MathHelper.Clamp(velocity.X, -MaxMoveSpeed, MaxMoveSpeed);

            Position += velocity * elapsed;
            // Whole-pixel positions let the equality checks against PreviousPosition below detect
            // an axis that didn't move.
            Position = new Vector2((float)Math.Round(Position.X), (float)Math.Round(Position.Y));

            // Collision reads this frame's velocity and may change it, so it is handed over first
            // and read back after.
            Velocity = velocity;
            // Cleared first because HandleWorldCollision only ever sets it, so it reports this
            // step's contact alone.
            hasHitWall = false;
            HandleWorldCollision();
            velocity = Velocity;

            // An axis that ended where PreviousPosition had it loses its velocity, so a blocked or
            // resting body carries no speed into the next step.
            if (Position.X == PreviousPosition.X)
                velocity.X = 0;

            if (Position.Y == PreviousPosition.Y)
                velocity.Y = 0;

            Velocity = velocity;

        }

        /// <summary>
        /// Drops the first six characters of the full type name, which for types in namespace sleep
        /// is the "sleep." prefix; CatFamiliar compares the result with bare class names.
        /// </summary>
        public static string GetType(object o)
        {
            Type thisType = o.GetType();
            string fullName = thisType.ToString();
            return fullName.Substring(6);
        }

        public virtual void SetParent(Entity e)
        {
            parent = e;
        }

        public virtual void StateMachineDecision()
        {
        }

        public virtual void DecideEntityCollisionResolution(Entity e)
        {
        }

        public bool HandleEntityCollision(Entity e)
        {
            // Returns false at once when this entity is inactive or not entity-collidable.
            if (!this.IsEntityCollidable || !this.IsActive) return false;
            Rectangle bounds = this.BoundingRect;
            bool hasCollided = false;
            if (e.IsEntityCollidable && bounds.Intersects(e.BoundingRect) &&
                    IntersectPixels(this.PixelDataRect, this.GetPixelData(), e.PixelDataRect, e.GetPixelData()))
            {
                this.DecideEntityCollisionResolution(e);
                hasCollided = true;
            }


            return hasCollided;
        }
        public bool HandleEntityCollision(List<Entity> entities)
        {
            if (!this.IsEntityCollidable || !this.IsActive) return false;
            Rectangle bounds = this.BoundingRect;
            bool hasCollided = false;
            // Each overlapping entity gets its own resolution call, and the result is true if any
            // did. Both frames are copied from their textures for every candidate that passes the
            // rectangle test.
            foreach (Entity e in entities)
            {
                if (e != this && e.IsEntityCollidable && bounds.Intersects(e.BoundingRect)
                    && IntersectPixels(this.PixelDataRect, this.GetPixelData(), e.PixelDataRect, e.GetPixelData()))
                {
                    this.DecideEntityCollisionResolution(e);
                    hasCollided = true;
                }
            }


            return hasCollided;
        }

        /// <summary>
        /// Treats the room data as row-major over the box, bounds.Width pixels per row. Finds the
        /// deepest world pixel reaching in from each side along the center column and center row,
        /// and shifts Position out by the net depths.
        /// </summary>
        public void HandleRefinedWorldCollision()
        {
            Rectangle bounds = this.BoundingRect;
            Vector2 newVelocity = Velocity;

            Color[] data = CurrentRoom.GetCollisionData(bounds);

            // Center made box-local to match CalculateAbsolutePixelPosition; e.g. a 57 by 30 box
            // gives (28,15).
            Point center = bounds.Center;
            center.X -= bounds.Location.X;
            center.Y -= bounds.Location.Y;
            bool left = false;
            bool right = false;
            bool up = false;
            bool down = false;

            float left_value = 0;
            float right_value = 0;
            float up_value = 0;
            float down_value = 0;
            collisionCount = 0;


            for (int i = 0; i < data.Length; ++i)
            {


                if (data[i] == this.WorldCollisionColor || data[i] == this.CloudCollisionColor)
                {

                    Vector2 tempVector = CalculateAbsolutePixelPosition(bounds, i);



                    collisionCount++;


                    // Lower half of the center column. Depth is height minus y, and the largest
                    // wins, meaning the highest hit; in a 30-high box a hit at y 27 gives 3.
                    if (tempVector.Y >= bounds.Height * .5 && tempVector.X == center.X && down_value < (bounds.Height - tempVector.Y))
                    {
                        down = true;
                        down_value = (bounds.Height - tempVector.Y);
                    }
                    // Cloud pixels stop here, so they only ever count as ground.
                    if (data[i] != this.CloudCollisionColor)
                    {
                        // Top 40% of the center column. Depth is y + 1 and the largest wins, so
                        // the lowest hit counts; a hit at y 2 gives 3.
                        if (tempVector.Y < bounds.Height * .4 && tempVector.X == center.X && up_value < tempVector.Y + 1)
                        {
                            up = true;
                            up_value = (tempVector.Y + 1);

                        }
                        // Left half of the center row gives depth x + 1. The right half below
                        // gives width - x, e.g. 2 for x 55 in a 57-wide box.
                        if (tempVector.X < bounds.Width *.5 && tempVector.Y == center.Y && left_value < tempVector.X + 1)
                        {
                            left = true;
                            left_value = (tempVector.X + 1);
                        }
                        if (tempVector.X > bounds.Width * .5 && tempVector.Y == center.Y && right_value < (bounds.Width - tempVector.X))
                        {
                            right = true;
                            right_value = (bounds.Width - tempVector.X);
                        }
                    }
                }
            }



            if (left || right)
            {
                hasHitWall = true;
                // Net push is left depth minus right depth. Left 3 alone moves the entity right 3,
                // right 2 alone moves it left 2, and hits on both sides partly cancel.
                left_value = left_value - right_value;

                
                Position = new Vector2(Position.X + (left_value), Position.Y);
                newVelocity.X = 0f;
            }
            else hasHitWall = false;
            // Saves the previous pass's grounding before it is replaced below.
            wasTouchingGround = hasTouchedGround;

            if (down || up)
            {
                // Net push is ceiling depth minus floor depth, so a floor depth of 3 lifts the
                // entity 3 pixels. Ceiling contact is only updated when something was hit.
                up_value = up_value - down_value;

                Position = new Vector2(Position.X, Position.Y + (up_value));
                if(down)
                    hasTouchedGround = true;
                else hasTouchedGround = false;
                if (up)
                    hasTouchedCeiling = true;
                else hasTouchedCeiling = false;
            }
            hasTouchedGround = down;

            // Only X velocity changes in this pass; Y velocity is returned as it came in.
            Velocity = newVelocity;
        }
        /// <summary>
        /// Tests only WorldCollisionColor against the box's side columns, bottom row and top row.
        /// After each one-pixel lift it calls itself on the new position, so recursion depth equals
        /// how many pixels the box sank into the floor.
        /// </summary>
        public void HandleWorldCollision()
        {
            Rectangle bounds = BoundingRect;
            Vector2 newVelocity = Velocity;

            Color[] data = CurrentRoom.GetCollisionData(bounds);

            int botLeft = data.Length;
            Color target = WorldCollisionColor;

            // Index of the bottom row's middle pixel; e.g. a 57 by 30 box has 1710 entries, and
            // floor(1710 - 28.5) = 1681, which is 28 into the last row starting at 1653.
            int leftLow = (int)Math.Floor(botLeft - bounds.Width * .5);
            int width = bounds.Width;


            // Left column of every row but the bottom ten, e.g. rows 0 to 19 in a 30-high box;
            // boxes ten rows high or less skip it. A hit restores PreviousPosition.X and stops
            // leftward motion.
            for (int i = 0; i < botLeft - width * 10; i += width)
            {
                if (data[i] == target) //upperleftcorner
                {
                    hasHitWall = true;
                    Position = new Vector2(PreviousPosition.X, Position.Y);
                    if (Velocity.X < 0)
                    {
                        newVelocity.X = 0;
                    }
                }
            }
            // Same check down the right column, starting at index width - 1.
            for (int i = width - 1; i < botLeft - width * 10; i += width)
            {
                if (data[i] == target)//upperrightcorner
                {
                    hasHitWall = true;
                    Position = new Vector2(PreviousPosition.X, Position.Y);
                    if (Velocity.X > 0)
                    {
                        newVelocity.X = 0;
                    }
                }
            }
            // A bottom-middle hit lifts the box one pixel and stops any fall. It stores the
            // velocity so the next call starts from it, then retests from the new position;
            // returning skips the top check for this pass.
            if (data[leftLow] == target)//lowleftcorner
            {
                Position = new Vector2(Position.X, Position.Y - 1);
                if (Velocity.Y > 0)    // stop downward velocity
                {
                    newVelocity.Y = 0;
                    hasTouchedGround = true;
                }
                Velocity = newVelocity;

                HandleWorldCollision();
                return;
            }
            else
            {
                // The rest of the bottom row, minus two pixels at each end, is handled the same
                // way; the first hit lifts and recurses.
                for (int i = botLeft - width + 2; i < botLeft - 2; ++i)
                {
                    if (data[i] == target)//lowrightcorner deep;
                    {
                        Position = new Vector2(Position.X, Position.Y - 1);
                        if (Velocity.Y > 0)    // stop downward velocity
                        {
                            newVelocity.Y = 0;
                            hasTouchedGround = true;
                        }
                        Velocity = newVelocity;

                        HandleWorldCollision();
                        return;
                    }
                }
                // Top row minus four pixels at each end. The first hit restores PreviousPosition.Y
                // and stops upward motion.
                for (int i = 4; i < width - 4; ++i)
                {
                    if (data[i] == target) //top y correction 
                    {
                        Position = new Vector2(Position.X, PreviousPosition.Y);
                        if (Velocity.Y < 0)
                        {
                            newVelocity.Y = 0;

                        }
                        Velocity = newVelocity;
                        break;
                    }
                }
            }
            Velocity = newVelocity;
        }

        #region Particle Methods
        /// <summary>
        /// Uses fixed alpha blending. Initialises the emitter, which UpdateEmitters checks for,
        /// though it is only updated once it is in particleEmitters.
        /// </summary>
        public Emitter CreateEmitter(int budget, int releaseQuantity, float releaseVelocity, float releaseVelocityVariance, float 
            lifetime,float scale, Color clr, float opacity)
        {
            Emitter emitter = new Emitter
            {           
                Budget = budget,
                ReleaseQuantity = releaseQuantity,                       
                BlendMode = BlendMode.Alpha,
                ReleaseSpeed = new VariableFloat()
                {
                    Value = releaseVelocity,
                    Variation = releaseVelocityVariance
                },
                Term = lifetime,
                ReleaseScale = (VariableFloat)scale, //smaller = smaller particles
                ReleaseColour = (VariableFloat3)clr.ToVector3(),
                ReleaseOpacity = (VariableFloat)opacity
            };
            emitter.Initialise();
            return emitter;
        }
        public void UpdateEmitters(GameTime gameTime)
        {
            float totalTime = (float)gameTime.TotalGameTime.TotalSeconds;
            float deltaTime = (float)gameTime.ElapsedGameTime.TotalSeconds;
            foreach (Emitter emitter in particleEmitters)
            {
                // Nothing is updated during the first two seconds of total game time.
                if (emitter.Initialised && totalTime > 2f) // Stops the particles from launching from screen start
                    emitter.Update(deltaTime);
            }
        }
        /// <summary>
        /// Needs to be called on a particle emitter at the end of a sprite batch
        /// spririteBatch.Begin() needed at end of method
        /// </summary>
        /// <param name="e"></param>
        /// <param name="spriteBatch"></param>
        /// <param name="particleRenderer"></param>
        public void RenderParticles(Emitter e, SpriteBatch spriteBatch, Camera2D camera, Renderer particleRenderer)
        {
            if (e == null) return;
            // The renderer runs outside the sprite batch, so the batch is ended here and restarted
            // with deferred sorting and non-premultiplied blending, replacing the caller's
            // settings.
            spriteBatch.End();

            //Apply camera transform to Particles
            for (int i = 0; i < e.Particles.Length; i++)
            {
                // Positions go to screen space for rendering and are converted back after, so the
                // emitter keeps working in world coordinates.
                e.Particles[i].Position = camera.Transform(e.Particles[i].Position);
            }

            particleRenderer.RenderEmitter(e);

            //Undo transform
            for (int i = 0; i < e.Particles.Length; i++)
            {
                e.Particles[i].Position = camera.TransformBack(e.Particles[i].Position);
            }

            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
        }
        public void LoadParticleTexture(Emitter e, ContentManager cm, string filePath)
        {
            // The texture is also stored on this entity, replacing any loaded earlier.
            particleTexture = cm.Load<Texture2D>(filePath);
            e.ParticleTexture = particleTexture;
            e.ParticleTextureAssetName = filePath;
        }
        #endregion
        #region Collision subMethods
        /// <summary>
        /// Copies the current frame's pixels out of the animation texture on every call, row-major,
        /// frame width times height.
        /// </summary>
        public virtual Color[] GetPixelData()
        {
            Rectangle currentFrame = sprite.CurrentFrame;
            Color[] pixelData = new Color[currentFrame.Width * currentFrame.Height];
            sprite.CurrentAnimation.Texture.GetData<Color>(0, currentFrame, pixelData, 0, pixelData.Length);
            return pixelData;
        }
        /// <summary>
        /// Returns box-local (column, row); e.g. index 60 in a 57-wide box gives (3,1).
        /// </summary>
        private Vector2 CalculateAbsolutePixelPosition(Rectangle bounds,int index)
        {
            int j = index % bounds.Width;
            int i = index / bounds.Width;
            
            return new Vector2(j, i);
        }
        private Vector2 CalculateRelativePixelPosition(Rectangle bounds, int index)
        {
            Vector2 reference = new Vector2(bounds.X, bounds.Y);
            int j = index % bounds.Width;
            int i = index / bounds.Width;
            return new Vector2(reference.X + j, reference.Y + i);
        }
        static bool IntersectPixels(Rectangle rectangleA, Color[] dataA, Rectangle rectangleB, Color[] dataB)
        {
            // Find the bounds of the rectangle intersection
            int top = Math.Max(rectangleA.Top, rectangleB.Top),
                bottom = Math.Min(rectangleA.Bottom, rectangleB.Bottom),
                left = Math.Max(rectangleA.Left, rectangleB.Left),
                right = Math.Min(rectangleA.Right, rectangleB.Right);

            // Only the overlap of the two rectangles is scanned. Rectangles that don't overlap
            // skip the loops and give false.
            for (int y = top; y < bottom; y++)
            {
                for (int x = left; x < right; x++)
                {
                    // Get the color of both pixels at this point
                    // color A and B start at upper-left (of sprite sheet)
                    // is modified by y
                    // Find the index to do so
                    int indexA = (x - rectangleA.Left) + (y - rectangleA.Top) * rectangleA.Width;

                    // An index past the end of either array ends only the current row; scanning
                    // resumes at the next y.
                    if (indexA >= dataA.Length) break;
                    int indexB = (x - rectangleB.Left) + (y - rectangleB.Top) * rectangleB.Width;
                    if (indexB >= dataB.Length) break;
                    Color colorA = dataA[indexA];
                    Color colorB = dataB[indexB];

                    // If both pixels are not completely transparent,
                    if (colorA.A != 0 && colorB.A != 0)
                    { 
                        return true;
                    }
                }
            }

            // No intersection found
            return false;

        }

        #endregion
        #region Die/Hurt Methods
        void CheckForLife()
        {
            // Health is clamped at zero, so later TakeDamage calls return early.
            if (currentHealth <= 0)
            {
                currentHealth = 0;
                DeathHasArrived();
            }
        }
        public virtual void DeathHasArrived()
        {
            // DeathHasArrived calls OnDeath, which deactivates, hides and removes the entity from
            // entity collision.
            OnDeath();
        }
        public bool HasDied()
        {
            // Any inactive entity counts as dead, whatever its health.
            if (IsActive) return false;
            return true;
        }
        public virtual void OnDeath()
        {
            IsActive = false;
            IsVisible = false;
            IsEntityCollidable = false;
        }

        public void Resurrect()
        {
            // Undoes OnDeath and refills health to maxHealth.
            IsActive = true;
            IsVisible = true;
            IsEntityCollidable = true;
            currentHealth = maxHealth;
        }
        public virtual void Heal()
        {
            Heal(1);
        }
        public virtual void Heal(int heals)
        {
            // Healing an inactive entity does nothing. Health is capped, e.g. 14 + 3 gives 15.
            if (!IsActive) return;
            currentHealth += heals;
            if (currentHealth > maxHealth)
            {
                currentHealth = maxHealth;
            }
            sprite.SetFlashRenderColor(Color.Blue);
        }
        public virtual void TakeDamage()
        {
            TakeDamage(1);
        }
        public virtual void TakeDamage(int damage)
        {
            // Damage is ignored once health is zero or less; e.g. 2 health taking the cat's 3 goes
            // to -1, is clamped to 0, and the entity dies.
            if (currentHealth <= 0) return;
            currentHealth -= damage;
            sprite.SetFlashRenderColor(Color.Red);
            IsStunned = true;
            CheckForLife();
        }

        #endregion
    }
}
