/*
 * Checks that Start (Enter) pauses gameplay and the playing song, then resumes both. Back opens
 * the menu through EyesClose, and a second Back returns to gameplay through EyesOpen. The second
 * test sets the pad back button's private wasPressed by reflection and checks that one step polls
 * it into Released.
 */
using System.Reflection;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Xunit;
using sleep;

namespace Sleep.Tests
{
    public class PauseTests
    {
        [Fact]
        public void StartPausesAndResumesAndBackOpensAndClosesTheHelpScreen()
        {
            using (TestGame game = new TestGame())
            {
                game.StartPlay();
                // A song is started so the media player's state can show the pause.
                game.PlaySong("theme");
                game.Step(10);
                game.Tap(Keys.Enter);
                Assert.Same(game.pause, game.CurrentState);
                Assert.Equal(MediaState.Paused, MediaPlayer.State);
                // Thirty steps in pause must not leave it.
                game.Step(30);
                Assert.Same(game.pause, game.CurrentState);
                game.Tap(Keys.Enter);
                Assert.Same(game.gameplay, game.CurrentState);
                Assert.Equal(MediaState.Playing, MediaPlayer.State);

                game.Tap(Keys.Back);
                Assert.Equal("EyesClose", game.StateName);
                // After EyesClose the menu state arrives within 300 steps.
                Assert.True(game.StepUntil(() => game.CurrentState == game.menu, 300));
                game.Tap(Keys.Back);
                Assert.Equal("EyesOpen", game.StateName);
                Assert.True(game.StepUntil(() => game.CurrentState == game.gameplay, 300));
            }
        }

        [Fact]
        public void ThePadBackButtonIsPolledEachFrame()
        {
            using (TestGame game = new TestGame())
            {
                // A button let go since the last poll reports Released once it is polled; there is
                // no pad here to press it.
                Button back = (Button)typeof(SleepGame).GetField("backButton", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(game);
                // Setting wasPressed by hand makes the button look pressed at the last poll, since
                // no pad is attached.
                typeof(Button).GetField("wasPressed", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(back, true);
                game.Step();
                // One step's poll turns that earlier press into Released.
                Assert.Equal(ButtonAction.Released, back.Status());
            }
        }
    }
}
