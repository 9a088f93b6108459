/*
 * Builds one room of a zone from a small room-key texture loaded from World/zone/room/. The first
 * four key pixels set the clear colour and three numbers passed to every background, and pixel 1
 * also turns on rain. Each later non-black key pixel that names an image becomes a Background
 * placed on a grid of 853x480 cells. The backgrounds' collision layers are then scanned for marker
 * colours, and the grouped marker positions become entities, triggers, doors, enemies and a
 * particle emitter. Each frame Update runs entities, backgrounds, the fade and particles, and Draw
 * renders them. GetCollisionData builds a pixel collision array for any rectangle, borrowing
 * pixels from sibling rooms where the rectangle leaves this room.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using ProjectMercury;
using ProjectMercury.Emitters;
using ProjectMercury.Modifiers;
using ProjectMercury.Renderers;

namespace sleep
{
    public class Room
    {
        /// <summary>
        /// Entities living in this room. registerEntity keeps duplicates out, and
        /// RetrieveRoomEntitys hands out this same list rather than a copy.
        /// </summary>
        List<Entity> entitys = new List<Entity>();
        /// <summary>
        /// Maps each marker colour found in the collision layers to world positions, with nearby
        /// pixels of one colour merged. SearchRoomForOtherColors fills it, and it must run before
        /// the Create* methods read it.
        /// </summary>
        Dictionary<Color, List<Vector2>> entityPositions = new Dictionary<Color, List<Vector2>>();
        /// <summary>
        /// Emitter textured with the first layer of the first background. ParticlizeRoom triggers
        /// it and DeparticlizeRoom terminates it.
        /// </summary>
        private TextureEmitter backgroundParticles;
        private Zone parent;
        Background[] bgs;
        public bool FlashScreen;
        public bool alphaFade;
        /// <summary>
        /// Length of the current fade in seconds; UpdateAlpha divides the remaining time by it.
        /// </summary>
        public float alphaMaxTime;
        /// <summary>
        /// Seconds left in the current fade, counted down to zero by UpdateAlpha.
        /// </summary>
        public float alphaTimer;
        public Color BgColor;
        private bool isActive;
        /// <summary>
        /// Set when room-key pixel 1 is non-black. weatherEffect is only created, updated and
        /// rendered while this is true.
        /// </summary>
        private bool weatherActive;
        private ParticleEffect weatherEffect = null;
        /// <summary>
        /// Emitter for Blue markers, null when the room has none. Each Blue marker builds a new
        /// emitter here, so only the last one built is kept.
        /// </summary>
        private TextureEmitter textureEmitter;
        /// <summary>
        /// Top-left corner of the union of all background rectangles.
        /// </summary>
        public Vector2 Position
        {
            get
            {
                return new Vector2(BoundingRectangle.X, BoundingRectangle.Y);
            }
        }
        private Texture2D particleTexture;
        public Vector2 Center
        {
            get
            {
                return new Vector2(BoundingRectangle.Center.X, BoundingRectangle.Center.Y);
            }
        }
        /// <summary>
        /// Size in pixels of one background cell. It spaces backgrounds on the grid and sizes the
        /// buffer each collision layer is read into.
        /// </summary>
        uint wid = 853;
        uint hgt = 480;
        public Rectangle BoundingRectangle;
        public Texture2D roomKey;
        /// <summary>
        /// Room-key pixels in row-major order. Indices 0 to 3 hold settings and every later index
        /// is one grid cell.
        /// </summary>
        public Color[] roomKeyData;
        public string roomName;
        Player player;
        public Player Player
        {
            get { return player; }
        }

        /// <summary>
        /// The order of steps matters. Backgrounds must exist before the bounding rectangle is
        /// computed and the layers are scanned. The scan must finish before any Create* call, and
        /// CreateRain needs BoundingRectangle.
        /// </summary>
        public Room(Zone zn,string zoneName, string roomName,Player avatar)
        {
            parent = zn;
            this.roomName = roomName;
            player = avatar;
            isActive = false;

            Vector2 bgPos = Vector2.Zero;
            string path;
            // For zoneName "Forest" and roomName "Cave" this gives "World/Forest/Cave/". Every
            // asset for this room is loaded under it.
            path = "World/" + zoneName + "/" + roomName + "/";

            roomKey = parent.ZoneContent.Load<Texture2D>(path + "roomKey");
            roomKeyData = new Color[roomKey.Height * roomKey.Width];
            roomKey.GetData<Color>(roomKeyData);

            // Black means "not set" for the settings pixels. BgColor otherwise keeps its default
            // value, which equals Color.Transparent, so Draw skips the clear.
            if (roomKeyData[0] != Color.Black)
            {
                BgColor = roomKeyData[0];
            }

            // These default to 1 whenever the matching key pixel is black.
            int bgColorPack = 1;
            int bgColorCenter = 1;
            int bgColorEdge = 1;
            // Pixel 1 does two jobs: it turns on rain here, and Draw uses it to choose scrolling
            // drawing.
            if (roomKeyData[1] != Color.Black)
            {
                bgColorPack = ColorToNumber.RoomKey(roomKeyData[1]);
                weatherActive = true;
            }
            if (roomKeyData[2] != Color.Black)
            {
                bgColorCenter = ColorToNumber.RoomKey(roomKeyData[2]);
            }
            if (roomKeyData[3] != Color.Black)
            {
                bgColorEdge = ColorToNumber.RoomKey(roomKeyData[3]);
            }

            uint bgsize = 0;
            // First pass only counts non-black cells that name a background, so the array is
            // sized exactly and has no null slots.
            for (uint i = 4; i < roomKeyData.Length; i++)
            {
                if (roomKeyData[i] != Color.Black && ColorToString.toString(roomKeyData[i]) != null)
                {
                    bgsize++;
                }
            }
            bgs = new Background[bgsize];
            bgsize = 0;
            // The second pass must use the same test as the first, so that bgsize ends exactly at
            // the array length.
            for (uint i = 4; i < roomKeyData.Length; i++)
            {
                if (roomKeyData[i] != Color.Black)
                {
                    string resultPath = ColorToString.toString(roomKeyData[i]);
                    if (resultPath != null)
                    {
                        //push this filename to an array for drawing.
                        bgPos = CalculateBGPosition(i);
                        // Every background receives the same pack, centre and edge numbers and the
                        // room's asset path.
                        bgs[bgsize++] = new Background(parent.ZoneContent, 
                            bgPos, 
                            resultPath,
                            bgColorPack,
                            bgColorCenter,
                            bgColorEdge,
                            path);
                    }
                }

            }
            // Needs at least one background, since bgs[0] is read here and again when the particle
            // texture is set below.
            CalculateBoundingRect();

            FlashScreen = false;
            // Fills entityPositions, which the next five calls all read.
            this.SearchRoomForOtherColors();
            this.CreateEntitys();
            this.CreateTriggers(path);
            this.CreateDoors(path);
            this.CreateEnemies(parent.ZoneContent);
            this.CreateRoomParticles(parent.ZoneContent,path);
            if (weatherActive)
            {
                // Placed after CalculateBoundingRect because the rain line's length comes from the
                // room width.
                CreateRain();
            }

            #region Particle Emitter Setup
            // Releases its whole budget of 3000 at once. Radial gravity pulls the particles toward
            // (720,280), and opacity rises from 0 to full at 30% of their life, then fades back to
            // 0.
            backgroundParticles = 
                    new TextureEmitter
                    {
                        Budget = 3000,
                        Term = 10,
                        Name = "TestEmitter",
                        BlendMode = BlendMode.Additive,
                        ReleaseQuantity = 3000,
                        ReleaseRotation = new VariableFloat
                        {
                            Value = 0,
                            Variation = 0
                        },
                        ReleaseScale = 20,
                        ReleaseSpeed = new VariableFloat
                        {
                            Value = 10,
                            Variation = 5
                        },
                        ParticleTextureAssetName = "particles/particle",
                        ApplyPixelColours = true,
                        Modifiers = new ModifierCollection
                        {
                            new RadialGravityModifier{                  Radius = 1100,
                                                                   InnerRadius = 30,
                                                                      Position = new Vector2(720,280),
                                                                      Strength = 3},

                            new OpacityInterpolatorModifier {InitialOpacity = 0,
                                                            MiddleOpacity = 1,
                                                            FinalOpacity = 0,
                                                            MiddlePosition = .300f}
                        }
                    };
            backgroundParticles.Initialise();
            backgroundParticles.LoadContent(parent.ZoneContent);
            // Replaces the texture loaded by LoadContent with the first layer of the first
            // background.
            backgroundParticles.Texture = bgs[0].BackgroundLayers[0];
            #endregion

        }

        /// <summary>
        /// Update order: entities first, then the Blue emitter trigger, backgrounds, the fade, and
        /// finally particle simulation.
        /// </summary>
        public void Update(GameTime gameTime)
        {
            float elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;
            updateEntitys(gameTime);
            if (textureEmitter != null)
            {
                // A non-null textureEmitter implies at least one Blue marker, so the Blue key and
                // its element 0 exist. Emission happens every frame at the first Blue marker.
                textureEmitter.Trigger(entityPositions[Color.Blue][0]);
            }
            for (int i = 0; i < bgs.Length; i++)
            {
                bgs[i].Update(gameTime);
            }

            UpdateAlpha(gameTime);

            backgroundParticles.Update(elapsed);  
            if(weatherActive)
            {
                // Rain is emitted from the fixed point (400,-40) every frame while weather is on.
                weatherEffect.Trigger(new Vector2(400, -40));
                weatherEffect.Update(elapsed);
            }
            if (textureEmitter != null && textureEmitter.Initialised)
            {
                textureEmitter.Update(elapsed);
            }
        }

        /// <summary>
        /// Expects the SpriteBatch to be already begun by the caller. It is ended so particles can
        /// be rendered, then begun again with Deferred and NonPremultiplied before returning.
        /// </summary>
        public void Draw(GraphicsDeviceManager graphics, GameTime gameTime, SpriteBatch spriteBatch, Camera2D camera, Renderer particleRenderer)
        {
            if (BgColor != Color.Transparent)
            {
                graphics.GraphicsDevice.Clear(BgColor);
            }
            // A flash frame clears to red and returns early, skipping all drawing and the
            // End/Begin pair. The flag is cleared first, so the flash lasts a single frame.
            if (FlashScreen)
            {
                FlashScreen = false;
                graphics.GraphicsDevice.Clear(Color.Red);
                return;
            }

            for (int i = 0; i < bgs.Length; i++)
            {
                if (camera.IsObjectVisible(bgs[i].Position, bgs[i].CollisionLayer))
                {
                    if (roomKeyData[1] != Color.Black)
                    {
                        bgs[i].DrawScrollingBackground(gameTime, spriteBatch, camera);
                    }
                    else
                    {
                        bgs[i].DrawBackground(gameTime, spriteBatch, camera);
                    }
                }
            }
            drawEntitys(gameTime, spriteBatch, camera, particleRenderer);
            // The foreground is drawn after the entities, so it covers them.
            if (parent.RenderForeground)
            {
                for (int i = 0; i < bgs.Length; i++)
                {
                    if (camera.IsObjectVisible(bgs[i].Position, bgs[i].CollisionLayer))
                    {
                        bgs[i].DrawForeground(gameTime, spriteBatch, camera);
                    }
                }
            }
            spriteBatch.End();
            if (weatherActive)
            {
                particleRenderer.RenderEffect(weatherEffect);
            }
            particleRenderer.RenderEmitter(backgroundParticles);
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
        }

        /// <summary>
        /// Makes the room active, restores full opacity on the backgrounds, revives every enemy and
        /// deactivates every door.
        /// </summary>
        public void OnEnter()
        {
            isActive = true;
            // A room faded out when the hero fell asleep in it shows again when he comes back.
            SetRenderColor(Color.White);
            foreach (Entity e in entitys)
            {
                Type type = e.GetType();
                // Compares the exact runtime type name, so only objects whose type is exactly
                // Enemy or Door match. Subclasses do not.
                if (type.ToString() == "sleep.Enemy")
                {
                    e.Resurrect();
                }
                if (type.ToString() == "sleep.Door")
                {
                    e.IsActive = false;
                }
            }
        }
        public void OnExit()
        {

        }
        public void SetToActive()
        {
            isActive = true;
        }
        /// <summary>
        /// Starts the one-shot burst of background particles at (425,200).
        /// </summary>
        public void ParticlizeRoom()
        {
            backgroundParticles.Trigger(new Vector2(425, 200));
        }
        public void DeparticlizeRoom()
        {
            backgroundParticles.Terminate();
        }
        /// <summary>
        /// Renders an emitter in screen space. Each particle is moved through camera.Transform,
        /// rendered, then moved back with TransformBack, so stored positions stay in world space
        /// for the next Update. Does nothing for a null emitter.
        /// </summary>
        public void RenderParticles(Emitter e, SpriteBatch spriteBatch, Camera2D camera, Renderer particleRenderer)
        {
            if (e == null)
            {
                return;
            }

            spriteBatch.End();

            for (int i = 0; i < e.Particles.Length; i++)
            {
                e.Particles[i].Position = camera.Transform(e.Particles[i].Position);
            }

            particleRenderer.RenderEmitter(e);

            for (int i = 0; i < e.Particles.Length; i++)
            {
                e.Particles[i].Position = camera.TransformBack(e.Particles[i].Position);
            }

            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
        }

        /// <summary>
        /// Returns entityBounds.Width*entityBounds.Height pixels in row-major order, relative to
        /// the rectangle's top-left corner. Pixels covered by no background keep the default
        /// colour.
        /// </summary>
        public Color[] GetCollisionData(Rectangle entityBounds)
        {
            Color[] collData = new Color[entityBounds.Width * entityBounds.Height];
            for (int i = 0; i < bgs.Length; i++)
            {
                // When the rectangle lies wholly within one background, it is shifted into that
                // layer's local coordinates and read directly, and the result is returned at once.
                if(bgs[i].BoundingRectangle.IsObjectCompletelyInside(entityBounds))
                {
                    entityBounds.Offset((int)-bgs[i].Position.X, (int)-bgs[i].Position.Y);
                    bgs[i].CollisionLayer.GetData<Color>(0, entityBounds, collData, 0, collData.Length);
                    return collData;
                }
                else if (bgs[i].BoundingRectangle.IsObjectPartiallyInside(entityBounds))
                {
                    // Example: a background at (853,0) and bounds (840,10,20,20) give the
                    // intersection (853,10,7,20). That becomes (0,10,7,20) for reading, then
                    // (13,0,7,20) relative to the bounds, so columns 13 to 19 of every row are
                    // filled.
                    Rectangle intersection = Rectangle.Intersect(bgs[i].BoundingRectangle,entityBounds);
                    Color[] localCollData = new Color[intersection.Width * intersection.Height];
                    intersection.Offset((int)-bgs[i].Position.X, (int)-bgs[i].Position.Y);
                    bgs[i].CollisionLayer.GetData<Color>(0, intersection, localCollData, 0, localCollData.Length);

                    // Shift back to world space, then make the rectangle relative to entityBounds,
                    // so x and y index straight into collData.
                    intersection.Offset((int)bgs[i].Position.X, (int)bgs[i].Position.Y);
                    intersection.Offset(-entityBounds.Left, -entityBounds.Top);
                    uint index = 0;
                    for (int y = intersection.Top; y < intersection.Bottom; y++)
                    {
                        for (int x = intersection.Left; x < intersection.Right; x++)
                        {
                            collData[x + entityBounds.Width * y] = localCollData[index++];
                        }
                    }
                }

            }
            // Any part of the rectangle outside this room's rectangle is filled from the other
            // rooms of the zone that overlap it.
            if(!BoundingRectangle.IsObjectCompletelyInside(entityBounds))
            {
                for(int i = 0;i < parent.rooms.Length;i++)
                {
                    // Skips this room so its own backgrounds aren't read twice.
                    if(parent.rooms[i] == this)
                    { continue; }
                    if(parent.rooms[i].BoundingRectangle.IsObjectPartiallyInside(entityBounds))
                    {
                        parent.rooms[i].GetSupplementalCollisionData(entityBounds,ref collData);
                    }
                }
            }
            return collData;
        }

        /// <summary>
        /// This function is here so that entities can take
        /// collision data from different rooms by combining them
        /// into one dataset
        /// </summary>
        private void GetSupplementalCollisionData(Rectangle entityBounds,ref Color[] collData)
        {
            // Uses the same intersection-and-copy steps as the partial branch of GetCollisionData.
            // Only covered pixels are written, and all others are left unchanged.
            for (int i = 0; i < bgs.Length; i++)
            {
                if (bgs[i].BoundingRectangle.IsObjectPartiallyInside(entityBounds))
                {
                    Rectangle intersection = Rectangle.Intersect(bgs[i].BoundingRectangle, entityBounds);
                    Color[] localCollData = new Color[intersection.Width * intersection.Height];
                    intersection.Offset((int)-bgs[i].Position.X, (int)-bgs[i].Position.Y);
                    bgs[i].CollisionLayer.GetData<Color>(0, intersection, localCollData, 0, localCollData.Length);

                    intersection.Offset((int)bgs[i].Position.X, (int)bgs[i].Position.Y);
                    intersection.Offset(-entityBounds.Left, -entityBounds.Top);
                    uint index = 0;
                    for (int y = intersection.Top; y < intersection.Bottom; y++)
                    {
                        for (int x = intersection.Left; x < intersection.Right; x++)
                        {
                            collData[x + entityBounds.Width * y] = localCollData[index++];
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Searches the entire (combined) room for any other colors so that a list can be made
        /// of potential entites.
        /// </summary>
        public void SearchRoomForOtherColors()
        {
            // The buffer holds exactly one 853x480 cell. Each collision layer is read into it
            // whole.
            Color[] coll = new Color[wid * hgt];
            List<Vector2> holding;
            for (int a = 0; a < bgs.Length; a++)
            {
                bgs[a].CollisionLayer.GetData<Color>(coll);
                for (uint index = 0; index < coll.Length; index++)
                {
                    // Any pixel with alpha of at least 10 counts as a marker, except Cyan. Nearly
                    // transparent pixels are ignored.
                    if (coll[index].A >= 10 && coll[index] != Color.Cyan)
                    {
                        if (entityPositions.ContainsKey(coll[index]))
                        {
                            holding = entityPositions[coll[index]];
                            // Pixel position inside the layer plus the background's world position
                            // gives the world position.
                            Vector2 newPos = CalculatePixelPosition(index) + bgs[a].Position;
                            bool addNew = true;
                            foreach (Vector2 point in holding)
                            {
                                // A pixel within 12 units of a stored point replaces that point
                                // with their midpoint, so a blob of marker pixels collapses toward
                                // one point. For example, (100,50) and a new (101,50) become
                                // (100.5,50). The loop breaks right after changing the list, so
                                // enumeration never continues over the changed list.
                                if (Vector2.Distance(point, newPos) <= 12)
                                {
                                    addNew = false;
                                    holding.Add(new Vector2((newPos.X + point.X) / 2, (newPos.Y + point.Y) / 2));
                                    holding.Remove(point);
                                    break;
                                }
                            }
                            if (addNew)
                            { holding.Add(newPos); }
                        }
                        else
                        {
                            holding = new List<Vector2>();
                            holding.Add(CalculatePixelPosition(index) + bgs[a].Position);
                            entityPositions.Add(coll[index], holding);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Helper for debugging
        /// </summary>
        public void ToggleDrawnCollision()
        {
            // Passes the toggle on to every background of the room.
            for (int i = 0; i < bgs.Length; i++)
            {
                bgs[i].ToggleDrawnCollision();
            }
        }
        public void ToggleFillColor()
        {
            // Forwarded to the zone, so the change covers the whole zone, not just this room.
            parent.ToggleFillColor();
        }
        public void ToggleFillColor(bool b)
        {
            parent.ToggleFillColor(b);
        }
        /// <summary>
        /// Set the blur to each background
        /// </summary>
        public void SetBlur(Vector2 blur)
        {
            // Applies the same blur value to every background of the room.
            for (int i = 0; i < bgs.Length; i++)
            {
                bgs[i].SetBlur(blur);
            }
        }

        public void SetRenderColor(Color clr)
        {
            for (int i = 0; i < bgs.Length; i++)
            {
                bgs[i].SetRenderColor(clr);
            }
        }
        /// <summary>
        /// Applies the same alpha value to every background of the room.
        /// </summary>
        public void SetAlpha(int alpha)
        {
            for (int i = 0; i < bgs.Length; i++)
            {
                bgs[i].SetAlpha(alpha);
            }
        }
        /// <summary>
        /// Starts a fade of time seconds. UpdateAlpha then drives it from full to zero opacity.
        /// </summary>
        public void AlphaOutRoom(float time)
        {
            alphaFade = true;
            alphaMaxTime = time;
            alphaTimer = time;
        }
        public void UpdateAlpha(GameTime gameTime)
        {
            if (alphaFade)
            {
                // Example: with time 2, after 0.5 s the timer is 1.5, percent is 0.75, and the
                // backgrounds draw white at 75% alpha. When the timer reaches zero the fade stops
                // at fully transparent.
                alphaTimer -= (float)gameTime.ElapsedGameTime.TotalSeconds;
                if (alphaTimer < 0)
                {
                    alphaTimer = 0;
                }
                float percent;
                // A fade of 0 seconds lands in the else branch on the first update, so
                // alphaMaxTime is never divided by zero.
                if (alphaTimer > 0)
                {
                    percent = alphaTimer / alphaMaxTime;
                }
                else
                {
                    percent = 0;
                    alphaFade = false;
                }
                Color newColor = new Color(Color.White, percent);
                SetRenderColor(newColor);
            }
        }
        /// <summary>
        /// Takes a singled index value and returns a vector2 with the calculations
        /// </summary>
        private Vector2 CalculatePixelPosition(uint index)
        {
            int width = (int)wid;

            int x = (int)(index % width);
            int y = (int)(index / width);
            return new Vector2(x, y);
        }
        /// <summary>
        /// Takes a singled index value and returns a vector2 with the calculations based on the roomKey loaded in this room object
        /// </summary>
        private Vector2 CalculateBGPosition(uint index)
        {
            int width = roomKey.Width;

            int y = (int)(index / width);
            int x = (int)(index % width);
            y -= 1;
            x -= 1;
            return new Vector2(x * wid, y * hgt);
        }
        /// <summary>
        /// The room rectangle is the union of all background rectangles. It starts from bgs[0], so
        /// there must be at least one background.
        /// </summary>
        private void CalculateBoundingRect()
        {
            BoundingRectangle = new Rectangle();
            BoundingRectangle = bgs[0].BoundingRectangle;
            for (int i = 1; i < bgs.Length; i++)
            {
                BoundingRectangle = Rectangle.Union(BoundingRectangle, bgs[i].BoundingRectangle);
            }
        }

        /// <summary>
        /// Returns the position of the door with the given number and deactivates that door,
        /// or the center of the room if no such door exists.
        /// </summary>
        public Vector2 ReturnDoorPosition(int doorNumber)
        {
            // Only the first door whose number matches is used. Automatic doors also have
            // PopCooldown called before the door is deactivated.
            foreach (Entity e in entitys)
            {
                Type type = e.GetType();
                if (type.ToString() == "sleep.Door")
                {
                    Door d = (Door)e;
                    if (doorNumber == d.ReturnDoorNumber())
                    {
                        if(d.IsAutomatic())
                        {
                            d.PopCooldown();
                        }
                        d.SetActive(false);
                        return d.Position;
                    }
                }
            }
            return new Vector2(BoundingRectangle.Center.X, BoundingRectangle.Center.Y);
        }

        //creates the entities whose marker colors were found in the room
        private void CreateEntitys()
        {
            List<Vector2> holding = new List<Vector2>();
            if (entityPositions.ContainsKey(Color.DarkMagenta))
            {
                holding = entityPositions[Color.DarkMagenta];
                Bed e;
                // Bed, CatAbility, DoubleJump and CatAttack use only the first merged position of
                // their colour. Ball and Mushroom create one entity per position.
                e = new Bed(this, holding[0]);
                registerEntity(e);
            }

            if (entityPositions.ContainsKey(Color.DarkGreen))
            {
                holding = entityPositions[Color.DarkGreen];
                foreach (Vector2 pos in holding)
                {
                    Ball b = new Ball(parent.ZoneContent, this, pos, Vector2.Zero);
                    registerEntity(b);
                }
            }

            if(entityPositions.ContainsKey(Color.Chocolate))
            {
                holding = entityPositions[Color.Chocolate];
                CatAbility b = new CatAbility(parent.ZoneContent, holding[0], Vector2.Zero);
                registerEntity(b);
            }
            if (entityPositions.ContainsKey(Color.DarkGoldenrod))
            {
                holding = entityPositions[Color.DarkGoldenrod];
                foreach (Vector2 pos in holding)
                {
                    Mushroom b = new Mushroom(parent.ZoneContent, pos, Vector2.Zero);
                    registerEntity(b);
                }
            }
            if (entityPositions.ContainsKey(Color.DarkOrchid))
            {
                holding = entityPositions[Color.DarkOrchid];
                DoubleJump b = new DoubleJump(parent.ZoneContent, holding[0], Vector2.Zero);
                registerEntity(b);
            }
            if (entityPositions.ContainsKey(Color.DarkSalmon))
            {
                holding = entityPositions[Color.DarkSalmon];
                CatAttack b = new CatAttack(parent.ZoneContent, holding[0], Vector2.Zero);
                registerEntity(b);
            }

        }

        /// <summary>
        /// Each Green marker loads triggerKey0, triggerKey1 and so on in list order. A key value
        /// below 500 gives an InternalTrigger, and any other value gives an EventTrigger. The key
        /// is then decoded into the trigger.
        /// </summary>
        private void CreateTriggers(string bgPath)
        {
            List<Vector2> holding = new List<Vector2>();
            if (entityPositions.ContainsKey(Color.Green))
            {
                holding = entityPositions[Color.Green];
            }
            int index = 0;
            Texture2D colorCode;
            Color[] data;
            int value;
            foreach (Vector2 pos in holding)
            {
                colorCode = parent.ZoneContent.Load<Texture2D>(bgPath + "triggerKey" + index);
                data = new Color[colorCode.Height * colorCode.Width];
                colorCode.GetData<Color>(data);

                value = ColorToNumber.TriggerKey(data);
                Trigger t;
                if (value < 500)
                {
                    t = new InternalTrigger(this, pos, index++);
                }
                else
                {
                    t = new EventTrigger(this, pos, index++);
                }
                t.DecipherKey(data);
                registerEntity(t);
            }
        }

        /// <summary>
        /// Orange markers become doors first, then Yellow ones. Both share one counter, so with two
        /// Orange and one Yellow marker the keys are doorKey0 and doorKey1 for Orange and doorKey2
        /// for the automatic Yellow door.
        /// </summary>
        private void CreateDoors(string bgPath)
        {
            List<Vector2> holding = new List<Vector2>();
            if (entityPositions.ContainsKey(Color.Orange) || entityPositions.ContainsKey(Color.Yellow))
            {
                if (entityPositions.ContainsKey(Color.Orange))
                {
                    holding = entityPositions[Color.Orange];
                }
                int index = 0;
                Texture2D colorCode;
                Color[] data;
                foreach (Vector2 pos in holding)
                {
                    colorCode = parent.ZoneContent.Load<Texture2D>(bgPath + "doorKey" + index);
                    data = new Color[colorCode.Height * colorCode.Width];
                    colorCode.GetData<Color>(data);

                    Door d = new Door(this, pos, index++);

                    //subscribe to the fire event...
                    d.Fire += new Door.FireDelegate(parent.NextRoomCallback);

                    d.DecipherKey(data);
                    registerEntity(d);
                }
                if (entityPositions.ContainsKey(Color.Yellow))
                {
                    holding = entityPositions[Color.Yellow];
                }
                else
                {
                    holding.Clear();
                }
                foreach (Vector2 pos in holding)
                {
                    colorCode = parent.ZoneContent.Load<Texture2D>(bgPath + "doorKey" + index);
                    data = new Color[colorCode.Height * colorCode.Width];
                    colorCode.GetData<Color>(data);

                    Door d = new Door(this, pos, index++);

                    //subscribe to the fire event...
                    d.Fire += new Door.FireDelegate(parent.NextRoomCallback);

                    d.DecipherKey(data);
                    // Yellow doors differ from Orange ones only by being set to automatic.
                    d.SetToAutomatic();
                    registerEntity(d);
                }
            }
        }

        /// <summary>
        /// One Enemy per Red marker. Each enemy's Fire event calls the zone's DropPickUp.
        /// </summary>
        private void CreateEnemies(ContentManager cm)
        {
            List<Vector2> holding = new List<Vector2>();
            if (entityPositions.ContainsKey(Color.Red))
            {
                holding = entityPositions[Color.Red];
            }
            foreach (Vector2 pos in holding)
            {
                Enemy e = new Enemy(cm, pos, this);
                e.Fire += new Enemy.FireDelegate(parent.DropPickUp);
                registerEntity(e);
            }
        }

        /// <summary>
        /// Every Blue marker builds and initialises a fresh emitter: 75 particles per release,
        /// fading from full to 0.1 opacity and pulled down by gravity (0,75). Only the last emitter
        /// built stays in the field.
        /// </summary>
        private void CreateRoomParticles(ContentManager cm, string bgPath)
        {
            List<Vector2> holding = new List<Vector2>();
            if (entityPositions.ContainsKey(Color.Blue))
            {
                holding = entityPositions[Color.Blue];
            }
            foreach (Vector2 pos in holding)
            {
                textureEmitter = new TextureEmitter();
                textureEmitter.Budget = 10000;
                textureEmitter.ReleaseQuantity = 75;
                textureEmitter.ReleaseSpeed = new VariableFloat { Value = 0, Variation = 0 };
                textureEmitter.Term = 3;
                textureEmitter.ReleaseScale = 5;
                textureEmitter.ReleaseColour = Color.White.ToVector3();
                textureEmitter.ReleaseOpacity = 1;
                textureEmitter.Texture =
                    cm.Load<Texture2D>(bgPath + "blueParticle");
                textureEmitter.ApplyPixelColours = false;
                // Replaces the emitter's particle texture with the shared "particles/particle"
                // asset and keeps a reference in particleTexture.
                LoadParticleTexture(textureEmitter, cm, "particles/particle");

                OpacityModifier om = new OpacityModifier();
                om.Initial = 1;
                om.Ultimate = .1f;
                textureEmitter.Modifiers.Add(om);

                LinearGravityModifier lgm = new LinearGravityModifier();
                lgm.Gravity = new Vector2(0, 75);
                textureEmitter.Modifiers.Add(lgm);

                // Called after the modifiers are added, so the initialised emitter already has
                // both of them.
                textureEmitter.Initialise();
            }
        }

        private void CreateRain()
        {
            weatherEffect = new ParticleEffect
            {
                new LineEmitter
                {
                    Budget = 5000,
                    Length = (float)Math.Round(BoundingRectangle.Width * 1.5f),
                    Term = 2,
                    EmitBothWays = false,
                    Name = "TestEmitter",
                    BlendMode = BlendMode.Alpha,
                    ReleaseColour = Color.Black.ToVector3(),
                    ReleaseQuantity = 20,
                    ReleaseRotation = new VariableFloat
                    {
                        Value = 0,
                        Variation = 0
                    },
                    ReleaseScale = 5f,
                    ReleaseSpeed = new VariableFloat
                    {
                        Value = 10,
                        Variation = 1
                    },
                    ReleaseOpacity = .8f,
                    ParticleTextureAssetName = "particles/particle",
                    Modifiers = new ModifierCollection
                    {
                        new LinearGravityModifier
                        {
                            Gravity = new Vector2(200, 300)
                        }
                    }
                },
            };
            weatherEffect.Initialise();
            weatherEffect.LoadContent(parent.ZoneContent);
        }

        /// <summary>
        /// Emits slow particles along a line as wide as the room. They fade from full opacity to
        /// none and shift colour from tomato to lime over their life.
        /// </summary>
        private void CreateSnow()
        {
            weatherEffect = new ParticleEffect
            {
                new LineEmitter
                {
                    Budget = 5000,
                    Length = BoundingRectangle.Width,
                    Term = 20,
                    Name = "TestEmitter",
                    BlendMode = BlendMode.Additive,
                    ReleaseColour = Color.White.ToVector3(),
                    ReleaseQuantity = 2,
                    ReleaseRotation = new VariableFloat
                    {
                        Value = 0,
                        Variation = 0
                    },
                    ReleaseScale = 5,
                    ReleaseSpeed = new VariableFloat
                    {
                        Value = 1,
                        Variation = 10
                    },
                    ReleaseOpacity = 1,
                    ParticleTextureAssetName = "particles/particle",
                    Modifiers = new ModifierCollection
                    {
                        new LinearGravityModifier
                        {
                            Gravity = new Vector2(0, 4),
                        },
                        new OpacityModifier
                        {
                            Initial = 1,
                            Ultimate = 0,
                        },
                        new ColourModifier
                        {
                            InitialColour = Color.Tomato.ToVector3(),
                            UltimateColour = Color.Lime.ToVector3(),   
                        },
                    }
                },
            };
            weatherEffect.Initialise();
            weatherEffect.LoadContent(parent.ZoneContent);
        }

        /// <summary>
        /// Loads the texture, gives it to the emitter and records its asset name on the emitter.
        /// </summary>
        private void LoadParticleTexture(Emitter e, ContentManager cm, string filePath)
        {
            particleTexture = cm.Load<Texture2D>(filePath);
            e.ParticleTexture = particleTexture;
            e.ParticleTextureAssetName = filePath;
        }

        /// <summary>
        /// Callers get the live list, so any change they make changes the room's entities.
        /// </summary>
        public List<Entity> RetrieveRoomEntitys()
        {
            return entitys;
        }

        public bool IsActive()
        {
            return isActive;
        }

        /// <summary>
        /// Adding an entity already in the list has no effect.
        /// </summary>
        public void registerEntity(Entity e)
        {
            if (!containsEntity(e))
            {
                entitys.Add(e);
            }
        }

        /// <summary>
        /// Removing an entity not in the list has no effect.
        /// </summary>
        public void removeEntity(Entity e)
        {
            if (containsEntity(e))
            {
                entitys.Remove(e);
            }
        }

        /// <summary>
        /// An empty room becomes inactive and updates nothing. Otherwise the room is active only if
        /// some entity is the player or is under player control. Every entity gets the full list to
        /// interact with.
        /// </summary>
        public void updateEntitys(GameTime gameTime)
        {
            if (entitys.Count == 0)
            {
                isActive = false;
                return;
            }
            foreach (Entity e in entitys)
            {
                    if (e.IsUnderPlayerControl || e == player)
                    {
                        // The break stops the loop at the first match, so the false written for
                        // earlier entities does not stick.
                        isActive = true;
                        break;
                    }
                isActive = false;
            }
            //update the player
            foreach (Entity e in entitys)
            {
                // The player is updated before the other entities, so they react to its new state
                // in the same frame.
                if(e == player)
                {
                    e.Update(gameTime, entitys);
                }
            }
            //update entitys not under player control
            foreach (Entity e in entitys)
            {
                // Only entities not under player control are updated here; the player was handled
                // by the loop above.
                if (!e.IsUnderPlayerControl)
                {
                    e.Update(gameTime, entitys);
                }
            }
        }

        /// <summary>
        /// Entities draw in list order, and the batch is Deferred, so entities registered later
        /// appear on top.
        /// </summary>
        public void drawEntitys(GameTime gameTime, SpriteBatch spriteBatch, Camera2D camera, Renderer particleRenderer)
        {
            foreach (Entity e in entitys)
            {
                    e.Draw(gameTime, spriteBatch, camera,particleRenderer);
            }
        }

        public bool containsEntity(Entity e)
        {
            return entitys.Contains(e);
        }
    }
}
