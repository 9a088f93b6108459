/*
 * Runs the game's player character: each frame it reads gamepad and keyboard input, turns it into
 * movement, pitch and jump flags and state changes, moves the body with gravity and jump physics,
 * and resolves contact with enemies, doors, beds and pickups. It also runs the cat and bug
 * familiars, grabbing and throwing, a teleport point, a particle trail with a "pixel mode", and
 * the sleep, music and thoughts features through the shared Cinema and HUD. Construct it with a
 * Cinema that already has a controller, call ReceiveHUD before the first Update, and call Draw
 * only while a SpriteBatch is begun.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Media;
using ProjectMercury;
using ProjectMercury.Emitters;
using ProjectMercury.Modifiers;
using ProjectMercury.Renderers;

namespace sleep
{
    /// <summary>
    /// Our fearless adventurer!
    /// </summary>
    public class Player : Entity
    {
        /// <summary>
        /// Holds the extra emitters that Draw renders through particleEmitters.
        /// </summary>
        ParticleEffect particleEffect;

        /// <summary>
        /// Particle trail copied from the current sprite frame; its first modifier must stay the
        /// RadialGravityModifier, because Update and GetInput cast Modifiers[0] to that type.
        /// </summary>
        TextureEmitter trail;

        /// <summary>
        /// Milliseconds the player has spent fully outside the current room; RoomCheck wakes the
        /// player once it passes 2000.
        /// </summary>
        public float roomTimer = 0;
        private string[] songList;
        /// <summary>
        /// Index into songList. It starts at 1 ("theme"), and DecideDream allows sleep at that
        /// value even while music plays.
        /// </summary>
        private int songCounter = 1;

        /// <summary>
        /// FIFO of pending thought strings that HaveThoughts hands out one at a time.
        /// </summary>
        public Queue<String> thoughts = new Queue<String>();
        private InternalThoughts possibleThoughts;
        /// <summary>
        /// Speed added to a throw on each axis the stick points along.
        /// </summary>
        private int throwVel = 700;
        private DreamSequence dreams;
        public Cinema cinemaObject;

        // Animations
        Animation idleAnimation;
        Animation walkAnimation;
        Animation runAnimation;
        Animation jumpAnimation;
        Animation doubleJumpAnimation;
        Animation knockBackAnimation;
        Animation celebrateAnimation;
        Animation dieAnimation;
        Animation pixelAnimation;
        Animation awakeAnimation;
        Animation asleepAnimation;

        State idleState;
        PlayerState idleUsdState;
        PlayerState kneelState;
        PlayerState walkState;
        PlayerState runState;
        PlayerState jumpState;
        PlayerState jumpUsdState;
        PlayerState fallState;
        PlayerState fallUsdState;
        PlayerState attackState;
        PlayerState blockState;
        State knockBackState;
        PlayerState injuredState;
        PlayerState deathState;
        PlayerState recoverState;

        BulletManager bm;
        HurtSphere hurt;
        HurtAttack attack;
        HugSphere hugs;
        public PlayerAbilities abilities;

        public Vector2 PositionRelativeToCamera;

        private HUD hud;

        // Input Related Variables
        private InputManager input;
        public InputManager Input { get { return input; } set { input = value; } }

        /// <summary>
        /// A detected move is forgotten after one second without a new one.
        /// </summary>
        readonly TimeSpan MoveTimeOut = TimeSpan.FromSeconds(1.0f);
        /// <summary>
        /// Trail of past positions; it is cleared on a double jump.
        /// </summary>
        private Queue<Vector2> positionList = new Queue<Vector2>();

        CatFamiliar cat;
        BugFamiliar bug;
        /// <summary>
        /// Grabbed entities in grab order; ThrowGrabee and ReleaseGrabee always take the oldest.
        /// </summary>
        private Queue<Entity> grabees = new Queue<Entity>();

        /// <summary>
        /// Entities the player controls: always the cat and bug, plus any controlled entity met in
        /// a collision or grabbed.
        /// </summary>
        public List<Entity> playerEntitys = new List<Entity>();
        /// <summary>
        /// Replaced on every Update with the list the caller passes in.
        /// </summary>
        public List<Entity> currentRoomsEntitys = new List<Entity>();

        private Move[] moves;
        MoveList moveList;

        /// <summary>
        /// Last time the stick was near rest or the body stood still; GetInput doubles movement if
        /// full tilt comes within 40 ms of it.
        /// </summary>
        TimeSpan RunTimer;
        /// <summary>
        /// Last press time of either digital direction key; both keys share it for the 300 ms
        /// double-tap check.
        /// </summary>
        TimeSpan TapTimer;

        SoundEffect killedSound;
        SoundEffect[] jumpSounds;
        SoundEffect fallSound;
        SoundEffect landSound;
        SoundEffect hurtSound;
        SoundEffect shotSound;
        /// <summary>
        /// Fixed seed, so the jump sounds play in the same order on every run.
        /// </summary>
        Random random = new Random(354668);

        private Move playerMoves;
        private TimeSpan playerMoveTimes;

        public Button JumpButton;
        public Button HurtButton;
        public Button HugsButton;
        public Button HelpButton;
        public Button PixelButton;
        public Button SetTeleportButton;
        public Button UseTeleportButton;
        public Button StartButton;
        public Button DigitalLeft;
        public Button DigitalRight;

        private bool pixelMode = false;
        private Animation teleport;
        private AnimationPlayer teleportSprite;

        private ContentManager playerContent;
        public ContentManager PlayerContent { get { return playerContent; } }

        private RadialGravityModifier pixelGravityWell;

        private bool isAlive;
        public bool IsAlive
        {
            get { return isAlive; }
        }
        public float pitch;

        GravityWell gravWell;
        /// <summary>
        /// True once a teleport point is set; Reset leaves it set, but NewRoom clears it.
        /// </summary>
        private bool teleportActive = false;
        private Vector2 teleportPosition;

        /// <summary>
        /// Raw jump-key state for this frame; set by GetInput and cleared at the end of Update.
        /// </summary>
        private bool isJumping;
        /// <summary>
        /// Jump-key state from the previous DoJump call, so a jump starts only on a new press.
        /// </summary>
        private bool wasJumping;
        /// <summary>
        /// Seconds spent rising in the current jump; 0 means no jump in progress.
        /// </summary>
        private float jumpTime = 0;
        /// <summary>
        /// Set when AttemptGrab returns true; Update clears it as soon as no grabees remain.
        /// </summary>
        private bool isGrabbing = false;

        public Player(IServiceProvider serviceProvider, Vector2 position, Cinema c)
            : base()
        {
            //everything that isn't a part of a parent class
            cinemaObject = c;

            // Every state is built before any is assigned, so CurrentState, MovementState and
            // ActionState refer to ready objects.
            idleState = new IdleState(this);
            idleUsdState = new PlayerIdleUsdState(this);
            kneelState = new PlayerKneelState(this);
            walkState = new PlayerWalkState(this);
            runState = new PlayerRunState(this);
            jumpState = new PlayerJumpState(this, MaxJumpTime);
            jumpUsdState = new PlayerJumpUsdState(this, MaxJumpTime);
            fallState = new PlayerFallState(this, GravityAcceleration);
            fallUsdState = new PlayerFallUsdState(this, -GravityAcceleration);
            attackState = new PlayerAttackState(this);
            blockState = new PlayerBlockState(this);
            knockBackState = new KnockBackState(this);
            injuredState = new PlayerInjuredState(this);
            deathState = new PlayerDeathState(this);
            recoverState = new PlayerRecoverState(this);

            CurrentState = idleState;
            MovementState = fallState;
            ActionState = idleState;

            possibleThoughts = new InternalThoughts();
            dreams = new DreamSequence();

            // These buttons come from the shared Cinema controller, so c and its controller must
            // exist before construction.
            JumpButton = cinemaObject.controller.A;
            HurtButton = cinemaObject.controller.X;
            HugsButton = cinemaObject.controller.B;
            HelpButton = cinemaObject.controller.Y;
            // A and D act as digital left and right on the keyboard, next to the analogue stick.
            DigitalLeft = new Button(Keys.A);
            DigitalRight = new Button(Keys.D);
            // Has to come after HurtButton is assigned, because it resets that button's charge
            // time.
            SetButtonTimers();

            PixelButton = cinemaObject.controller.LT;
            SetTeleportButton = cinemaObject.controller.LB;
            UseTeleportButton = cinemaObject.controller.RB;
            // Playlist that ChangeSong cycles through; the order sets which song comes next.
            songList = new string[5];
            songList[0] = "time";
            songList[1] = "theme";
            songList[2] = "fond";
            songList[3] = "forest";
            songList[4] = "spirit";
            // Start has to be held for 2 seconds before GetInput sees ChargeComplete and respawns
            // at the room centre.
            if (cinemaObject.hasController)
                StartButton = new Button(Buttons.Start, 2.0f /* how long the button press should be */ );
            else
                StartButton = new Button(Keys.Enter, 2.0f /* how long the button press should be */ );

            maxHealth = 100;
            currentHealth = maxHealth;

            Position = position;
            // Seeds the position trail with the spawn point.
            positionList.Enqueue(Position);
            abilities = new PlayerAbilities(this);

            info = new PlayerMovementInfo();

            IsUnderPlayerControl = true;
            IsEntityCollidable = true;

            // Horizontal acceleration starts at walking speed.
            MoveAcceleration = info.WalkSpeed;
            InitInput();

            trail = new TextureEmitter
            {
                Budget = 1500,
                Term = 0.5f,
                Name = "TestEmitter",
                BlendMode = BlendMode.Alpha,
                ReleaseQuantity = 10,
                ReleaseRotation = 0f,
                ReleaseScale = 4f,
                ReleaseSpeed = 0f,
                ParticleTextureAssetName = "particles/particle",
                ApplyPixelColours = true,
                ReleaseColour = Color.Black.ToVector3(),
                Modifiers = new ModifierCollection()
                {
                    new RadialGravityModifier()
                    {
                        // This modifier is read back as Modifiers[0] each frame and moved to
                        // follow the player or, in pixel mode, the bug.
                        Radius = 100,
                        Position = Position,
                        Strength = 100,
                    },
                    new OpacityModifier()
                    {
                       Initial = 1,
                       Ultimate = 0
                    }
                }
            };

            // The emitter is initialised here because LoadContent calls trail.LoadContent.
            trail.Initialise();

            // LoadContent creates the animations, familiars and spheres, so it must run before the
            // trail texture is set and before Reset, which uses jumpAnimation, cat and bug.
            LoadContent(serviceProvider);
            trail.Texture = idleAnimation.Texture;

            // Sets alive and not grounded, and starts the jump animation, so the player falls
            // until landing.
            Reset(Position);
        }

        void InitInput()
        {
            // Each Move is a named sequence of button masks; a mask that ORs a D-pad and a stick
            // direction accepts either input for that step.
            moves = new Move[]
            {
                new Move("Jump", Buttons.A) { IsSubMove = true},
                new Move("Punch", Buttons.X) { IsSubMove = true },
                new Move("Run", Buttons.DPadRight | Buttons.LeftThumbstickRight,
                                Buttons.DPadRight | Buttons.LeftThumbstickRight),
                new Move("Run", Buttons.DPadLeft | Buttons.LeftThumbstickLeft,
                                Buttons.DPadLeft | Buttons.LeftThumbstickLeft),
                new Move("Double Jump", Buttons.A, Buttons.A),
                new Move("Jump Kick", Buttons.A | Buttons.X),
                new Move("Quad Punch", Buttons.X, Buttons.Y,
                                       Buttons.X, Buttons.Y),
                new Move("Fireball", Buttons.DPadDown | Buttons.LeftThumbstickDown,
                                     Buttons.DPadDown | Buttons.DPadRight | Buttons.LeftThumbstickDown | Buttons.LeftThumbstickRight,
                                     Buttons.DPadRight | Buttons.LeftThumbstickRight | Buttons.X),
                new Move("Long Jump", Buttons.DPadUp | Buttons.LeftThumbstickUp,
                                      Buttons.DPadUp | Buttons.LeftThumbstickUp,
                                      Buttons.A),

                new Move("Back Flip", Buttons.DPadDown | Buttons.LeftThumbstickDown,
                                      Buttons.DPadDown | Buttons.LeftThumbstickDown | Buttons.A),

                //One huge, ridiculous combo, just to prove that it all
                //really does work.
                new Move("30 Lives", Buttons.DPadUp | Buttons.LeftThumbstickUp,
                         Buttons.DPadUp | Buttons.LeftThumbstickUp,
                         Buttons.DPadDown | Buttons.LeftThumbstickDown,
                         Buttons.DPadDown | Buttons.LeftThumbstickDown,
                         Buttons.DPadLeft | Buttons.LeftThumbstickLeft,
                         Buttons.DPadRight | Buttons.LeftThumbstickRight,
                         Buttons.DPadLeft | Buttons.LeftThumbstickLeft,
                         Buttons.DPadRight | Buttons.LeftThumbstickRight,
                         Buttons.B,
                         Buttons.A)
            };
            // The input buffer is sized to the longest sequence, so every move here can be
            // matched.
            moveList = new MoveList(moves);
            input = new InputManager(PlayerIndex.One, moveList.LongestMoveLength);
        }

        public void LoadContent(IServiceProvider serviceProvider)
        {
            // Each call creates its own ContentManager rooted at "Content", which owns every asset
            // loaded below.
            playerContent = new ContentManager(serviceProvider, "Content");
            // Load animated textures.
            // Finish Constructing Animations
            trail.LoadContent(playerContent);
            idleAnimation = new Animation(PlayerContent.Load<Texture2D>("Sprites/avatar/idle"), 42, 0.1f, true);
            walkAnimation = new Animation(PlayerContent.Load<Texture2D>("Sprites/avatar/walk"), 56, 0.2f, true);
            runAnimation = new Animation(PlayerContent.Load<Texture2D>("Sprites/avatar/run"), 56, 0.2f, true);
            jumpAnimation = new Animation(PlayerContent.Load<Texture2D>("Sprites/avatar/jump"), 56, 0.1f, false);
            doubleJumpAnimation = new Animation(PlayerContent.Load<Texture2D>("Sprites/avatar/doubleJump"), 49, 0.1f, false);
            knockBackAnimation = new Animation(PlayerContent.Load<Texture2D>("Sprites/avatar/knockBack"), 61, 0.1f, false);
            dieAnimation = new Animation(PlayerContent.Load<Texture2D>("Sprites/avatar/die"), 42, 0.1f, false);
            celebrateAnimation = new Animation(PlayerContent.Load<Texture2D>("Sprites/avatar/celebrate"), 42, 0.1f, false);
            pixelAnimation = new Animation(PlayerContent.Load<Texture2D>("Sprites/avatar/pixel_mode"), 18, 0.2f, true);
            awakeAnimation = new Animation(PlayerContent.Load<Texture2D>("Sprites/avatar/awake"), 107, 0.2f, false);
            asleepAnimation = new Animation(PlayerContent.Load<Texture2D>("Sprites/avatar/asleep"), 107, 0.2f, false);

            teleport = new Animation(PlayerContent.Load<Texture2D>("Sprites/teleport_point"), 33, 0.1f, true);
            // The teleport marker animation starts now and Draw shows it only while a teleport
            // point is active.
            teleportSprite.PlayAnimation(teleport);

            // Collision box 46 by 76 pixels, offset one pixel from the texture's top-left corner.
            int width = 46;
            int left = 1;
            int height = 76;
            int top = 1;

            // Calculate bounds within texture size.            
            localBounds = new Rectangle(left, top, width, height);

            // Load sound effects.
            killedSound = PlayerContent.Load<SoundEffect>("Sounds/PlayerKilled");
            fallSound = PlayerContent.Load<SoundEffect>("Sounds/PlayerFall");
            landSound = PlayerContent.Load<SoundEffect>("Sounds/land");
            hurtSound = PlayerContent.Load<SoundEffect>("Sounds/hit_impact");
            shotSound = PlayerContent.Load<SoundEffect>("Sounds/shot");
            // The files Sounds/jump1 to jump5 fill indices 0 to 4, the range that PlayJumpSound's
            // random.Next(5) draws from.
            jumpSounds = new SoundEffect[5];
            for (int i = 0; i < 5; ++i)
                jumpSounds[i] = PlayerContent.Load<SoundEffect>("Sounds/jump" + (i + 1));

            hasTouchedGround = false;
            pixelMode = false;
            teleportActive = false;

            bm = new BulletManager(PlayerContent);
            // The familiars take the room that is current at load time; SetCurrentRoom and NewRoom
            // update them later.
            cat = new CatFamiliar(PlayerContent, Position, this, CurrentRoom);
            bug = new BugFamiliar(PlayerContent, Position, this, CurrentRoom);
            Color sphereColor = Color.Blue;
            // Half-transparent colours so the hurt (blue) and hug (red) spheres do not hide the
            // sprite.
            sphereColor.A = 128;
            hurt = new HurtSphere(PlayerContent, Position, sphereColor);
            hurt.SetParent(this);
            sphereColor = Color.Red;
            sphereColor.A = 128;
            hugs = new HugSphere(PlayerContent, Position, sphereColor);
            hugs.SetParent(this);
            attack = new HurtAttack(PlayerContent, Position);
            attack.SetParent(this);
            gravWell = new GravityWell(PlayerContent, Position, Vector2.Zero);
            // Cat and bug are the first controlled entities, so DeactivateEntitys reaches them.
            playerEntitys.Add(cat);
            playerEntitys.Add(bug);
        }

        public override void Reset(Vector2 position)
        {
            // The base reset runs first; then velocity, life, ground contact and pixel mode are
            // cleared so no motion carries over.
            base.Reset(position);
            Velocity = new Vector2(0, 0);
            Resurrect();
            isAlive = true;
            hasTouchedGround = false;
            pixelMode = false;
            sprite.PlayAnimation(jumpAnimation);
            // Both familiars reappear at the player's new position.
            cat.Reset(position);
            bug.Reset(position);
        }

        public void ActivateCat()
        {
            // A familiar is turned on only while the player is active.
            if (IsActive)
            {
                cat.IsUnderPlayerControl = true;
                cat.IsActive = true;
                cat.Reset(this.Position);
            }
        }

        public void ActivateBug()
        {
            if (IsActive)
            {
                bug.IsUnderPlayerControl = true;
                bug.IsActive = true;
                bug.Reset(this.Position);
            }
        }

        public void ActivateEntitys()
        {
            ActivateCat();
            ActivateBug();
        }
    
        public void DeactivateEntitys()
        {
            // Turns off every controlled entity, grabbed ones included, not just the familiars.
            foreach (Entity e in playerEntitys)
            {
                e.IsUnderPlayerControl = false;
                e.IsActive = false;
            }
        }

        public void NewRoom(Room rm, Vector2 newPos)
        {
            // The new room is set active before the player joins it; SetCurrentRoom then clears
            // the old room's particles and moves the familiars.
            rm.SetToActive();
            SetCurrentRoom(rm);
            cat.SetCurrentRoom(rm);
            bug.SetCurrentRoom(rm);
            // A teleport point set in the previous room is dropped.
            teleportActive = false;
            Reset(newPos);
        }

        public override void Update(GameTime gameTime, List<Entity> entities)
        {
            // The base update runs even when inactive, and the entity list is stored before the
            // early return.
            base.Update(gameTime);
            currentRoomsEntitys = entities;

            if (!IsActive)
                return;
            // Get input state.
            GetInput(gameTime);

            // Knockback and lying in bed ignore stick input, so movement is zeroed before the
            // state update reads it.
            string st = Entity.GetType(CurrentState);

            if (st == "KnockBackState" || st == "InBedState")
            {
                ZeroPlayerMovement();
            }


            // Update State

            CurrentState.Update(gameTime);

            // The hurt and hug spheres sit 40 pixels below the player's position and the attack
            // sits at it.
            hurt.Update(gameTime, currentRoomsEntitys, new Vector2(Position.X, Position.Y + 40));
            hugs.Update(gameTime, currentRoomsEntitys, new Vector2(Position.X, Position.Y + 40));
            attack.Update(gameTime,currentRoomsEntitys , Position);
            gravWell.Update(gameTime, currentRoomsEntitys);

            // Only familiars and grabbed entities that are under player control get updated here.
            foreach (Entity e in playerEntitys)
            {
                if (e.IsUnderPlayerControl)
                    e.Update(gameTime, entities);
            }

            // Collision runs after the state and helper updates, so contact sees this frame's
            // positions.
            HandleEntityCollision(currentRoomsEntitys);
            HandleRefinedWorldCollision();

            // If the player is now touching the ground, and the ground has changed, reset the jump
            if (isAlive && hasTouchedGround)
            {
                // Landing after being airborne gives the double jump back.
                if (!wasTouchingGround)
                    abilities.ResetDoubleJump();

                if (CurrentState == knockBackState)
                    sprite.PlayAnimation(knockBackAnimation);
            }

            // Throws and releases can empty the queue, so the grab flag follows it.
            if (grabees.Count == 0)
                isGrabbing = false;

            DecideCurrentAnimation(gameTime);

            // The trail copies the sprite's current texture and frame rectangle so its particles
            // take the sprite's shape and colours.
            trail.Texture = sprite.CurrentAnimation.Texture;
            trail.TextureRect = sprite.CurrentFrame;
            // RunTimer keeps moving forward while the stick is near rest; see the 40 ms check in
            // GetInput.
            if (Math.Abs(movement) < 0.1f)
                RunTimer = gameTime.TotalGameTime;
            // hud is set only by ReceiveHUD, which must be called before the first Update.
            hud.Update(gameTime);

            // Normally the trail releases particles at the upper body. In pixel mode it releases
            // none and pulls the existing ones hard toward the bug.
            if (!pixelMode)
                trail.Trigger(new Vector2(Position.X, Position.Y -40));
            else
            {
                RadialGravityModifier p = (RadialGravityModifier)trail.Modifiers[0];
                p.Strength = 200;
                p.InnerRadius = 50;
                p.Position = new Vector2(bug.Position.X, bug.Position.Y);
            }
            // Counts time spent outside the room and may end the dream.
            RoomCheck(gameTime);
            // Clear input.
            movement = 0.0f;
            // Input values last for one frame only; GetInput fills them again next Update.
            pitch = 0.0f;
            isJumping = false;
            // The trail simulation advances by the frame time in seconds.
            float elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;
            trail.Update(elapsed);
        }

        private void DecideCurrentAnimation(GameTime gameTime)
        {
            // The animation follows the state's type name. Walking switches to the walk animation
            // only at near-full tilt (at least 0.9); any state not listed keeps its current
            // animation.
            string type = Entity.GetType(CurrentState);

            if (type == "IdleState")
            {
                sprite.PlayAnimation(idleAnimation);
            }
            else if (type == "WalkState" && Math.Abs(movement) >= 0.9f)
            {
                sprite.PlayAnimation(walkAnimation);
            }
            else if (type == "RunState")
            {
                sprite.PlayAnimation(runAnimation);
            }
            else if (type == "JumpState" || type == "FallState")
            {
                sprite.PlayAnimation(jumpAnimation);
            }
            else if (type == "DoubleJumpState")
            {
                sprite.PlayAnimation(doubleJumpAnimation);
            }
            else if (type == "InBedState")
            {
                sprite.PlayAnimation(asleepAnimation);
            }
            // Repeats the trail sync so it matches any animation switched just above.
            trail.Texture = sprite.CurrentAnimation.Texture;
            trail.TextureRect = sprite.CurrentFrame;
        }

        private void UpdateButtons(GameTime gameTime)
        {
            JumpButton.Update(gameTime);
            HugsButton.Update(gameTime);
            HelpButton.Update(gameTime);
            HurtButton.Update(gameTime);
            PixelButton.Update(gameTime);
            SetTeleportButton.Update(gameTime);
            UseTeleportButton.Update(gameTime);
            StartButton.Update(gameTime);
            DigitalLeft.Update(gameTime);
            DigitalRight.Update(gameTime);
        }

        /// <summary>
        /// Forgets the last detected move after MoveTimeOut, then asks the move list for a new one;
        /// a detected "Run" switches acceleration to run speed.
        /// </summary>
        private void UpdateInput(GameTime gameTime)
        {
            //Depending on who moves first, reset the Move String.
            if (gameTime.TotalGameTime - playerMoveTimes > MoveTimeOut)
                playerMoves = null;

            // Read the input.
            InputManager input = Input;
            input.Update(gameTime);

            // If a move has been detected,
            Move move = moveList.DetectMove(input);
            if (move != null)
            {
                // Get a copy of the move, set who is performing it.
                playerMoves = move;
                if (playerMoves.Name == "Run")
                {
                    MoveAcceleration = info.RunSpeed;
                }

                playerMoveTimes = gameTime.TotalGameTime;
            }
        }

        public override void StateMachineDecision()
        {
            // The only decision made here is ending knockback by returning to idle.
            if (CurrentState == knockBackState)
            {
                CurrentState = idleState;
            }
        }

        public override void DecideEntityCollisionResolution(Entity e)
        {
            // The entity's type name picks the reaction, and every colliding entity is then
            // offered to AddEntityToPlayerEntitys.
            string str = Entity.GetType(e);

            if (str == "Enemy")
            {
                // An enemy does 8 damage and knockback each time this runs, unless it is under
                // player control or its target field is this player.
                if (e.target != this && !e.IsUnderPlayerControl)
                {
                    TakeDamage(8);
                    KnockBack(e);
                    PlayHurtSound();
                }
            }
            else
            {

                if (str == "Ball")
                {
                }
                else if (str == "Door")
                {

                    // An active door flashes yellow and queues the "Interact" thought on each
                    // contact.
                    if (e.IsActive)
                        sprite.SetFlashRenderColor(Color.Yellow);

                    Door d = (Door)e;
                    AddThought("Interact", Color.Yellow);

                    // Automatic doors open on contact; other doors open only on a fresh Help
                    // press, which also stops horizontal input.
                    if (d.IsAutomatic())
                    {
                        e.SetActive(true);
                    }

                    if (HelpButton.Status() == ButtonAction.Pressed)
                    {
                        ZeroPlayerMovement();
                        e.SetActive(true);
                    }
                }
                else if (str == "Bed")
                {

                    // Getting into bed faces the sprite the default way, stops input and switches
                    // to InBedState, which GetInput then treats as lying down.
                    if (Entity.GetType(CurrentState) != "InBedState")
                    {
                        AddThought("Get in", Color.Yellow);
                        if (HelpButton.Status() == ButtonAction.Pressed)
                        {

                            flip = SpriteEffects.None;
                            ZeroPlayerMovement();
                            CurrentState = new InBedState(this, true);

                        }
                    }
                }
                else if (str == "DoubleJump")
                {

                    // Pickups are one-time: the entity is deactivated at once, so later contact
                    // does not grant the ability again.
                    if (e.IsActive)
                    {
                        abilities.AquireDoubleJump();
                        e.IsActive = false;
                        cinemaObject.AquireCatAbility();
                    }
                }
                else if (str == "CatAttack")
                {

                    if (e.IsActive)
                    {
                        abilities.AquireSamiAttack();
                        e.IsActive = false;
                        cinemaObject.AquireCatAbility();
                    }
                }
                else if (str == "Mushroom")
                {
                    AddThought("I feel funny", Color.LimeGreen);
                }
            }

            AddEntityToPlayerEntitys(e);
        }

        /// <summary>
        /// Remembers who hit the player, then forces the knockback animation and state;
        /// StateMachineDecision later returns to idle.
        /// </summary>
        private void KnockBack(Entity e)
        {
            target = e;
            sprite.PlayAnimation(knockBackAnimation);
            CurrentState = knockBackState;
        }

        public void SetButtonTimers()
        {
            // Sets how long the hurt button must be held to finish charging.
            HurtButton.Reset(/* default to 1.5 seconds */ 1.5f);
        }

        private void GetInput(GameTime gameTime)
        {
            // Get input from gamepad.
            GamePadState gamePad = GamePad.GetState(PlayerIndex.One);
            // The stick X gives horizontal movement and stick Y gives pitch; the digital keys and
            // W/S may override both below.
            KeyboardState keyboard = Keyboard.GetState();
            movement = gamePad.ThumbSticks.Left.X;
            pitch = gamePad.ThumbSticks.Left.Y;

            // Get movement off the D-Pad
            //From left stick
            if (Math.Abs(movement) < 0.5f && Entity.GetType(CurrentState) != "FallState")
                movement = 0.0f;
            else if (Math.Abs(movement) >= 0.9f && Entity.GetType(CurrentState) != "WalkState" && Entity.GetType(CurrentState) != "RunState")
            {
                // Stick values under 0.5 count as zero, except while falling, where small analogue
                // values steer in the air. From 0.9 up (outside walk and run) the value snaps to
                // ±1, and doubles if RunTimer is under 40 ms old. Example: stick X 0.95 while
                // idle, stick at rest 20 ms earlier, gives movement 2. Values from 0.5 to 0.9 pass
                // through unchanged.
                TimeSpan time = gameTime.TotalGameTime;
                time -= RunTimer;
                if (movement < 0)
                {
                    movement = -1f;
                }
                else if (movement > 0)
                {
                    movement = 1f;
                }
                if (time.TotalMilliseconds < 40)
                {
                    movement *= 2;
                }
            }
            //from left
            if (Math.Abs(pitch) < 0.4f)
                pitch = 0.0f;
            else if (Math.Abs(pitch) > 0.9f)
            {
                // Pitch has a 0.4 dead zone and snaps to ±1 above 0.9; values in between pass
                // through.
                if (pitch < 0)
                {
                    pitch = -1f;
                }
                else if (pitch > 0)
                {
                    pitch = 1f;
                }
            }
            // Digital keys override the stick, and left wins when both are held. Any status from
            // Pressed onward counts as held.
            if (DigitalLeft.Update(gameTime) >= ButtonAction.Pressed)
            {
                movement = -1f;
                TimeSpan time = gameTime.TotalGameTime;
                time -= TapTimer;
                // Pressing the same direction again within 300 ms of the last tap doubles the
                // speed. Only the press edge is checked and TapTimer is updated only there, so
                // holding the key neither doubles the speed nor resets the window.
                if (time.TotalMilliseconds < 300 && DigitalLeft.Status() == ButtonAction.Pressed)
                {
                    movement *= 2;
                }
                if (DigitalLeft.Status() == ButtonAction.Pressed)
                {
                    TapTimer = gameTime.TotalGameTime;
                }
            }
            else if (DigitalRight.Update(gameTime) >= ButtonAction.Pressed)
            {
                movement = 1f;
                // The left and right keys share TapTimer, so a left tap followed within 300 ms by
                // a right tap also doubles speed.
                TimeSpan time = gameTime.TotalGameTime;
                time -= TapTimer;
                if (time.TotalMilliseconds < 300 && DigitalRight.Status() == ButtonAction.Pressed)
                {
                    movement *= 2;
                }
                if (DigitalRight.Status() == ButtonAction.Pressed)
                {
                    TapTimer = gameTime.TotalGameTime;
                }
            }
            // W and S override the stick's pitch with full up or down.
            if (keyboard.IsKeyDown(Keys.W))
            {
                pitch = 1.0f;
            }
            else if (keyboard.IsKeyDown(Keys.S))
            {
                pitch = -1.0f;
            }


            // Check digital controller input
            isJumping =
                gamePad.IsButtonDown(Buttons.A) ||
                    keyboard.IsKeyDown(Keys.Space) ||
                        keyboard.IsKeyDown(Keys.J);
            // The jump flag above is read even in bed, but every button action below is skipped
            // while in bed.
            string type = Entity.GetType(CurrentState);
            if (type == "InBedState")
                return;

            // Jump Handling
            if (JumpButton.Status() == ButtonAction.Pressed)
            {
                // Jump with full down pitch drops through cloud platforms: their collision colour
                // is changed and the player is put into a fall.
                if (pitch == -1)
                {
                    DeactivateCloudPlatform();
                    hasTouchedGround = false;
                    CurrentState = new FallState(this, info.GravityAcceleration);
                }
                else
                {
                    this.AttemptJump();
                }
            }
            else if (JumpButton.Status() == ButtonAction.Released)
            {
                // Releasing jump turns cloud collision back on and cuts a rising jump short.
                ActivateCloudPlatform();
                this.CancelJump();
            }


            // Hurt Button
            if (HurtButton.Status() == ButtonAction.Pressed)
            {
                // Tapping hurt shows the hurt sphere, holding it flickers dark cyan while
                // charging, and finishing the charge or releasing fires the attack.
                hurt.SetActive(true);
            }
            else if (HurtButton.Status() == ButtonAction.Charging)
            {
                sprite.SetRenderColor(Color.DarkCyan);
                sprite.setFlicker(TimeSpan.FromSeconds(0.1));
            }
            else if (HurtButton.Status() == ButtonAction.ChargeComplete || HurtButton.Status() == ButtonAction.Released)
            {
                attack.SetActive(true);
            }


            // Help Buttons
            if (HelpButton.Status() == ButtonAction.Pressed && abilities.HasSami())
            {
                // With the Sami ability, Help calls a cat that is more than 100 units away back to
                // the player; a closer cat attacks, but only if that ability is also owned.
                if (cat.CurrentState.distance > 100)
                    cat.Reset(Position);
                else
                {
                    if (abilities.HasCatAttack())
                        cat.Attack();
                }
            }

            //TELEPORT: Pressing Setbutton sets a teleport point which you can use to teleport to when
            // you press usebutton
            if (SetTeleportButton.Status() == ButtonAction.Pressed)
            {
                // Stores the current position as the teleport target; a new press overwrites it.
                teleportActive = true;
                teleportPosition = Position;
            }

            if (UseTeleportButton.Status() == ButtonAction.Pressed && teleportActive)
            {
                // Before jumping to the target, the trail's pull moves to the departure point and
                // the gravity well is set to run from here to the target.
                RadialGravityModifier p = (RadialGravityModifier)trail.Modifiers[0];
                p.InnerRadius = 30;
                p.Position = new Vector2(Position.X, Position.Y - 40);
                gravWell.Reset(Position, teleportPosition);
                // Reset leaves teleportActive set, so the same point can be used again.
                Reset(teleportPosition);
            }

            //PIXEL MODE : Holding down pixel button will pull in the particle ball surrounding the character into a contracting pixel ball
            //around the player for an 80 alpha.
            if (PixelButton.Status() >= ButtonAction.Charging)
            {
                // Holding the pixel button keeps pixel mode on: the sprite drops to alpha 80 and
                // Draw skips it. Releasing puts the trail's pull back on the upper body and
                // restores full colour.
                pixelMode = true;
                Color c = Color.White;
                c.A = 80;
                sprite.SetRenderColor(c);
            }
            else
            {
                RadialGravityModifier p = (RadialGravityModifier)trail.Modifiers[0];
                p.InnerRadius = 60;
                p.Position = new Vector2(Position.X, Position.Y - 40);
                pixelMode = false;
                sprite.SetRenderColor(Color.White);
            }

            // Hugs Button
            if (HugsButton.Status() == ButtonAction.Pressed)
            {
                // A press throws the oldest grabee if holding something, and otherwise opens the
                // hug sphere; releasing the button tries to grab what the sphere touches and then
                // closes it.
                if (isGrabbing)
                {
                    ThrowGrabee();
                }
                else
                    hugs.SetActive(true);
            }
            else if (HugsButton.Status() == ButtonAction.Released && !isGrabbing)
            {
                isGrabbing = AttemptGrab();
                hugs.SetActive(false);
            }

            // Start Button
            if (StartButton.Status() == ButtonAction.ChargeComplete)
            {
                // A completed 2-second hold on Start respawns the player at the room centre.
                Reset(CurrentRoom.Center);
            }
        }

        /// <summary>
        /// Attempts to jump off a surface
        /// </summary>
        public bool AttemptJump()
        {
            // Ground states start a normal jump, and running starts JumpState with its flag set.
            // Airborne jump or fall states may use the double jump, which also drops the cat at
            // the player's position to fall from there. Returns whether any jump began.
            string type = Entity.GetType(CurrentState);
            if (type == "IdleState" || type == "WalkState")
            {
                CurrentState = new JumpState(this);
                return true;
            }
            else if (type == "RunState")
            {
                CurrentState = new JumpState(this, true);
                return true;
            }

            if (abilities.CanDoubleJump())
            {
                if (type == "JumpState" || type == "FallState")
                {
                    abilities.DoubleJumpPerformed();
                    // The position trail is cleared on a double jump.
                    positionList.Clear();
                    cat.Reset(Position);
                    cat.hasTouchedGround = false;
                    cat.CurrentState = new FallState(cat,
                                                     info.GravityAcceleration);
                    cat.movement = 0;
                    CurrentState = new DoubleJumpState(this);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Cancels the character's jump. If they are in the middle of a jump
        /// (that is, rising upward), then their upward velocity is reduced
        /// to zero and they begin falling.
        /// </summary>
        public void CancelJump()
        {
            // Only an upward JumpState is cut short; a double jump or fall is left as it is.
            string type = Entity.GetType(CurrentState);

            if (type == "JumpState")
            {
                Vector2 v = Velocity;
                v.Y = 0;
                Velocity = v;
                CurrentState = new FallState(this, info.GravityAcceleration);
            }
        }

        public bool AttemptGrab()
        {
            // Returns false when the hug sphere touched nothing, so isGrabbing stays false.
            List<Entity> ets = hugs.ReturnTouchedEntitys();
            if (ets == null || ets.Count == 0)
                return false;
            foreach (Entity e in ets)
            {
                if (!grabees.Contains(e))
                {
                    // Draw sets FlipHorizontally when moving right and None when moving left, so
                    // these tests pick entities behind the player. Those are thrown at once by
                    // GrabThrow; entities in front are made submissive and queued. Example: player
                    // x 100 facing left (None), entity x 120, pos.X is -20, so the entity is
                    // thrown to the left.
                    Vector2 pos = Position - e.Position;
                    if (pos.X > 0 && flip == SpriteEffects.FlipHorizontally || pos.X < 0 && flip == SpriteEffects.None)
                        GrabThrow(e, pos);
                    else
                    {
                        e.SetToSubmissive(this);
                        AddEntityToPlayerEntitys(e);
                        grabees.Enqueue(e);
                    }
                }
            }
            // Returns true even if every touched entity was thrown; Update then clears isGrabbing
            // because the queue is empty.
            return true;
        }
        public void ReleaseGrabee()
        {
            if (grabees.Count == 0)
                return;
            // The oldest grabee is returned to its active state.
            Entity temp = grabees.Dequeue();
            temp.SetToActive(temp);
        }

        public void ThrowGrabee()
        {
            if (grabees.Count == 0)
                return;
            // Base toss is straight up at 1000. Stick X past ±0.5 adds ±700 sideways; pitch down
            // adds 700 (less lift) and pitch up subtracts 700. Example: movement 1, pitch 1 gives
            // (700, -1700).
            Vector2 v = new Vector2(0, -1000);
            if (movement <= -0.5)
                v.X += throwVel *-1;
            else if (movement >= 0.5)
                v.X += throwVel;
            if (pitch <= -0.5)
                v.Y += throwVel;
            else if (pitch >= 0.5)
                v.Y += throwVel * -1;
            Entity temp = grabees.Dequeue();
            temp.CurrentState = new ThrownState(temp, v);
            CurrentState = new ThrowState(this);
        }

        public void ThrowEntity(Entity e)
        {
            // Same shaping as ThrowGrabee, but from a base lift of 700, and the entity is passed
            // in rather than dequeued.
            Vector2 v = new Vector2(0, -700);
            if (movement <= -0.5)
                v.X += throwVel * -1;
            else if (movement >= 0.5)
                v.X += throwVel;
            if (pitch <= -0.5)
                v.Y += throwVel;
            else if (pitch >= 0.5)
                v.Y += throwVel * -1;
 
            e.CurrentState = new ThrownState(e, v);
            CurrentState = new ThrowState(this);
        }

        public void GrabThrow(Entity e, Vector2 dir)
        {
            // The sideways direction comes from the entity's offset, not the stick: a negative
            // dir.X (entity to the right) throws left, and a positive one throws right.
            Vector2 v = new Vector2(0, -700);
            if (dir.X < 0)
                v.X += throwVel *-1;
            else if (dir.X > 0)
                v.X += throwVel ;
            if (pitch <= -0.5)
                v.Y += throwVel;
            else if (pitch >= 0.5)
                v.Y += throwVel * -1;
            e.CurrentState = new ThrownState(e, v);
            CurrentState = new ThrowState(this);
        }

        /// <summary>
        /// Zeros the player movement for finer control
        /// </summary>
        public void ZeroPlayerMovement()
        {
            movement = 0f;
        }

        /// <summary>
        /// Updates the players velocity and position based on input, gravity, etc.
        /// </summary>
        public override void ApplyPhysics(GameTime gameTime)
        {
            // Example of the horizontal step: the velocity grows by movement × MoveAcceleration ×
            // elapsed, then drag and the MaxMoveSpeed clamp apply.
            float elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;

            // Kept so the checks below can tell whether the body actually moved this frame.
            PreviousPosition = this.Position;

            Vector2 v = Velocity;

            // Base velocity is a combination of horizontal movement control and
            // acceleration downward due to gravity.
            v.X += movement * MoveAcceleration * elapsed;
            // Gravity adds to the vertical velocity, which is clamped to ±MaxFallSpeed; DoJump may
            // then replace it entirely.
            v.Y = MathHelper.Clamp(v.Y + GravityAcceleration * elapsed, -MaxFallSpeed, MaxFallSpeed);

            v.Y = DoJump(v.Y, gameTime);

            // Knockback keeps its full horizontal speed; every other state loses part of it to air
            // drag each frame.
            if (CurrentState != knockBackState)
                v.X *= AirDragFactor;

            // Prevent the player from running faster than herhis top speed.            
            v.X = MathHelper.Clamp(v.X, -MaxMoveSpeed, MaxMoveSpeed);

            // Apply velocity.
            Position += v * elapsed;


            // Position is rounded to whole pixels after each step.
            Position = new Vector2(
                                   (float)Math.Round(Position.X),
                                   (float)Math.Round(Position.Y));

            // Collision may change the velocity, so it is handed over first and read back after.
            Velocity = v;
            // Collision works on the stored Velocity, so v is written out before collision and
            // read back after it.
            HandleRefinedWorldCollision();
            // Any axis whose rounded position equals the previous frame's has its velocity zeroed
            // below, whether a wall or rounding stopped it.
            v = Velocity;

            // If the collision stopped us from moving, reset the velocity to zero
            if (Position.X == PreviousPosition.X)
                v.X = 0;

            if (Position.Y == PreviousPosition.Y)
                v.Y = 0;

            Velocity = v;

            // A full stop restarts the 40 ms run window used in GetInput.
            if (Velocity == Vector2.Zero)
                RunTimer = gameTime.TotalGameTime;
        }

        /// <summary>
        /// For a jump to work, the player must be standing on level ground, 
        /// and the jump controller must be newly activated.
        /// </summary>
        /// <returns>Player's velocity Depending on a jump(falling or standing still</returns>
        private float DoJump(float velocityY, GameTime gameTime)
        {
            // A jump starts only on a new press while grounded, or continues while jumpTime is
            // positive; touching the ceiling or releasing the key ends it.
            if (isJumping && !hasTouchedCeiling)
            {
                // Begin or continue a jump
                if ((!wasJumping && hasTouchedGround) || jumpTime > 0.0f)
                {
                    jumpTime += (float)gameTime.ElapsedGameTime.TotalSeconds;
                    sprite.PlayAnimation(jumpAnimation);
                    hasTouchedGround = false;
                }

                // Example: if JumpControlPower were 2, halfway through MaxJumpTime gives
                // JumpLaunchVelocity × (1 − 0.25), three quarters of the launch speed, falling to
                // zero at the end.
                if (0.0f < jumpTime && jumpTime <= MaxJumpTime)
                {
                    // Fully override the vertical velocity with a power curve that gives players more control over the top of the jump
                    velocityY = JumpLaunchVelocity * (1.0f - (float)Math.Pow(((jumpTime / MaxJumpTime)), JumpControlPower));
                }
                else
                {
                    // Reached the apex of the jump
                    jumpTime = 0.0f;
                }
            }
            else
            {
                // Continues not jumping or cancels a jump in progress
                jumpTime = 0.0f;
                hasTouchedCeiling = false;
            }
            // Since isJumping stays true while the key is held, a jump that reached its apex
            // cannot restart until the key is released.
            wasJumping = isJumping;

            return velocityY;
        }

        public void PlayJumpSound()
        {
            // Picks one of the five jump sounds, in an order fixed by the seeded Random.
            jumpSounds[random.Next(5)].Play();
        }

        public void PlayLandSound()
        {
            landSound.Play();
        }

        public void PlayShotSound()
        {
            shotSound.Play();
        }

        public void PlayHurtSound()
        {
            hurtSound.Play();
        }

        public void OnKilled(Enemy killedBy)
        {
            isAlive = false;

            // Being killed by an enemy plays the kill sound; a null killer means a fall, which
            // plays the fall sound.
            if (killedBy != null)
                killedSound.Play();
            else
                fallSound.Play();

            sprite.PlayAnimation(dieAnimation);

        }

        public void OnReachedExit()
        {
            sprite.PlayAnimation(celebrateAnimation);
        }

        /// <summary>
        /// Draws the animated player.
        /// </summary>
        public override void Draw(GameTime gameTime, SpriteBatch spriteBatch,
                                  Camera2D camera, Renderer particleRenderer)
        {
            if (!IsActive)
                return;
            // Facing follows horizontal velocity only on the ground; in the air the sprite keeps
            // the facing it had at takeoff.
            string type = Entity.GetType(CurrentState);
            if (type != "JumpState" && type != "DoubleJumpState" && type != "FallState")
            {
                if (Velocity.X > 0.0f)
                    flip = SpriteEffects.FlipHorizontally;
                else if (Velocity.X < 0.0f)
                    flip = SpriteEffects.None;
            }

            bm.Draw(gameTime, spriteBatch, camera, particleRenderer);
            hugs.Draw(gameTime, spriteBatch, camera);
            if (teleportActive)
            {
                teleportSprite.Draw(gameTime, spriteBatch, camera.Transform(teleportPosition), SpriteEffects.None);
                gravWell.Draw(gameTime, spriteBatch, camera, particleRenderer);
            }
            // Emitters simulate in world space but render in screen space, so each particle moves
            // into camera space for the render call and back afterwards, leaving the simulation as
            // it was.
            foreach (Emitter emitter in particleEmitters)
            {
                for (int i = 0; i < emitter.Particles.Length; ++i)
                {
                    emitter.Particles[i].Position = camera.Transform(emitter.Particles[i].Position);
                }

                particleRenderer.RenderEmitter(emitter);
                for (int i = 0; i < emitter.Particles.Length; ++i)
                {
                    emitter.Particles[i].Position = camera.TransformBack(emitter.Particles[i].Position);
                }
            }

            // The trail renders outside the sprite batch, so the caller's batch is ended here and
            // reopened with non-premultiplied blending. The caller must have begun a batch and
            // must end the one left open.
            spriteBatch.End();
            // Updated only in Draw, so it lags any movement made after the last draw.
            PositionRelativeToCamera = camera.Transform(new Vector2(Position.X, Position.Y));

            for (int i = 0; i < trail.Particles.Length; ++i)
            {
                trail.Particles[i].Position = camera.Transform(trail.Particles[i].Position);
            }

            particleRenderer.RenderEmitter(trail);
            for (int i = 0; i < trail.Particles.Length; ++i)
            {
                trail.Particles[i].Position = camera.TransformBack(trail.Particles[i].Position);
            }

            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);

            // In pixel mode only the particle trail shows where the player is.
            if (!pixelMode)
                sprite.Draw(gameTime, spriteBatch, camera.Transform(Position), flip);
            hurt.Draw(gameTime, spriteBatch, camera);
            attack.Draw(gameTime, spriteBatch, camera);
        }

        public override void SetCurrentRoom(Room nextRoom)
        {
            // The old room is saved first so its particles can be cleared once the switch is made.
            Room tempRoom = CurrentRoom;
            base.SetCurrentRoom(nextRoom);
            cat.Reset(Position);
            bug.Reset(Position);
            if (tempRoom != null)
                tempRoom.DeparticlizeRoom();

        }

        public void Shoot()
        {
            // Bullets spawn 20 pixels above the position and fly 10 units per step toward the
            // facing side. No bullet is fired when the manager returns null.
            Vector2 shootPos = Position;
            shootPos.Y -= 20;
            Bullet b = bm.SpawnBullet();
            if (b != null)
            {
                if (flip == SpriteEffects.FlipHorizontally)
                    b.Reset(shootPos, new Vector2(10, 0));
                else
                    b.Reset(shootPos, new Vector2(-10, 0));
            }
        }

        public List<Entity> RetrievePlayerEntitys()
        {
            return playerEntitys;
        }

        public void AddEntityToPlayerEntitys(Entity e)
        {
            // Only entities under player control are kept, and duplicates are ignored.
            if (e.IsUnderPlayerControl && !playerEntitys.Contains(e))
            {
                playerEntitys.Add(e);
            }
        }

        public void ReceiveHUD(HUD h)
        {
            hud = h;
        }

        /// <summary>
        /// Records each new position; once 30 are queued, and the cat is not attacking, the cat is
        /// moved to the oldest one so it trails behind.
        /// </summary>
        private void UpdatePositionQueue()
        {
            if (positionList.Count == 0)
            {
                positionList.Enqueue(Position);
                return;
            }

            if (Position != positionList.Peek())
            {
                positionList.Enqueue(Position);
                if (positionList.Count >= 30 && Entity.GetType(cat.CurrentState) != "CatAttackState")
                {
                    cat.Reset(positionList.Dequeue());
                }
            }
        }

        #region Platform Ability
        public void DeactivateCloudPlatform()
        {
            // White turns cloud-platform collision off and lime turns it back on.
            CloudCollisionColor = Color.White;
        }
        public void ActivateCloudPlatform()
        {
            CloudCollisionColor = Color.Lime;
        }
        #endregion

        public override void OnDeath()
        {
            base.OnDeath();
            // Dying always hands control to the Cinema's death handling after the base cleanup.
            cinemaObject.Death(this);
        }

        #region Dream Methods
        public void CreateMemory()
        {
            CurrentRoom.ParticlizeRoom();
        }

        public void KillMemory()
        {
            CurrentRoom.DeparticlizeRoom();
        }

        public void RoomCheck(GameTime gameTime)
        {
            // Time builds up only while the bounding box lies wholly outside the room; any overlap
            // resets it. Example: at about 16 ms a frame, 126 frames outside pass 2000 ms and wake
            // the player.
            if (CurrentRoom.BoundingRectangle.IsObjectCompletelyOutside(BoundingRect)
                 && !CurrentRoom.BoundingRectangle.IsObjectPartiallyInside(BoundingRect))
            {
                roomTimer += gameTime.ElapsedGameTime.Milliseconds;

            }
            else
            {
                roomTimer = 0;
            }
            if (roomTimer > 2000)
            {
                roomTimer = 0;
                WakeFromDream();
            }
        }

        public void WakeFromDream()
        {
            cinemaObject.Death(this);
        }

        public void GoToSleep()
        {
            // Nothing in the room changes if DecideDream refuses.
            if(!DecideDream())
            return;
            CurrentRoom.ToggleFillColor(false);
            CreateMemory();
            CurrentRoom.AlphaOutRoom(2f);
            CurrentRoom.SetRenderColor(Color.White);
            CurrentRoom.SetAlpha(255);
        }

        public bool DecideDream()
        {
            // Sleep is allowed when no music plays or songCounter is 1. A refusal stops the music,
            // so the next attempt succeeds. A Darkworld dream leaves only the bug active and
            // queues the "theme" song.
            if (MediaPlayer.State != MediaState.Playing || songCounter == 1)
            {
                Dream dream = dreams.ReturnAndAdvance();
                cinemaObject.GoToSleep(dream);
                if (dream.zone == ZoneName.Darkworld)
                {
                    DeactivateEntitys();
                    ActivateBug();
                    cinemaObject.AddScene(new NextSong(cinemaObject, "theme"));
                    cinemaObject.AdvanceScene();
                }
            }
            else
            {
                AddThought("I can't sleep to that music right now", Color.Cyan);
                MediaPlayer.Stop();
                return false;
            }
            return true;
        }

        public void ChangeSong()
        {
            // After a full cycle the counter can land on 1 again, which lets DecideDream allow
            // sleep even while that song plays.
            songCounter++;
            // Wraps once the counter passes the last entry. With 5 songs the counter steps 2, 3, 4,
            // then 0.
            if (songCounter >= songList.Length)
                songCounter = 0;
            cinemaObject.AddScene(new NextSong(cinemaObject, songList[songCounter]));

            cinemaObject.AdvanceScene();
        }
        #endregion

        #region Events Methods
        public void TriggerEvent(int eventNumber)
        {
            // Only event number 0 does anything; other numbers are ignored.
            if (eventNumber == 0)
            {
                cinemaObject.CarBoss();
            }
        }
        #endregion

        #region Thoughts Methods
        public string HaveThoughts()
        {
            if (thoughts.Count > 0)
            {
                // Returns the oldest thought, or "" when none are queued; AddThought drops empty
                // strings, so "" always means no thought.
                thoughts.TrimExcess();
                return thoughts.Dequeue();
            }
            return "";
        }

        public void AddThought(int index) {
            // Looks the thought up by index and adds nothing when the lookup returns null.
            InternalThought it = possibleThoughts.ReturnThought(index);
            if (it != null)
                AddThought(it.thought, it.thoughtColor);
        }

        public void AddThought(string nextThought)
        {
            if (nextThought != "")
                thoughts.Enqueue(nextThought);
        }

        public void AddThought(string nextThought, Color clr)
        {
            // The colour is a single HUD setting, applied when the thought is queued rather than
            // when it is shown.
            hud.SetEmoTextColor(clr);
            AddThought(nextThought);
        }

        public void UrgentThought(string nextThought)
        {
            if (nextThought == "")
                return;
            // Rebuilds the queue so the urgent thought comes first and the others keep their
            // order.
            Queue<String> temp = new Queue<String>(thoughts);
            thoughts.Clear();
            thoughts.Enqueue(nextThought);
            foreach (String thought in temp)
                thoughts.Enqueue(thought);
        }

        #endregion

        #region State Getters and Setters
        /// <summary>
        /// These return the shared instances built in the constructor; states created later with
        /// new, such as JumpState or FallState, are separate objects.
        /// </summary>
        public State getIdleState() { return idleState; }

        public PlayerState getIdleUsdState() { return idleUsdState; }

        public PlayerState getKneelState() { return kneelState; }

        public PlayerState getWalkState() { return walkState; }
    

        public PlayerState getRunState() { return runState; }

        public PlayerState getJumpState() { return jumpState; }
      
        public PlayerState getJumpUsdState() { return jumpUsdState; }
      
        public PlayerState getFallState() { return fallState; }
       
        public PlayerState getFallUsdState() { return fallUsdState; }
        
        public PlayerState getAttackState() { return attackState; }
      
        public PlayerState getBlockState() { return blockState; }
       
        public State getKnockBackState() { return knockBackState; }

        public PlayerState getInjuredState() { return injuredState; }
       
        public PlayerState getDeathState() { return deathState; }
       
        public PlayerState getRecoverState() { return recoverState; }
        #endregion
    }
}
