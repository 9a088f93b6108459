/*
 * Checks the hero's teleport. LB (Q) marks his spot, and RB (E) puts him back within 2 px of it
 * while leaving the gravity well where he left from. Holding LT (LeftShift) turns on pixel mode
 * with a faint sprite, and letting go restores white in one step.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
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
                // Thirty steps of walking right take him more than 50 px from the mark, so the
                // return is visible.
                Assert.True(hero.Position.X > point.X + 50);

                // The well stands where the hero left from.
                Vector2 left = hero.Position;
                game.Tap(Keys.E);
                Assert.InRange(hero.Position.X, point.X - 2, point.X + 2);
                Assert.InRange(TestGame.Get<GravityWell>(hero, "gravWell").Position.X, left.X - 2, left.X + 2);

                game.Hold(Keys.LeftShift);
                game.Step(10);
                Assert.True(TestGame.Get<bool>(hero, "pixelMode"));
                // In pixel mode the sprite's alpha is 80.
                Assert.Equal(80, hero.sprite.RenderColor.A);
                game.Hold();
                game.Step();
                Assert.False(TestGame.Get<bool>(hero, "pixelMode"));
                // One step after release, the render colour is back to plain white.
                Assert.Equal(Color.White, hero.sprite.RenderColor);
            }
        }
    }
}
