/*
 * Runs a memory-choice scene inside the cinema sequence: A, B and Y each open one memory room, and
 * X opens the dark room that ends the sequence. A first press of a button switches to its room
 * heavily blurred, tinted and muted. Repeated presses of that same button lower the blur and raise
 * the volume, while Update raises the blur by 1 and lowers the volume every frame. When the blur
 * drops to the threshold, the memory's thoughts, a reflection and this same scene are queued in
 * the cinema, and it advances. Once all three memories are witnessed, committing to X queues the
 * wake-up, logo and start prompt.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
namespace sleep
{
    public class Branch : CinemaState
    {
        /// <summary>
        /// Button whose room is currently shown; a press of the same button sharpens that memory,
        /// while a press of another button switches rooms instead.
        /// </summary>
        private Button lastButtonPressed;
        private Button A;
        private Button B;
        private Button X;
        private Button Y;
        private Button Back;
        private Player tempPlayer;
        private Color tint;
        private Vector2 blur;
        /// <summary>
        /// Set once a memory's scene chain has been queued; after that, its button only revisits
        /// room 6 with the memory's tint.
        /// </summary>
        private bool witnessedA;
        private bool witnessedB;
        private bool witnessedY;
        /// <summary>
        /// True only when all three memories are witnessed; recomputed in Update after input is
        /// handled, and it gates the X ending.
        /// </summary>
        private bool ready;
        private string[] reflections;
        private string[] denials;
        /// <summary>
        /// Index of the next reflection to show; it advances once per completed memory, so it runs
        /// from 0 to 3.
        /// </summary>
        private int count;
        /// <summary>
        /// Counts switches to a new, unwitnessed memory since the last completed one; reaching 7
        /// queues the focus monologue.
        /// </summary>
        private int switchCounter;
        /// <summary>
        /// Music volume set by the latest sharpening press, then lowered by 0.02 each Update while
        /// it is above zero.
        /// </summary>
        private float currentVol;
        private byte alphaSubtractor = 40; // NOTE: SUBTRACTOR VALUE MUST MATCH BLUR SUBTRACTOR
        private int blurSubtractor = 40;
        /// <summary>
        /// A blur.X at or below this value completes the current memory.
        /// </summary>
        private int blurThreshold = 2;
        public Branch(Cinema c, Player p) : base ()
        {
            cinemaObject = c;
            tempPlayer = p;
            reflections = new string[4];
            reflections[0] = "wait, what's going on?          \n  Was i really just there?          \n    was i reliving a memory?    ";
            reflections[1] = "I think i understand...              \n  this is my life.             \n    everything is happening at once.";
            reflections[2] = "I'm not alone here, am I?        \n  You've been here the entire time.           \n    Guiding me through this.";
            reflections[3] = "Thank you.     \n I can do this with your help.    \n   I'm not scared anymore.";
            denials = new string[3];
            denials[0] = "no, that still scares me.";
            denials[1] = "No, I'm not ready yet.";
            denials[2] = "no, i still can't face that yet.";
            A = controller.A;
            B = controller.B;
            X = controller.X;
            Y = controller.Y;
            Back = controller.Back;
            blur = Vector2.Zero;
        }

        public override void Update(GameTime gameTime, SleepGame game)
        {
            base.Update(gameTime, game);
            HandleInput(gameTime, game);
            game.SetThoughtTextColor(Color.White);
            game.UpdateZone(gameTime);
            game.UpdateCamera(gameTime);
            UpdateFade(game);
            ready = witnessedA && witnessedB && witnessedY;
            // Blur creeps back up by 1 each Update, so sharpening presses must outpace it: at one
            // press every 10 updates the net drop is 30 per press, about 14 presses to get from
            // 400 down to 2.
            blur.X += 1;
            // Volume jumps up on each sharpening press and then drains, so the music only swells
            // while the player keeps pressing.
            if (currentVol > 0)
            {
                currentVol -= 0.02f;
                game.SetVolume(currentVol);
            }
            // The monologue plays first, and then this scene runs again. switchCounter is cleared
            // beforehand so the check does not fire again at once.
            if (switchCounter >= 7)
            {
                switchCounter = 0;
                cinemaObject.AddScene(new Monologue(cinemaObject, .04f, "  Too much is happening...        \nI need to focus one memory."));
                cinemaObject.AddScene(this);
                cinemaObject.AdvanceScene();
            }
        }

        /// <summary>
        /// Moves the fade color 3 steps per update toward opaque black, clamping each byte so it
        /// cannot wrap; e.g. Red at alpha 128 reaches full alpha after 43 updates and R reaches 0
        /// after 85.
        /// </summary>
        private void UpdateFade(SleepGame game)
        {
            Color fade = game.FadeColor;
            if (fade.A <= 252)
                fade.A += 3;
            else
                fade.A = 255;
            if (fade.B >= 3)
                fade.B -= 3;
            else
                fade.B = 0;
            if (fade.G >= 3)
                fade.G -= 3;
            else
                fade.G = 0;
            if (fade.R >= 3)
                fade.R -= 3;
            else
                fade.R = 0;
            game.FadeColor = fade;
        }
        public void HandleInput(GameTime gameTime, SleepGame game)
        {
            if (Back.Status() == ButtonAction.Pressed)
                game.ToggleFillColor();

            //handle button input
            if (A.Status() == ButtonAction.Pressed)
            {
                game.SetThoughtText("");
                // An already witnessed memory can be revisited only as room 6 with its tint; blur,
                // volume and counters are left alone.
                if (witnessedA)
                {
                    lastButtonPressed = A;
                    game.RoomTeleport(6);
                    tint = Color.LimeGreen;
                    tint.A = 128;
                    game.FadeColor = tint;
                }
                else if (lastButtonPressed == A)
                {
                    // Second and later presses of the same button: ButtonPressed lowers the blur
                    // by 40, lowers the tint alpha and sets the volume from the new blur.
                    ButtonPressed(game);

                    // Completion queues the three thoughts (each waiting for A), a fade-out and
                    // the next reflection. ReadyCheck may then append the ending, and this scene
                    // is re-added so the choice resumes afterwards.
                    if (blur.X <= blurThreshold)
                    {
                        switchCounter = 0;
                        game.SetVolume(1f);
                        blur.X = 0;
                        game.SetRoomBlur(blur);
                        tint.A = 0;
                        cinemaObject.AddScene(new Thought(cinemaObject, .05f, A, "I love video games..."));
                        cinemaObject.AddScene(new WaitForAnyInput(cinemaObject, A));
                        cinemaObject.AddScene(new Thought(cinemaObject, .05f, A, "Each one takes me to a different world.."));
                        cinemaObject.AddScene(new WaitForAnyInput(cinemaObject, A));
                        cinemaObject.AddScene(new Thought(cinemaObject, .05f, A, "I want to make games someday."));
                        cinemaObject.AddScene(new WaitForAnyInput(cinemaObject, A));
                        cinemaObject.AddScene(new Wait(cinemaObject, 2f));
                        cinemaObject.AddScene(new FadeOut(cinemaObject, 1f));
                        // count++ reads the current index and then advances it, so memories
                        // completed in any order show reflections 0, 1 and 2 in sequence.
                        cinemaObject.AddScene(new Monologue(cinemaObject, .05f, reflections[count++]));
                        cinemaObject.AddScene(new Wait(cinemaObject, 1f));
                        ReadyCheck();
                        cinemaObject.AddScene(this);
                        cinemaObject.AdvanceScene();
                        // Set only after the chain is queued, so this press still takes the
                        // completion path; later A presses take the witnessed branch.
                        witnessedA = true;
                    }
                    // tint comes from ButtonPressed, or was zeroed on completion, so the overlay
                    // thins with every press.
                    game.FadeColor = tint;
                }
                else
                {
                    // First press of a different unwitnessed button: it counts a switch and shows
                    // the memory at blur 400 with a half-transparent tint. It also mutes the new
                    // song so that later presses raise it.
                    switchCounter++;
                    lastButtonPressed = A;
                    game.SetEmoText("feels like fun", Color.LimeGreen);
                    game.RoomTeleport(2);
                    tint = Color.LimeGreen;
                    tint.A = 128;
                    blur.X = 400;
                    game.SetRoomBlur(blur);
                    game.FadeColor = tint;
                    game.SetVolume(0f);
                    game.PlaySong("forest");
                }
            }
            if (B.Status() == ButtonAction.Pressed)
            {
                game.SetThoughtText("");
                if (witnessedB)
                {
                    lastButtonPressed = B;
                    game.RoomTeleport(6);
                    tint = Color.Red;
                    tint.A = 128;
                    game.FadeColor = tint;
                }
                else if (lastButtonPressed == B)
                {
                    ButtonPressed(game);
                    if (blur.X <= blurThreshold)
                    {
                        switchCounter = 0;
                        game.SetVolume(1f);
                        blur.X = 0;
                        game.SetRoomBlur(blur);
                        tint.A = 0;
                        cinemaObject.AddScene(new Thought(cinemaObject, .05f, B, "Me and momma sitting in the rain..."));
                        cinemaObject.AddScene(new WaitForAnyInput(cinemaObject, B));
                        cinemaObject.AddScene(new Thought(cinemaObject, .05f, B, "I'll always remember this day.."));
                        cinemaObject.AddScene(new WaitForAnyInput(cinemaObject, B));
                        cinemaObject.AddScene(new Thought(cinemaObject, .05f, B, "I love her sooo much."));
                        cinemaObject.AddScene(new WaitForAnyInput(cinemaObject, B));
                        cinemaObject.AddScene(new Wait(cinemaObject, 2f));
                        cinemaObject.AddScene(new FadeOut(cinemaObject, 1f));
                        cinemaObject.AddScene(new Monologue(cinemaObject, .05f, reflections[count++]));
                        cinemaObject.AddScene(new Wait(cinemaObject, 1f));
                        ReadyCheck();
                        cinemaObject.AddScene(this);
                        cinemaObject.AdvanceScene();
                        witnessedB = true;
                    }
                    game.FadeColor = tint;
                }
                else
                {
                    switchCounter++;
                    lastButtonPressed = B;
                    game.SetEmoText("a hug in rain", Color.Red);
                    game.RoomTeleport(3);
                    tint = Color.Red;
                    tint.A = 128;
                    blur.X = 400;
                    game.SetRoomBlur(blur);
                    game.FadeColor = tint;
                    game.SetVolume(0f);
                    game.PlaySong("spirit");
                }
            }
            if (Y.Status() == ButtonAction.Pressed)
            {
                game.SetThoughtText("");
                if (witnessedY)
                {
                    lastButtonPressed = Y;
                    game.RoomTeleport(6);
                    tint = Color.Yellow;
                    tint.A = 128;
                    game.FadeColor = tint;
                }
                else if (lastButtonPressed == Y)
                {
                    ButtonPressed(game);
                    if (blur.X <= blurThreshold)
                    {
                        switchCounter = 0;
                        game.SetVolume(1f);
                        blur.X = 0;
                        game.SetRoomBlur(blur);
                        tint.A = 0;
                        cinemaObject.AddScene(new Thought(cinemaObject, .05f, Y, "When Sami and I met..."));
                        cinemaObject.AddScene(new WaitForAnyInput(cinemaObject, Y));
                        cinemaObject.AddScene(new Thought(cinemaObject, .05f, Y, "She's my best friend, ever.."));
                        cinemaObject.AddScene(new WaitForAnyInput(cinemaObject, Y));
                        cinemaObject.AddScene(new Thought(cinemaObject, .05f, Y, "If she were human, she'd be my girlfriend."));
                        cinemaObject.AddScene(new WaitForAnyInput(cinemaObject, Y));
                        cinemaObject.AddScene(new Wait(cinemaObject, 2f));
                        cinemaObject.AddScene(new FadeOut(cinemaObject, 1f));
                        cinemaObject.AddScene(new Monologue(cinemaObject, .05f, reflections[count++]));
                        cinemaObject.AddScene(new Wait(cinemaObject, 1f));
                        ReadyCheck();
                        cinemaObject.AddScene(this);
                        cinemaObject.AdvanceScene();
                        witnessedY = true;
                    }
                    game.FadeColor = tint;
                }
                else
                {
                    switchCounter++;
                    lastButtonPressed = Y;
                    game.SetEmoText("company of a good friend", Color.Yellow);
                    game.RoomTeleport(4);
                    tint = Color.Yellow;
                    tint.A = 128;
                    blur.X = 400;
                    game.SetRoomBlur(blur);
                    game.FadeColor = tint;
                    game.SetVolume(0f);
                    game.PlaySong("fond");
                }
            }
            if (X.Status() == ButtonAction.Pressed)
            {
                // Before all three memories are seen, X only shows the dark room with a denial;
                // switchCounter is not touched and the song keeps playing.
                if (!ready)
                {
                    lastButtonPressed = X;
                    // count stays between 0 and 2 whenever ready is false, since it reaches 3 only
                    // with the third memory, so it always indexes one of the three denials.
                    game.SetThoughtText(denials[count]);
                    game.SetEmoText("dark place, pain", Color.Cyan);
                    game.RoomTeleport(0);
                    tint = Color.Blue;
                    tint.A = 200;
                    blur.X = 300;
                    game.SetRoomBlur(blur);
                    game.FadeColor = tint;
                }
                else if (lastButtonPressed == X)
                {
                    // Sharpening the dark room works like the memories, but completing it leads to
                    // the ending instead of a reflection.
                    ButtonPressed(game);
                    if (blur.X <= blurThreshold)
                    {
                        // This chain does not re-add this scene, so once it plays the choice is
                        // left for good.
                        switchCounter = 0;
                        game.SetVolume(1f);
                        game.doorClose.Play();
                        blur.X = 0;
                        game.SetRoomBlur(blur);
                        tint.A = 0;
                        cinemaObject.AddScene(new Wait(cinemaObject, 3f));
                        cinemaObject.AddScene(new WakeUp(cinemaObject, game));
                        cinemaObject.AddScene(new Wait(cinemaObject, 3f));
                        cinemaObject.AddScene(new Thought(cinemaObject, .05f, "  "));
                        cinemaObject.AddScene(new Logo(cinemaObject, game));
                        // The prompt text depends on whether the cinema reports a controller;
                        // either way the scene waits for the Start button.
                        if (cinemaObject.hasController)
                            cinemaObject.AddScene(new Thought(cinemaObject, .05f, " Press Start "));
                        else
                            cinemaObject.AddScene(new Thought(cinemaObject, .05f, " Press Enter "));
                        cinemaObject.AddScene(new WaitForAnyInput(cinemaObject, controller.Start));
                        cinemaObject.AdvanceScene();
                    }
                    game.FadeColor = tint;
                }
                else
                {
                    // First X press while ready: the blur starts at 270 instead of 400, so fewer
                    // presses are needed than for a memory, and the music stops.
                    switchCounter++;
                    game.SetThoughtText("");
                    lastButtonPressed = X;
                    game.SetEmoText("dark place, pain", Color.Cyan);
                    game.RoomTeleport(0);
                    tint = Color.Blue;
                    tint.A = 200;
                    blur.X = 270;
                    game.StopSong();
                    game.SetRoomBlur(blur);
                    game.FadeColor = tint;
                }
            }
        }
        /// <summary>
        /// Runs after the completion's count++, so the condition first holds after the third
        /// memory. It then appends the last reflection, a NextRoom scene and the player's
        /// InBedState, ahead of this scene's re-add.
        /// </summary>
        private void ReadyCheck()
        {
            if (count >= reflections.Length - 1)
            {
                cinemaObject.AddScene(new Wait(cinemaObject, 2f));
                cinemaObject.AddScene(new Monologue(cinemaObject, .05f, reflections[count]));
                cinemaObject.AddScene(new NextRoom(cinemaObject, 0));
                cinemaObject.AddScene(new SetEntityNextState(cinemaObject, tempPlayer, "InBedState"));
            }
        }

        /// <summary>
        /// Reads the current fade color rather than the stored tint, so the fading since the last
        /// press is kept; e.g. blur 400 drops to 360 and currentVol becomes 1 - 360/400 = 0.1.
        /// </summary>
        private void ButtonPressed(SleepGame game)
        {
            tint = game.FadeColor;
            if (tint.A >= alphaSubtractor)
                tint.A -= alphaSubtractor;
            else
                tint.A = 0;
            blur.X -= blurSubtractor;
            game.SetRoomBlur(blur);
            currentVol = 1f - blur.X / 400f;
        }
    }
}
