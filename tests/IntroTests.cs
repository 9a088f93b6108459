/*
 * Checks the opening. The back buffer must be 853×480. The start prompt leads to the menu and
 * pause cinemas, and holding A (Space) drives the car off the left edge until the eyes close
 * through six animation strips. A coloured fade then leads to the face-button prompt. The second
 * test checks that each face button shows its word once and that the hub's Branch follows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;
using sleep;

namespace Sleep.Tests
{
    public class IntroTests
    {
        [Fact]
        public void HoldingADrivesTheCarUntilItExplodesThenTheMonologuesPlay()
        {
            using (TestGame game = new TestGame())
            {
                Assert.Equal(853, game.GraphicsDevice.PresentationParameters.BackBufferWidth);
                Assert.Equal(480, game.GraphicsDevice.PresentationParameters.BackBufferHeight);
                Assert.True(game.StepUntil(() => game.StateName == "WaitForAnyInput"));
                Assert.EndsWith("with only the keyboard.", game.Hud.thoughtText);
                game.Tap(Keys.Enter);
                // Enter at the first prompt opens the menu cinema within 10 steps; Back there
                // pauses it.
                Assert.True(game.StepUntil(() => game.StateName == "MenuCinema", 10));
                game.Tap(Keys.Back);
                Assert.True(game.StepUntil(() => game.StateName == "PauseCinema", 10));
                // Sixty steps in PauseCinema show it holds until Enter is pressed.
                game.Step(60);
                Assert.Equal("PauseCinema", game.StateName);
                game.Tap(Keys.Enter);
                Assert.True(game.StepUntil(() => game.StateName == "WaitForSingleInput"));
                Assert.Equal("Room01", game.Hero.CurrentRoom.roomName);
                // Without A the car only idles back toward the left edge.
                game.Step(30);
                // After 30 steps with no input the car still sits at x 800.
                Assert.Equal(800, game.carPosition.X);
                game.Hold(Keys.Space);
                Assert.True(game.StepUntil(() => game.StateName == "EyesClose"));
                // Holding A drives the car past x −900 before the eyes close, and the hero is then
                // in Room06.
                Assert.True(game.carPosition.X < -900);
                Assert.Equal("Room06", game.Hero.CurrentRoom.roomName);
                game.Hold();
                // The eyes close through all six strips in turn.
                CinemaState eyes = game.CurrentState;
                Animation[] strips = TestGame.Get<Animation[]>(eyes, "animationSet");
                List<int> shown = new List<int>();
                // Records, each step for up to 600 steps while the EyesClose cinema lasts, which
                // entry of animationSet is current. Distinct keeps first-seen order, so equality
                // with 0..5 means every strip showed, in order.
                for (int i = 0; i < 600 && game.CurrentState == eyes; i++)
                {
                    shown.Add(Array.IndexOf(strips, TestGame.Get<AnimationPlayer>(eyes, "sprite").CurrentAnimation));
                    game.Step();
                }
                Assert.Equal(new[] { 0, 1, 2, 3, 4, 5 }, shown.Distinct());
                Assert.True(game.StepUntil(() => game.StateName == "QuickFade"));
                game.Step();
                // On the first QuickFade step the fade is greenish, with G above 100 and R at 0.
                Assert.True(game.FadeColor.G > 100 && game.FadeColor.R == 0);
                Assert.True(game.StepUntil(() => game.StateName == "WaitForFaceButtonInput", 3000));
                Assert.EndsWith("Something please happen...", game.Hud.thoughtText);
            }
        }

        [Fact]
        public void EachFaceButtonIsDiscoveredOnceThenTheHubIsQueued()
        {
            using (TestGame game = new TestGame())
            {
                game.PlayIntroToFaceButtons();
                game.Tap(Keys.J);
                // Pressing X after the face-button prompt starts a blue fade (B above 200, R and G
                // 0) before DiscoverButtons.
                Assert.True(game.FadeColor.B > 200 && game.FadeColor.R == 0 && game.FadeColor.G == 0);
                Assert.True(game.StepUntil(() => game.StateName == "DiscoverButtons"));
                // Words and keys pair by index: Space shows "escape", L "hug", J "hurt" and I
                // "help".
                string[] words = { "escape", "hug", "hurt", "help" };
                Keys[] keys = { Keys.Space, Keys.L, Keys.J, Keys.I };
                for (int i = 0; i < keys.Length; i++)
                {
                    // Input counts once the fade to black has finished.
                    Assert.True(game.StepUntil(() => game.FadeColor == Color.Black));
                    // One step after black lets the game see the fade as finished before the
                    // press.
                    game.Step();
                    game.Tap(keys[i]);
                    Assert.Equal(words[i], game.Hud.emoText);
                    Assert.Equal("Monologue", game.StateName);
                    Assert.True(game.StepUntil(() => game.StateName == "DiscoverButtons"));
                    if (i == 0)
                    {
                        // A second press of a found button only shows its word again.
                        Assert.True(game.StepUntil(() => game.FadeColor == Color.Black));
                        game.Step();
                        game.Tap(keys[0]);
                        // The repeat press of Space shows its word again but stays in
                        // DiscoverButtons, with no monologue.
                        Assert.Equal("DiscoverButtons", game.StateName);
                    }
                }
                // Once all four buttons are found, the hub's Branch follows within 2000 steps.
                Assert.True(game.StepUntil(() => game.StateName == "Branch", 2000));
            }
        }
    }
}
