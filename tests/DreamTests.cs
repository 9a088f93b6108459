using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Xunit;
using sleep;

namespace Sleep.Tests
{
    public class DreamTests
    {
        /// <summary>
        /// Gives the type name of an entity's current state, so states are compared as strings such
        /// as "IdleState".
        /// </summary>
        static string State(Entity e) { return Entity.GetType(e.CurrentState); }
        /// <summary>
        /// Reads the zone that owns the hero's room through the room's "parent" member.
        /// </summary>
        static ZoneName Zone(TestGame game) { return TestGame.Get<Zone>(game.Hero.CurrentRoom, "parent").zoneName; }

        /// <summary>
        /// Waits up to 900 steps for gameplay to resume, then checks every part of waking up. The
        /// hero must be in Home's Room00, in InBedState, at (718, 378) and at full health. The
        /// bedroom's first background must be drawn white.
        /// </summary>
        static void WakeInBed(TestGame game)
        {
            Assert.True(game.StepUntil(() => game.CurrentState == game.gameplay, 900));
            Assert.Equal(ZoneName.Home, Zone(game));
            Assert.Equal("Room00", game.Hero.CurrentRoom.roomName);
            Assert.Equal("InBedState", State(game.Hero));
            Assert.Equal(new Vector2(718, 378), game.Hero.Position);
            Assert.Equal(game.Hero.maxHealth, game.Hero.currentHealth);
            Background bedroom = TestGame.Get<Background[]>(game.Hero.CurrentRoom, "bgs")[0];
            Assert.Equal(Color.White, TestGame.Get<Color>(bedroom, "renderColor"));
        }

        [Fact]
        public void InBedTheHeroDreamsWakesWhenLostAndCannotSleepToMusic()
        {
            using (TestGame game = new TestGame())
            {
                Player hero = game.Hero;
                game.StartPlay();
                // Out of bed and back in with Y.
                game.Hold(Keys.Space);
                // Holding A in bed first shows a thought, then gets the hero up into JumpState.
                Assert.True(game.StepUntil(() => State(hero) == "JumpState", 120));
                game.Hold();
                Assert.True(game.StepUntil(() => State(hero) == "IdleState", 120));
                // Standing by the bed after getting up prompts "Get in", and a Y tap puts the hero
                // back in InBedState at once.
                Assert.Equal("Get in", game.Hud.emoText);
                game.Tap(Keys.I);
                Assert.Equal("InBedState", State(hero));

                // B in bed shows a line of its own and starts no dream.
                game.Hold(Keys.L);
                game.Step(10);
                Assert.Equal("I want my momma", game.Hud.emoText);
                game.Hold();
                game.Step(10);

                // X held: the first dream, Home room 5.
                game.Hold(Keys.J);
                // Holding X gives the "Wait" cinema within 90 steps; the dream itself loads within
                // the next 900.
                Assert.True(game.StepUntil(() => game.StateName == "Wait", 90));
                game.Hold();
                Assert.True(game.StepUntil(() => game.CurrentState == game.gameplay, 900));
                Assert.Equal(ZoneName.Home, Zone(game));
                Assert.Equal("Room05", hero.CurrentRoom.roomName);
                Assert.Equal("IdleState", State(hero));

                // Walking off the floor's end and out of the room for 2 s wakes the hero in bed.
                game.Hold(Keys.D);
                // The walk off the floor's end must close the eyes within 600 steps.
                Assert.True(game.StepUntil(() => game.StateName == "EyesClose", 600));
                game.Hold();
                WakeInBed(game);

                // Y held changes the song, and then sleep needs the music stopped.
                game.Hold(Keys.I);
                Assert.True(game.StepUntil(() => game.StateName == "NextSong", 90));
                game.Hold();
                game.Step(10);
                Assert.Equal(MediaState.Playing, MediaPlayer.State);
                game.Hold(Keys.J);
                // Holding X while music plays stops the music first, and the state stays gameplay,
                // so no dream begins.
                Assert.True(game.StepUntil(() => MediaPlayer.State != MediaState.Playing, 90));
                Assert.Same(game.gameplay, game.CurrentState);
                game.Hold();
                game.Step(5);
                Assert.Equal("I can't sleep to that music right now", game.Hud.emoText);

                // Without music the next dream is the Darkworld's room 5, with the firefly.
                game.Hold(Keys.J);
                // With the music off, the same X hold now leaves gameplay and starts a dream.
                Assert.True(game.StepUntil(() => game.CurrentState != game.gameplay, 90));
                game.Hold();
                Assert.True(game.StepUntil(() => game.CurrentState == game.gameplay, 900));
                Assert.Equal(ZoneName.Darkworld, Zone(game));
                Assert.Equal("Room05", hero.CurrentRoom.roomName);
                // The firefly is the hero's "bug" member, which this dream makes active.
                Assert.True(TestGame.Get<BugFamiliar>(hero, "bug").IsActive);
            }
        }

        [Fact]
        public void ThoughtTriggersSpeakOncePerCooldownAndTheEventTriggerPlaysTheCarBoss()
        {
            using (TestGame game = new TestGame())
            {
                game.EnterOverworld();
                Player hero = game.Hero;
                // The first InternalTrigger in the start room is the thought trigger used below.
                Trigger trigger = hero.CurrentRoom.RetrieveRoomEntitys().OfType<InternalTrigger>().First();
                hero.Reset(new Vector2(560, 441));
                game.Step(30);
                // Clearing the text first lets the wait below see the trigger's words arrive
                // fresh.
                game.Hud.SetEmoText("");
                game.Hold(Keys.D);
                // A positive timer shows the touch popped the trigger's cooldown.
                Assert.True(game.StepUntil(() => trigger.coolDownTimer > 0, 60));
                game.Hold();
                Vector2 onTrigger = hero.Position;
                Assert.True(game.StepUntil(() => game.Hud.emoText == "Time to play outside!", 60));

                // Back on it within the 5 s cooldown, the hero is not told again; after it, he is.
                game.Hold(Keys.A);
                // Twenty steps of walking left take the hero off the trigger before he is put back
                // on it.
                game.Step(20);
                game.Hold();
                game.Hud.SetEmoText("");
                hero.Reset(onTrigger);
                game.Step(60);
                // Sixty steps back on the trigger add no text, since the cooldown has not run out.
                Assert.Equal("", game.Hud.emoText);
                // Up to 300 more steps let the cooldown end, after which the same words come back.
                Assert.True(game.StepUntil(() => game.Hud.emoText == "Time to play outside!", 300));

                // The event trigger in the Overworld's start room.
                game.NextRoom(2);
                // Waits until the hero has landed in the new room, or until a scene has taken
                // over.
                Assert.True(game.StepUntil(() => game.StateName != "Gameplay" || hero.hasTouchedGround, 120));
                // The x is three 853-pixel screen widths plus 560, at floor height 441.
                hero.Reset(new Vector2(3 * 853 + 560, 441));
                game.Hold(Keys.D);
                Assert.True(game.StepUntil(() => game.StateName == "Wait", 120));
                game.Hold();
                Assert.True(game.StepUntil(() => game.StateName == "CarBossIntro", 120));
                // The world goes on during the monologue: the hero, lifted, falls on every frame.
                Assert.True(game.StepUntil(() => game.StateName == "Monologue", 600));
                // Lifting the hero 150 px lets each of the next four steps prove he keeps falling
                // while the monologue runs.
                hero.Reset(hero.Position - new Vector2(0, 150));
                for (int i = 0; i < 4; i++)
                {
                    float y = hero.Position.Y;
                    game.Step();
                    Assert.True(hero.Position.Y > y);
                }
                // The thought text can be null between lines, so it is checked before EndsWith;
                // the demo's last line is padded with spaces.
                Assert.True(game.StepUntil(() => game.Hud.thoughtText != null && game.Hud.thoughtText.EndsWith("End of Demo.           "), 3000));
                Assert.True(game.StepUntil(() => game.CurrentState == game.gameplay, 600));
            }
        }

        [Fact]
        public void AtNoHealthTheEyesCloseAndTheHeroWakesInBedAtHome()
        {
            using (TestGame game = new TestGame())
            {
                game.EnterOverworld();
                Player hero = game.Hero;
                // Sixty damage leaves gameplay running; the further 40 switches to EyesClose at
                // once, with no step in between.
                hero.TakeDamage(60);
                Assert.Same(game.gameplay, game.CurrentState);
                hero.TakeDamage(40);
                Assert.Equal("EyesClose", game.StateName);
                Assert.True(game.StepUntil(() => game.StateName == "QuickFade", 300));
                WakeInBed(game);
            }
        }
    }
}
