using Microsoft.Xna.Framework.Input;
using Xunit;
using sleep;

namespace Sleep.Tests
{
    public class IntroTests
    {
        [Fact]
        public void StartTypesTheKeyboardNoticeAndEnterShowsHelp()
        {
            using (TestGame game = new TestGame())
            {
                Assert.Equal(853, game.GraphicsDevice.PresentationParameters.BackBufferWidth);
                Assert.Equal(480, game.GraphicsDevice.PresentationParameters.BackBufferHeight);
                Assert.False(game.cinema.hasController);
                Assert.True(game.StepUntil(() => game.StateName == "WaitForAnyInput"));
                Assert.EndsWith("with only the keyboard.", game.Hud.thoughtText);
                game.Tap(Keys.Enter);
                Assert.True(game.StepUntil(() => game.StateName == "MenuCinema", 10));
            }
        }
    }
}
