/*
 * Plays the hub after the face-button intro. Each memory room opens blurred, is cleared by
 * repeated presses of its button, and then shows three thoughts before the hub Branch returns. X
 * at the Branch refuses to end the hub until all three memories are seen, and then runs the
 * wake-up sequence into gameplay with the hero in bed and awake.
 */
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;
using sleep;

namespace Sleep.Tests
{
    public class HubTests
    {
        /// <summary>
        /// Reads the private "bgs" array of the hero's room and the private "blur" vector of its
        /// first background by reflection, and returns the blur's X.
        /// </summary>
        static float RoomBlur(TestGame game)
        {
            Background[] bgs = (Background[])typeof(Room).GetField("bgs", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(game.Hero.CurrentRoom);
            return ((Vector2)typeof(Background).GetField("blur", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(bgs[0])).X;
        }

        /// <summary>
        /// Opens a memory, presses its button until the blur clears, and reads its thoughts.
        /// </summary>
        static void Remember(TestGame game, Keys key, string room, string firstThought)
        {
            // The first tap only opens the memory room, which starts fully blurred at 400.
            game.Tap(key);
            Assert.Equal(room, game.Hero.CurrentRoom.roomName);
            Assert.Equal(400, RoomBlur(game));
            // Each later tap of the same key reduces the blur; TapUntil keeps tapping until the
            // "Thought" state, by which time the blur is exactly 0.
            game.Tap(key);
            Assert.True(RoomBlur(game) < 400);
            Assert.True(game.TapUntil(key, "Thought"));
            Assert.Equal(0, RoomBlur(game));
            // Three thoughts follow; each waits for WaitForAnyInput, and only the first one's text
            // is checked.
            for (int i = 0; i < 3; i++)
            {
                Assert.True(game.StepUntil(() => game.StateName == "WaitForAnyInput"));
                if (i == 0)
                    Assert.Equal(firstThought, game.Hud.emoText);
                game.Tap(key);
            }
            Assert.True(game.StepUntil(() => game.StateName == "Branch", 2000));
        }

        [Fact]
        public void MemoriesClearAndXWakesTheHeroInBedAfterAllThree()
        {
            using (TestGame game = new TestGame())
            {
                game.PlayIntroToFaceButtons();
                game.Tap(Keys.J);
                Assert.True(game.StepUntil(() => game.StateName == "DiscoverButtons"));
                foreach (Keys key in new[] { Keys.Space, Keys.L, Keys.J, Keys.I })
                {
                    Assert.True(game.StepUntil(() => game.FadeColor == Color.Black));
                    game.Step();
                    game.Tap(key);
                    Assert.True(game.StepUntil(() => game.StateName == "DiscoverButtons"));
                }
                Assert.True(game.StepUntil(() => game.StateName == "Branch", 2000));

                // X right after the discovery gives a refusal thought and no dream.
                game.Tap(Keys.J);
                Assert.Equal("no, that still scares me.", game.Hud.thoughtText);
                Remember(game, Keys.Space, "Room02", "I love video games...");
                // After one memory the refusal changes wording but the hub still goes on.
                game.Tap(Keys.J);
                Assert.Equal("No, I'm not ready yet.", game.Hud.thoughtText);
                Remember(game, Keys.L, "Room03", "Me and momma sitting in the rain...");
                Remember(game, Keys.I, "Room04", "When Sami and I met...");

                // After the third memory, tapping X reaches the "Wait" cinema that ends the hub.
                Assert.True(game.TapUntil(Keys.J, "Wait"));
                Assert.True(game.StepUntil(() => game.Hud.emoText == "I just had the strangest dream.", 600));
                Assert.True(game.StepUntil(() => game.StateName == "Logo", 2000));
                Assert.True(game.StepUntil(() => game.StateName == "WaitForAnyInput", 2000));
                Assert.Equal(" Press Enter ", game.Hud.emoText);
                game.Tap(Keys.Enter);
                Assert.Same(game.gameplay, game.CurrentState);
                Assert.Equal("InBedState", Entity.GetType(game.Hero.CurrentState));
                // The hero is back in bed but not asleep, and active.
                Assert.False(((InBedState)game.Hero.CurrentState).asleep);
                Assert.True(game.Hero.IsActive);
            }
        }
    }
}
