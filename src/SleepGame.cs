/*
 * Runs the game's top-level loop. The constructor sets an 853 by 480 window at 60 frames a second
 * and builds a particle effect. LoadContent loads textures, sounds and songs, picks controller and
 * cinema by whether gamepad one is connected, creates camera, player, zones, HUD and the gameplay,
 * pause and menu states, then resets into the demo intro. Each Update reads input and hands the
 * frame to CurrentState, which this class never assigns, so it must be set before the first
 * Update. Public helpers let cinema states change zone or room and drive camera, HUD, music, blur
 * and text.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using ProjectMercury;
using ProjectMercury.Emitters;
using ProjectMercury.Modifiers;
using ProjectMercury.Renderers;

namespace sleep
{
    public class SleepGame : Game
    {
        private const int TargetFrameRate = 60;
        /// <summary>
        /// The player's start point of (426, 240) is about the centre of this 853 by 480 back
        /// buffer; the height is also passed to the HUD.
        /// </summary>
        private const int BackBufferWidth = 853;
        private const int BackBufferHeight = 480;

        private ParticleEffect particleEffect;
        private Renderer particleRenderer;

        private GraphicsDeviceManager graphics;
        private SpriteBatch spriteBatch;

        /// <summary>
        /// While true and the player is inactive, Update refreshes the HUD emotion text every
        /// frame.
        /// </summary>
        public bool fadeEmoText;
        /// <summary>
        /// When true, Draw lays the fade texture over the screen, tinted by FadeColor, between the
        /// current state's drawing and the HUD.
        /// </summary>
        public bool drawFade = true;
        
        //Title screen
        private Texture2D pauseOverlay;
        private Texture2D pressStart;

        private Texture2D menuScreen;

        //Overlays
        private Texture2D fade;
        public Color FadeColor;

        //CINEMATIC SCHTUFF
        public Vector2 carPosition;
        public Texture2D car; 
        public SoundEffect carExplosion;
        public SoundEffect doorClose;
        public SoundEffect stationChange;
        public SoundEffect dreamFade;
        public Song timeAfterTime;
        public Song sleepTheme;
        public Song fond;
        public Song forest;
        public Song spirit;

        //Camera
        public Camera2D camera;
        public Cinema cinema;

        //Entities
        private Player player;

        //Zones
        private ZoneManager zoneManager;

        //HUD
        private HUD hud;

        public Controller controller;
        private Button backButton;

        /// <summary>
        /// Update and Draw call the active state every frame without a null check.
        /// </summary>
        public CinemaState CurrentState;
        public Gameplay gameplay;
		public Pause pause;
        public Menu menu;
		private static readonly TimeSpan WarningTime = TimeSpan.FromSeconds(30);

        public SleepGame()
        {
            graphics = new GraphicsDeviceManager(this);
            graphics.PreferredBackBufferWidth = BackBufferWidth;
            graphics.PreferredBackBufferHeight = BackBufferHeight;
            graphics.IsFullScreen = false;

            Content.RootDirectory = "Content";

            // Integer tick division gives 10,000,000 / 60 = 166,666 ticks, so each fixed step is
            // about 16.67 ms.
            TargetElapsedTime = TimeSpan.FromTicks(TimeSpan.TicksPerSecond / TargetFrameRate);

            //Partticle Effects
            //-----------------
            particleEffect = new ParticleEffect
            {
                new Emitter
                {
                    // Up to 1000 live particles, each lasting 3 seconds, 3 released per trigger;
                    // zero release speed and zero gravity keep them where released while opacity
                    // falls from 1 to 0 and colour shifts from tomato to lime.
                    Budget = 1000,
                    Term = 3.0f,
                    Name = "TestEmitter",
                    BlendMode = BlendMode.Additive,
                    ReleaseQuantity = 3,

                    ReleaseRotation = new VariableFloat
                    {
                        Value = 0.0f,
                        Variation = 0
                    },

                    ReleaseScale = 4.0f,

                    ReleaseSpeed = new VariableFloat
                    {
                        Value = 0.0f,
                        Variation = 0.0f
                    },

                    ParticleTextureAssetName = "particles/particle",

                    Modifiers = new ModifierCollection
                    {
                        new LinearGravityModifier
                        {
                            Gravity = new Vector2( 0.0f, 0.0f )
                        },
                        new OpacityModifier
                        {
                            Initial = 1.0f,
                            Ultimate = 0.0f
                        },
                        new ColourModifier
                        {
                            InitialColour = Color.Tomato.ToVector3(),
                            UltimateColour = Color.Lime.ToVector3()
                        }

                    }
                },
            };

            // Draws particles with its own sprite batch, using the graphics device manager as its
            // device service.
            particleRenderer = new SpriteBatchRenderer
            {
                GraphicsDeviceService = graphics
            };
        }

        protected override void Initialize()
        {
            // The effect is initialised before base.Initialize, which in XNA goes on to call
            // LoadContent, where the effect's textures are then loaded.
            particleEffect.Initialise();
            base.Initialize();
        }

        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(GraphicsDevice);

            particleEffect.LoadContent(Content);
            particleRenderer.LoadContent(Content);

            //Load the overlay stuff
            fade = Content.Load<Texture2D>("Overlays/fade");
            FadeColor = Color.Black;
            fadeEmoText = true;            

            //LOAD TITLE STUFF
            pauseOverlay = Content.Load<Texture2D>("Menus/pause_overlay");
            pressStart = Content.Load<Texture2D>("Menus/press_start");
            menuScreen = Content.Load<Texture2D>("Menus/help");

            //LOAD THE HARD SECTION CAR CINEMATIC!
            car = Content.Load<Texture2D>("Sprites/car");
            carExplosion = Content.Load<SoundEffect>("Sounds/carExplosion");

            carPosition = new Vector2(860, 0);
            doorClose = Content.Load<SoundEffect>("Sounds/doorClose");
            stationChange = Content.Load<SoundEffect>("Sounds/quickStatic");
            dreamFade = Content.Load<SoundEffect>("Sounds/weird_fade");

            // Songs loop until stopped or replaced, so a song started by PlaySong keeps playing as
            // background music.
            MediaPlayer.IsRepeating = true;
            timeAfterTime = Content.Load<Song>("Sounds/timeAfterTime");
            sleepTheme = Content.Load<Song>("Sounds/sleepTheme");
            fond = Content.Load<Song>("Sounds/fond");
            forest = Content.Load<Song>("Sounds/forest");
            spirit = Content.Load<Song>("Sounds/spirit");

            // Check for controller and create controller and cinema accordingly
            if (GamePad.GetState(PlayerIndex.One).IsConnected == false)
            {
                controller = new Controller();
                cinema = new Cinema(this, false);
            }
            else
            {
                controller = new Controller(PlayerIndex.One);
                cinema = new Cinema(this);
            }

            // Instantiate the game objects

            // At startup, load the first room
            camera = new Camera2D(graphics, Vector2.Zero);
            player = new Player(Services, new Vector2(426f, 240f), cinema);
            // The zone manager starts in the Home zone and shares the player and the particle
            // renderer.
            zoneManager = new ZoneManager(Services, graphics, ZoneName.Home, player, particleRenderer);
           
            hud = new HUD(Services, BackBufferHeight, player);
            // Player and HUD refer to each other: the HUD is built from the player, then handed
            // back to it.
            player.ReceiveHUD(hud);
            
            gameplay = new Gameplay(cinema);
            pause = new Pause(cinema);
            menu = new Menu(cinema);

            // InitDemoGame uses zoneManager, hud, player and cinema, so it must run after all of
            // them exist.
            InitDemoGame();

			backButton = new Button(Buttons.Back, 5); //EMERGENCY STOP AKA RESTART
        }

        private void InitDemoGame()
        {
            // Restart order matters: the demo goes back to Home with the bar height it starts with,
            // the player is parked and made inactive before the room move, and music, volume, car
            // and blur are put back before the intro is loaded.
            NextZone(ZoneName.Home);
            hud.resetBarHeight();
            player.Reset(Vector2.Zero);
            player.IsActive = false;
            RoomTeleport(1);
            StopSong();
            SetVolume(1.0f);
            carPosition = new Vector2(860, 0);
            ResetAllBlur();
            cinema.LoadIntro();
            player.DeactivateEntitys();
        }

        private void InitGameplay()
        {
            // Goes straight to Overworld room 5, where NextRoom puts the player at the room
            // centre, then switches the cinema to gameplay.
            this.NextZone(ZoneName.Overworld);
            this.NextRoom(5);
            cinema.Gameplay();
        }

        // 4/3/2012 - Toggles all the arrows in a room to be of different hue
        public void ToggleFillColor()
        {
            zoneManager.CurrentZone.ToggleFillColor();
        }

        public void ToggleFillColor(bool b)
        {
            zoneManager.CurrentZone.ToggleFillColor(b);
        }

        protected override void Update(GameTime gameTime)
        {
            HandleInput(gameTime);

            if (!player.IsActive && fadeEmoText == true)
            {
                hud.UpdateEmoText();
            }

            // Input is read first, so the state sees this frame's controller data.
            CurrentState.Update(gameTime, this);

            backButton.Update(gameTime);
            // A tap on Back toggles the arrow fill colour; holding it until its charge completes
            // restarts from the demo intro.
            if (backButton.Status() == ButtonAction.Pressed)
            {
                zoneManager.CurrentZone.ToggleFillColor();
            }
            else if (backButton.Status() == ButtonAction.ChargeComplete)
            {
                InitDemoGame();
            }
            

            // 'time' is seconds since last frame
            float time = (float)gameTime.ElapsedGameTime.TotalSeconds;

            // Update the simulation
            particleEffect.Update(time);

            base.Update(gameTime);
        }

        public void UpdateZone(GameTime gameTime)
        {
            zoneManager.Update(gameTime);
        }

        public void UpdateCamera(GameTime gameTime)
        {
            // The camera follows the player within the current room's rectangle, allowing for the
            // HUD bar height.
            camera.Update(gameTime, player.Position, zoneManager.CurrentZone.CurrentRoom.BoundingRectangle, hud.getBarHeight());
        }

        public void UpdateCamera(GameTime gameTime, Vector2 focus)
        {
            camera.Update(gameTime, focus, zoneManager.CurrentZone.CurrentRoom.BoundingRectangle, hud.getBarHeight());
        }

        public void UpdateHUD(GameTime gameTime)
        {
            hud.Update(gameTime);
        }

        public Vector2 GetPlayerPosition()
        {
            return player.Position;
        }

        public void RoomTeleport(int index)
        {
            // Changes room only inside the current zone; unlike NextRoom it leaves the player's
            // position and the HUD bar alone.
            zoneManager.CurrentZone.MoveToNewRoom(index);
        }
        
        private void HandleInput(GameTime gameTime)
        {
            // Escape on the keyboard quits at once, before the controller is updated.
            if (Microsoft.Xna.Framework.Input.Keyboard.GetState().IsKeyDown(Microsoft.Xna.Framework.Input.Keys.Escape))
            {
                Exit();
            }

            controller.Update(gameTime);
        }

        protected override void Draw(GameTime gameTime)
        {
            // One batch covers zone, state, fade overlay and HUD in that order, so later draws sit
            // on top; DrawPause and DrawMenu work only while this batch is open, that is from
            // CurrentState.Draw.
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);

            zoneManager.Draw(graphics, gameTime, spriteBatch, camera);

            CurrentState.Draw(this, graphics, gameTime, spriteBatch, camera);

            if (drawFade)
            {
                spriteBatch.Draw(fade, Vector2.Zero, FadeColor);
            }

            hud.Draw(gameTime, spriteBatch);

            spriteBatch.End();

            // Particles render after the batch ends, so they appear over everything else.
            particleRenderer.RenderEffect(particleEffect);

            base.Draw(gameTime);
        }

        //Music controls
        public void PlaySong(string name)
        {
            // Every change stops the current song and plays the static sound first; a name
            // matching none of the five keys leaves only the static and then silence.
            MediaPlayer.Stop();
            stationChange.Play();

            if (name == "time")
            {
                MediaPlayer.Play(timeAfterTime);
            }
            else if (name == "theme")
            {
                MediaPlayer.Play(sleepTheme);
            }
            else if (name == "fond")
            {
                MediaPlayer.Play(fond);
            }
            else if (name == "forest")
            {
                MediaPlayer.Play(forest);
            }
            else if (name == "spirit")
            {
                MediaPlayer.Play(spirit);
            }
        }

        public void StopSong()
        {
            MediaPlayer.Stop();
        }

        public void PauseSong()
        {
            MediaPlayer.Pause();
        }

        public void ResumeSong()
        {
            // Only a paused song is resumed, so a stopped one is not restarted.
            if (MediaPlayer.State == MediaState.Paused)
            {
                MediaPlayer.Resume();
            }
        }

        public void SetVolume(float vol)
        {
            MediaPlayer.Volume = vol;
        }

        public void FlashScreen()
        {
            zoneManager.CurrentZone.CurrentRoom.FlashScreen = true;
        }

        //New Game Play stuff starts here!
        public void DrawPause()
        {
            // Draws the press-start image at the top-left, and must be called while the batch in
            // Draw is open.
            spriteBatch.Draw(pressStart, Vector2.Zero, Color.White);
        }

        public void DrawMenu()
        {
            spriteBatch.Draw(menuScreen, Vector2.Zero, Color.White);
        }
        
        public void SetRoomBlur(Vector2 blur)
        {
            zoneManager.CurrentZone.CurrentRoom.SetBlur(blur);
        }

        public void ResetAllBlur()
        {
            // Clears blur on every room of the current zone, not only the current room.
            zoneManager.CurrentZone.SetAllBlur(Vector2.Zero);
        }

        public void NextZone(ZoneName name)
        {
            zoneManager.NextZone(name);
            
            // Home and Overworld hide the HUD bar by setting its height to zero; every other zone
            // gets the default height back.
            if (name == ZoneName.Home || name == ZoneName.Overworld)
            {
                hud.setBarHeight(0);
            }
            else
            {
                hud.resetBarHeight();
            }
        }

        public void NextRoom(int nextRoomNumber)
        {
            // The bar height follows the zone the player is already in; the move happens
            // afterwards, and the player is then reset to the centre of the room it reports as
            // current.
            if (zoneManager.CurrentZone.zoneName == ZoneName.Home || zoneManager.CurrentZone.zoneName == ZoneName.Overworld)
            {
                hud.setBarHeight(0);
            }
            else
            {
                hud.resetBarHeight();
            }
            
            zoneManager.CurrentZone.MoveToNewRoom(nextRoomNumber);
            player.Reset(player.CurrentRoom.Center);
        }

        public void NextRoom(Door nxt)
        {
            // Door zone numbers are cast straight to ZoneName, so they must match the enum values.
            this.NextZone((ZoneName)nxt.ReturnZoneNumber());

            // Only after a successful move is the player placed, 40 units below the destination
            // door; a door at (300, 200) puts the player at (300, 240).
            if (zoneManager.CurrentZone.MoveToNewRoom(nxt.ReturnRoomNumber()))
            {
                Room rm = player.CurrentRoom;
                Vector2 pos = rm.ReturnDoorPosition(nxt.ReturnDestinationDoorNumber());
                pos.Y += 40f;
                player.Reset(pos);
            }
        }
       
        public Player ReturnPlayer()
        {
            return player;
        }

        // Set drawing UI flag
        public void DrawFadeAndText(bool draw)
        {
            drawFade = draw;
            hud.DrawFadeAndText(draw);
        }

        // Set thought string 
        public void SetThoughtText(string value)
        {
            hud.SetThoughtText(value);
        }

        public void SetThoughtTextColor(Color color)
        {
            hud.SetThoughtTextColor(color);
        }

        public void SetThoughtText(string value, Color color)
        {
            SetThoughtTextColor(color);
            SetThoughtText(value);
        }

        public void SetEmoTextColor(Color color)
        {
            hud.SetEmoTextColor(color);
        }
        
        public void SetEmoText(string value)
        {
            hud.SetEmoText(value);
        }

        public void SetEmoText(string value, Color color)
        {
            SetEmoTextColor(color);
            SetEmoText(value);
        }

        // 4/23/2012 DRAW SHADOWED STRING
        private void DrawShadowedString(Microsoft.Xna.Framework.Graphics.SpriteFont font,
            string value, Vector2 position, Color color)
        {
            // The black copy, one pixel right and down, is drawn first so the coloured text lands
            // on top.
            spriteBatch.DrawString(font, value, position + new Vector2(1, 1), Color.Black);
            spriteBatch.DrawString(font, value, position, color);
        }

        public CinemaState getGameplayState()
        {
            // Returning to gameplay makes the cinema interruptible and, if the player is still in
            // bed, wakes them so InBedState starts reading the face buttons.
            cinema.IsInterruptible = true;
            if (Entity.GetType(player.CurrentState) == "InBedState")
            {
                ((InBedState)player.CurrentState).Wake();
            }
            // The same Gameplay instance is returned on every call, so its state carries over
            // between switches.
            return gameplay;
        }
        
        public CinemaState getPauseState()
        {
            return pause;
        }

        public CinemaState getMenuState()
        {
            return menu;
        }
    }
}
