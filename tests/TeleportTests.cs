using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using ProjectMercury.Emitters;
using Xunit;
using sleep;

namespace Sleep.Tests
{
    public class TeleportTests
    {
        [Fact]
        public void LbSetsAPointRbReturnsThroughTheWellAndLtTurnsTheHeroToParticles()
        {
            using (TestGame game = new TestGame())
            {
                game.EnterOverworld();
                Player hero = game.Hero;
                game.Tap(Keys.Q);
                Assert.True(TestGame.Get<bool>(hero, "teleportActive"));
                Vector2 point = hero.Position;
                game.Hold(Keys.D);
                game.Step(30);
                game.Hold();
                Assert.True(hero.Position.X > point.X + 50);

                game.Tap(Keys.E);
                Assert.InRange(hero.Position.X, point.X - 2, point.X + 2);
                Emitter well = TestGame.Get<TextureEmitter>(TestGame.Get<GravityWell>(hero, "gravWell"), "textureEmitter");
                Assert.True(well.ActiveCount > 0);

                game.Hold(Keys.LeftShift);
                game.Step(10);
                Assert.True(TestGame.Get<bool>(hero, "pixelMode"));
                Assert.Equal(80, hero.sprite.RenderColor.A);
                game.Hold();
                game.Step();
                Assert.False(TestGame.Get<bool>(hero, "pixelMode"));
                Assert.True(TestGame.Get<TextureEmitter>(hero, "trail").ActiveCount > 0);
            }
        }
    }
}
