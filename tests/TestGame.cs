using System;
using System.Collections.Generic;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;
using sleep;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Sleep.Tests
{
    /// <summary>
    /// The real SleepGame, started once and then stepped a frame at a time at 60 updates a second,
    /// with keys held through MonoGame's own keyboard state. As MonoGame does when drawing is slow,
    /// it draws every fourth frame with the time of the four.
    /// </summary>
    public class TestGame : SleepGame
    {
        static readonly MethodInfo setKeys = typeof(Keyboard).GetMethod("SetKeys", BindingFlags.Static | BindingFlags.NonPublic);
        static readonly TimeSpan frame = TimeSpan.FromTicks(TimeSpan.TicksPerSecond / 60);
        const int FramesPerDraw = 4;
        TimeSpan total;
        int stepped;

        public TestGame()
        {
            Hold();
            RunOneFrame();
        }

        public void Hold(params Keys[] keys)
        {
            setKeys.Invoke(null, new object[] { new List<Keys>(keys) });
        }

        public void Step(int frames = 1)
        {
            for (int i = 0; i < frames; i++)
            {
                total += frame;
                Update(new GameTime(total, frame));
                if (++stepped % FramesPerDraw == 0)
                {
                    Draw(new GameTime(total, TimeSpan.FromTicks(frame.Ticks * FramesPerDraw)));
                    GraphicsDevice.Present();
                }
            }
        }

        /// <summary>
        /// Holds the keys for one frame and lets go on the next.
        /// </summary>
        public void Tap(params Keys[] keys)
        {
            Hold(keys);
            Step();
            Hold();
            Step();
        }

        /// <summary>
        /// Steps until the game's state is of the named type, for at most the given frames.
        /// </summary>
        public bool StepUntil(Func<bool> done, int maxFrames = 1200)
        {
            for (int i = 0; i < maxFrames && !done(); i++)
                Step();
            return done();
        }


        /// <summary>
        /// Plays the intro as a keyboard player does, up to "Something please happen...".
        /// </summary>
        public void PlayIntroToFaceButtons()
        {
            Assert.True(StepUntil(() => StateName == "WaitForAnyInput"));
            Tap(Keys.Enter);
            Assert.True(StepUntil(() => StateName == "MenuCinema", 10));
            Tap(Keys.Back);
            Assert.True(StepUntil(() => StateName == "PauseCinema", 10));
            Tap(Keys.Enter);
            Assert.True(StepUntil(() => StateName == "WaitForSingleInput"));
            Hold(Keys.Space);
            Assert.True(StepUntil(() => StateName == "EyesClose"));
            Hold();
            Assert.True(StepUntil(() => StateName == "WaitForFaceButtonInput", 3000));
        }

        /// <summary>
        /// Starts play as the end of the hub does: the hero in bed in Home room 0, then gameplay.
        /// </summary>
        public void StartPlay()
        {
            NextRoom(0);
            Hero.CurrentState = new InBedState(Hero);
            // Logo starts the theme before play, and the song decides whether the hero may sleep.
            PlaySong("theme");
            cinema.Gameplay();
            Step();
        }

        /// <summary>
        /// Taps a key until the state is of the named type.
        /// </summary>
        public bool TapUntil(Keys key, string state, int maxTaps = 40)
        {
            for (int i = 0; i < maxTaps && StateName != state; i++)
                Tap(key);
            return StateName == state;
        }

        /// <summary>
        /// Reads a private field of the game's own objects, from the class that declares it.
        /// </summary>
        public static T Get<T>(object o, string name)
        {
            for (Type t = o.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                if (f != null)
                    return (T)f.GetValue(o);
            }
            throw new MissingFieldException(o.GetType().Name, name);
        }

        /// <summary>
        /// Starts play and walks out through the bedroom door to the Overworld's first room, as a
        /// player does.
        /// </summary>
        public void EnterOverworld()
        {
            StartPlay();
            Hold(Keys.Space);
            Assert.True(StepUntil(() => Entity.GetType(Hero.CurrentState) == "JumpState", 120));
            Hold(Keys.A);
            Assert.True(StepUntil(() => Hero.Position.X < 110, 300));
            Hold();
            Step(20);
            // Standing at the door does nothing until Y is pressed.
            Assert.Same(gameplay, CurrentState);
            Tap(Keys.I);
            Assert.Equal("FadeOut", StateName);
            Assert.True(StepUntil(() => CurrentState == gameplay && Hero.CurrentRoom.roomName == "Room00"
                && Get<Zone>(Hero.CurrentRoom, "parent").zoneName == ZoneName.Overworld, 300));
        }

        public string StateName { get { return Entity.GetType(CurrentState); } }

        public HUD Hud { get { return (HUD)typeof(SleepGame).GetField("hud", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(this); } }

        public Player Hero { get { return ReturnPlayer(); } }
    }
}
