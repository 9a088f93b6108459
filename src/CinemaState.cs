/*
 * Defines the timed and input-driven steps of a cutscene, along with the door entity that fires
 * room transitions. Each CinemaState subclass gets per-frame Update calls with the SleepGame and
 * usually ends by calling AdvanceScene on its Cinema. Wait counts down a timer, FadeOut and FadeIn
 * blend the game's FadeColor over a set time, NextZone switches zones at once, MenuCinema holds
 * until Back, and EyesClose plays six strips. Most steps can keep updating the zone and camera
 * underneath. A Door raises Fire when the player touches it after its cooldown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace sleep
{
    /// <summary>
    /// General CinemaState class; defines the methods that CinemaState subclasses must provide
    /// </summary>
    public class CinemaState
    {
        public bool entered;
        public TimeSpan stateTimer;
        public Cinema cinemaObject;
        /// <summary>
        /// Reads through cinemaObject, so a state needs its Cinema set before Update. Every
        /// subclass constructor shown sets it.
        /// </summary>
        public Controller controller { get { return cinemaObject.controller; } }

        public CinemaState()
        {
            stateTimer = TimeSpan.Zero;
        }

        public CinemaState(Cinema c, TimeSpan start) 
        {
            cinemaObject = c;
            stateTimer = start;
        }

        /// <summary>
        /// Update method that CinemaState subclasses should override. 
        /// It should contain the logic for what happens during that state update and defines the exit criteria for that specific state.
        /// </summary>
        /// <param name="gameTime">XNA's GameTime object used for timing and physics calculations.</param>
        public virtual void Update(GameTime gameTime, SleepGame game)
        {
            // Pause and menu work only in interruptible scenes. Start is checked first, so on a
            // frame with both buttons pressed only the pause happens.
            if (!cinemaObject.IsInterruptible)
                return;

            if(controller.Start.Status() == ButtonAction.Pressed)
                cinemaObject.PauseGame();
            else if (controller.Back.Status() == ButtonAction.Pressed)
                cinemaObject.ShowMenu();
        }
        
        /// <summary>
        /// Virtual method override where a CinemaState Subclass can define what type of input from the controller causes the scene to advance to its next state.
        /// </summary>
        public virtual void HandleInput()
        {

        }

        /// <summary>
        /// Virtual method override where CinemaState Subclasses define their rendering functionality.
        /// </summary>
        /// <param name="graphics">XNA's graphicsdevicemanager-- used for defining the render window.</param>
        /// <param name="gameTime">XNA's GameTime object, used for accurate timing during updates.</param>
        /// <param name="spriteBatch">References XNA's spritebatch object-- the core object we will use for rendering textures in the scene.</param>
        public virtual void Draw(SleepGame game, GraphicsDeviceManager graphics, GameTime gameTime, SpriteBatch spriteBatch, Camera2D camera)
        {

        }

        /// <summary>
        /// Simple timer-- wil automatically advance to the next point in the story when the timer expires
        /// </summary>
        /// <param name="gameTime">The timer uses XNA's gameTime object for accurate measurements of time.</param>
        public void UpdateTimer(GameTime gameTime)
        {
            // Counts down in game time. On reaching zero it clamps to zero and advances the scene.
            // A timer already at zero advances on the next call, so Wait(c) with no time ends on
            // its first Update.
            stateTimer -= gameTime.ElapsedGameTime;

            if (stateTimer <= TimeSpan.Zero)
            {
                stateTimer = TimeSpan.Zero;
                cinemaObject.AdvanceScene();
            }
        }
    }

    public class Wait : CinemaState
    {
        /// <summary>
        /// When false the timer still runs, but the zone and camera are frozen.
        /// </summary>
        bool updateWorld = true;
        public Wait(Cinema c) :  base() { cinemaObject = c; }
        public Wait(Cinema c, float time) : base() { cinemaObject = c; stateTimer = TimeSpan.FromSeconds(time); }
        public Wait(Cinema c, float time, bool update) : base() { cinemaObject = c; stateTimer = TimeSpan.FromSeconds(time); updateWorld = update; }
        public void SetTimer(float time) { stateTimer = TimeSpan.FromSeconds(time); }

        public override void Update(GameTime gameTime, SleepGame game)
        {
            // Pause and menu input are handled before the timer. The world then updates even on
            // the frame the scene advances.
            base.Update(gameTime, game);

            UpdateTimer(gameTime);

            if (!updateWorld)
                return;

            game.UpdateZone(gameTime);
            game.UpdateCamera(gameTime);
        }
    }
    public class FadeOut : CinemaState
    {
        bool updateWorld = true;
        /// <summary>
        /// Fade length in seconds. The single-argument constructor leaves it at 0.
        /// </summary>
        float fadeMaxTime;
        float fadeCurrTime;

        Color InitialFadeColor;
        Color FinalFadeColor;

        public FadeOut(Cinema c) : base() { cinemaObject = c; fadeCurrTime = 0; InitialFadeColor = Color.Transparent; FinalFadeColor = Color.Black;}
        public FadeOut(Cinema c, float time) : base() { cinemaObject = c; fadeMaxTime = time; fadeCurrTime = 0; InitialFadeColor = Color.Transparent; FinalFadeColor = Color.Black; }
        public FadeOut(Cinema c, float time, bool update) : base() 
        {
            updateWorld = update;
            cinemaObject = c; 
            fadeMaxTime = time; 
            fadeCurrTime = 0; 
            InitialFadeColor = Color.Transparent; 
            FinalFadeColor = Color.Black; 
        }

        public void SetTimer(float time) { fadeMaxTime = time; fadeCurrTime = 0; }

        public override void Update(GameTime gameTime, SleepGame game)
        {
            base.Update(gameTime, game);
            fadeCurrTime += (float)gameTime.ElapsedGameTime.TotalSeconds;
            if (fadeCurrTime > fadeMaxTime)
                fadeCurrTime = fadeMaxTime;

            // fadeAmt starts at 1, so a fadeMaxTime of 0 (which clamps fadeCurrTime to 0)
            // completes at once without dividing by zero. Otherwise it is the elapsed fraction:
            // with 2 s, after 0.5 s fadeAmt is 0.25, volume is 0.75 and FadeColor is a quarter of
            // the way from transparent to black.
            float fadeAmt = 1;
            if (fadeCurrTime > 0)
                fadeAmt = fadeCurrTime / fadeMaxTime;

            game.SetVolume(1-fadeAmt);
            game.FadeColor = Color.Lerp(InitialFadeColor, FinalFadeColor, fadeAmt);

            // The song is stopped only at full fade. The world still updates on this frame, after
            // AdvanceScene.
            if (fadeAmt >= 1.0f)
            {
                game.StopSong();
                cinemaObject.AdvanceScene();
            }

            if (!updateWorld)
                return;

            game.UpdateZone(gameTime);
            game.UpdateCamera(gameTime);
        }
    }
    /// <summary>
    /// Mirrors FadeOut without touching volume or music: FadeColor runs from black to transparent.
    /// A zero fade time likewise finishes on the first Update.
    /// </summary>
    public class FadeIn : CinemaState
    {
        bool updateWorld = true;
        float fadeMaxTime;
        float fadeCurrTime;

        Color InitialFadeColor;
        Color FinalFadeColor;

        public FadeIn(Cinema c) : base() { cinemaObject = c; fadeCurrTime = 0; InitialFadeColor = Color.Black; FinalFadeColor = Color.Transparent; }
        public FadeIn(Cinema c, float time) : base() { cinemaObject = c; fadeMaxTime = time; fadeCurrTime = 0; InitialFadeColor = Color.Black; FinalFadeColor = Color.Transparent; }
        public FadeIn(Cinema c, float time, bool update) : base() { updateWorld = update;  cinemaObject = c; fadeMaxTime = time; fadeCurrTime = 0; InitialFadeColor = Color.Black; FinalFadeColor = Color.Transparent; }

        public void SetTimer(float time) { fadeMaxTime = time; fadeCurrTime = 0; }

        public override void Update(GameTime gameTime, SleepGame game)
        {
            base.Update(gameTime, game);
            fadeCurrTime += (float)gameTime.ElapsedGameTime.TotalSeconds;
            if (fadeCurrTime > fadeMaxTime)
                fadeCurrTime = fadeMaxTime;

            float fadeAmt = 1;
            if (fadeCurrTime > 0)
                fadeAmt = fadeCurrTime / fadeMaxTime;

            game.FadeColor = Color.Lerp(InitialFadeColor, FinalFadeColor, fadeAmt);

            if (fadeAmt >= 1.0f)
            {
                cinemaObject.AdvanceScene();
            }

            if (!updateWorld)
                return;

            game.UpdateZone(gameTime);
            game.UpdateCamera(gameTime);
        }
    }

    #region doorInfo
    public class Door :  Entity
    {

        /// <summary>
        /// Seconds the door cannot fire. The timer starts at this value, so a new door cannot fire
        /// during its first half second.
        /// </summary>
        private const float coolDownTime = 0.5f;

        private float coolDownTimer = coolDownTime;
        private int doorToZoneNumber;
        private int doorToRoomNumber;
        private int doorToDoorNumber;
        private int keyToDoorNumber;
        private int doorNumber;
        private bool isAutomatic;

        /// <summary>
        /// Handlers receive the door itself and can read its destination through the Return
        /// getters.
        /// </summary>
        public delegate void FireDelegate(Door thisDoor);
        public event FireDelegate Fire;        
        
        //-----------------------------------
        //Constructor
        //-----------------------------------
        public Door(Room rm, Vector2 pos, int doorNum)
        {
            IsActive = true;
            IsVisible = false;
            IsUnderPlayerControl = false;
            IsEntityCollidable = true;
            CurrentRoom = rm;
            Position = pos;
            doorNumber = doorNum;
        }

        /// <summary>
        /// The door's collision shape is the room's collision pixels under its BoundingRect.
        /// </summary>
        public override Color[] GetPixelData()
        {
            return CurrentRoom.GetCollisionData(BoundingRect);
        }
        public override void Update(GameTime gameTime, List<Entity> entitys)
        {
            // Nothing is checked during the cooldown. Afterwards the timer is pinned at 0 and the
            // room's player, if it is in the list, goes to HandleEntityCollision. A non-automatic
            // door then deactivates itself, so only automatic doors stay active from one Update to
            // the next.
            coolDownTimer -= (float)(gameTime.ElapsedGameTime.TotalSeconds);
            if (coolDownTimer > 0)
                return;

            coolDownTimer = 0;

            foreach (Entity attrac in entitys)
                if (attrac == CurrentRoom.Player)
                    HandleEntityCollision(attrac);

            if(!IsAutomatic())
                IsActive = false;
        }
      
        public override void DecideEntityCollisionResolution(Entity e)
        {
            // Only a player triggers the door, and only while the door is active and cooled down.
            // The player is stopped and made non-collidable, and the door deactivates and restarts
            // its cooldown before Fire is raised. A second touch in the same frame is therefore
            // ignored.
            if (Entity.GetType(e) != "Player")
                return;

            if (IsActive && coolDownTimer <= 0)
            {
                e.Velocity = Vector2.Zero;
                e.IsEntityCollidable = false;
                IsActive = false;
                coolDownTimer = coolDownTime;
                Fire(this);
            }
        }
        //------------------------------------------
        //Key Parsing
        //------------------------------------------
        public void DecipherKey(Color[] key)
        {
            // Reads the first four key colors in a fixed order: destination zone, room, door, then
            // key number. The key therefore needs at least four entries.
            doorToZoneNumber = ColorToNumber.DoorKey(key[0]);
            doorToRoomNumber = ColorToNumber.DoorKey(key[1]);
            doorToDoorNumber = ColorToNumber.DoorKey(key[2]);
            keyToDoorNumber  = ColorToNumber.DoorKey(key[3]);
        }

        public int ReturnZoneNumber()
        {
            return doorToZoneNumber;
        }
        public int ReturnRoomNumber()
        {
            return doorToRoomNumber;
        }
        public int ReturnDestinationDoorNumber()
        {
            return doorToDoorNumber;
        }
        public int ReturnDoorNumber()
        {
            return doorNumber;
        }
        public int ReturnKeyNumber()
        {
            return keyToDoorNumber;
        }
        public void SetToAutomatic()
        {
            isAutomatic = true;
        }
        public bool IsAutomatic()
        {
            return isAutomatic;
        }
        /// <summary>
        /// Restarts the 0.5 s cooldown and deactivates the door. It cannot fire until the cooldown
        /// has passed and it is active again.
        /// </summary>
        public void PopCooldown()
        {
            coolDownTimer = coolDownTime;
            IsActive = false;
        }
    }
    #endregion

    public class NextZone : CinemaState
    {
        bool updateWorld = true;
        ZoneName next;

        public NextZone(Cinema c, ZoneName name) : base() { cinemaObject = c; next = name; }
        
        public override void Update(GameTime gameTime, SleepGame game)
        {
            // Switches zones and advances on its first Update. base.Update is not called, so pause
            // and menu input are ignored in this step.
            game.NextZone(next);
            cinemaObject.AdvanceScene();

            if (!updateWorld)
                return;

            game.UpdateZone(gameTime);
            game.UpdateCamera(gameTime);
        }
    }

    public class MenuCinema : CinemaState
    {
        public MenuCinema(Cinema c) { cinemaObject = c; }
        public override void Update(GameTime gameTime, SleepGame game)
        {
            // Fade and text drawing stay off while the menu shows. Back advances the scene; if the
            // game's current state is then no longer this one, that drawing is turned back on.
            // base.Update is not called, so Back here leaves the menu rather than reopening it.
            game.DrawFadeAndText(false);

            if (controller.Back.Status() == ButtonAction.Pressed)
            {
                cinemaObject.AdvanceScene();
            }

            if (game.CurrentState != this)
                game.DrawFadeAndText(true);
        }

        public override void Draw(SleepGame game, GraphicsDeviceManager graphics, GameTime gameTime, SpriteBatch spriteBatch, Camera2D camera)
        {
            base.Draw(game, graphics, gameTime, spriteBatch, camera);
            
            game.DrawMenu();
        }
    }
    public class EyesClose : CinemaState
    {
        Vector2 renderPosition;
        CinemaState nextState;
        AnimationPlayer sprite;
        Animation[] animationSet;
        int animationCounter;

        public EyesClose(Cinema c, SleepGame game) : base()
        {
            cinemaObject = c;
            renderPosition = new Vector2(426, 480);

            animationSet = new Animation[6];
            animationSet[0] = new Animation(game.Content.Load<Texture2D>("Menus/eyes/eyeClose1"), 853, .05f, false);
            animationSet[1] = new Animation(game.Content.Load<Texture2D>("Menus/eyes/eyeClose2"), 853, .05f, false);
            animationSet[2] = new Animation(game.Content.Load<Texture2D>("Menus/eyes/eyeClose3"), 853, .05f, false);
            animationSet[3] = new Animation(game.Content.Load<Texture2D>("Menus/eyes/eyeClose4"), 853, .05f, false);
            animationSet[4] = new Animation(game.Content.Load<Texture2D>("Menus/eyes/eyeClose5"), 853, .05f, false);
            animationSet[5] = new Animation(game.Content.Load<Texture2D>("Menus/eyes/eyeClose6"), 853, .05f, false);
            // animationCounter is 0 here, so playback starts with the first strip.
            sprite.PlayAnimation(animationSet[animationCounter]);
        }

        public EyesClose(Cinema c, SleepGame game, CinemaState nxt) : this(c, game)
        {
            nextState = nxt;
        }

        public override void Update(GameTime gameTime, SleepGame game)
        {
            // A finished strip moves the index on first, so the next strip starts at once.
            if (sprite.CurrentAnimationIsComplete() && animationCounter < animationSet.Length -1)
                sprite.PlayAnimation(animationSet[++animationCounter]);
            else
                sprite.PlayAnimation(animationSet[animationCounter]);
            
            // Once the last strip is done the screen is set to black. A given nextState replaces
            // the game's state directly instead of advancing the Cinema. Only the camera is
            // updated during this step, not the zone.
            if(animationCounter == (animationSet.Length - 1) && sprite.CurrentAnimationIsComplete())
            {
                game.FadeColor = Color.Black;

                if (nextState != null)
                    game.CurrentState = nextState;
                else
                    cinemaObject.AdvanceScene();
            }

            game.UpdateCamera(gameTime);
        }

        public override void Draw(SleepGame game, GraphicsDeviceManager graphics, GameTime gameTime, SpriteBatch spriteBatch, Camera2D camera)
        {
            // Drawn at a fixed screen position with no camera transform.
            sprite.Draw(gameTime, spriteBatch, renderPosition, SpriteEffects.None);
            base.Draw(game, graphics, gameTime, spriteBatch, camera);
        }
    }
}
