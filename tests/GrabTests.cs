/*
 * Checks grabbing and throwing the ball with B (the L key). Facing the ball, a B press hugs it
 * into GrabbedState. A second B with D held throws it up and to the right. With his back to the
 * ball, the hero throws it at once toward the side he faces.
 */
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Xunit;
using sleep;

namespace Sleep.Tests
{
    public class GrabTests
    {
        [Fact]
        public void BGrabsTheBallInFrontAndThrowsItWhereTheKeysPoint()
        {
            using (TestGame game = new TestGame())
            {
                game.EnterOverworld();
                Player hero = game.Hero;
                Entity ball = hero.CurrentRoom.RetrieveRoomEntitys().Single(e => Entity.GetType(e) == "Ball");
                // Waits for the ball to settle on the ground so its position is stable before the
                // hero is placed beside it.
                Assert.True(game.StepUntil(() => Entity.GetType(ball.CurrentState) == "IdleState" && ball.hasTouchedGround, 120));

                // Facing the ball: it is held.
                hero.Reset(ball.Position + new Vector2(60, 0));
                // SpriteEffects.None makes the hero face left, toward a ball 60 px to his left.
                hero.flip = SpriteEffects.None;
                game.Hold(Keys.L);
                game.Step(5);
                // The hug sphere is active while B is held.
                Assert.True(TestGame.Get<HugSphere>(hero, "hugs").IsActive);
                game.Hold();
                game.Step();
                // The grab takes effect once B is released and one more step runs.
                Assert.Equal("GrabbedState", Entity.GetType(ball.CurrentState));
                game.Step(10);
                // A held ball sits 35 to 45 px in front of the hero, on his left.
                Assert.InRange(ball.Position.X, hero.Position.X - 45, hero.Position.X - 35);

                // B again throws it, steered right by D.
                game.Hold(Keys.D, Keys.L);
                game.Step();
                game.Hold();
                Assert.Equal("ThrownState", Entity.GetType(ball.CurrentState));
                game.Step();
                // One step after the throw, the ball moves right (positive X) and up (negative Y).
                Assert.True(ball.Velocity.X > 0 && ball.Velocity.Y < 0);
                Assert.True(game.StepUntil(() => Entity.GetType(ball.CurrentState) == "IdleState", 120));

                // With its back to the ball, the hero throws it straight away, over to the side faced.
                game.Step(60);
                hero.Reset(ball.Position + new Vector2(-60, 0));
                hero.flip = SpriteEffects.None;
                game.Hold(Keys.L);
                game.Step(5);
                game.Hold();
                game.Step();
                Assert.Equal("ThrownState", Entity.GetType(ball.CurrentState));
                game.Step();
                // With the ball behind him, the throw goes left, the way he faces, not toward the
                // ball.
                Assert.True(ball.Velocity.X < 0);
            }
        }
    }
}
