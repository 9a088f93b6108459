/*
 * Checks the hero's basic moves in play. Getting out of bed takes a held A. One held press walks,
 * while a second press soon after runs. A jump rises and lands back on the same floor, and walking
 * stops at the room's left wall. In the Overworld, down with jump drops through a cloud and the
 * camera follows into the next room.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;
using sleep;

namespace Sleep.Tests
{
    public class MovingTests
    {
        static string State(TestGame game) { return Entity.GetType(game.Hero.CurrentState); }

        [Fact]
        public void TheHeroGetsUpWalksRunsJumpsAndStopsAtWalls()
        {
            using (TestGame game = new TestGame())
            {
                game.StartPlay();
                Assert.Equal("InBedState", State(game));
                game.Hold(Keys.Space);
                // Thirty steps of held A keep the hero in bed and show a thought; he rises within
                // 60 more.
                game.Step(30);
                Assert.Equal("InBedState", State(game));
                Assert.Equal("I wanna get up", game.Hud.emoText);
                Assert.True(game.StepUntil(() => State(game) == "JumpState", 60));
                game.Hold();
                Assert.True(game.StepUntil(() => State(game) == "IdleState", 120));

                // One press held walks: only a second press within 300 ms runs.
                game.Hold(Keys.A);
                game.Step(5);
                // Five steps into a walk, horizontal speed is between −200 and −100.
                Assert.InRange(game.Hero.Velocity.X, -200, -100);
                game.Step(25);
                Assert.Equal("WalkState", State(game));
                Assert.True(game.Hero.Position.X < 680);
                game.Hold();
                game.Step(30);
                // The tap and the hold give the second press that turns walking into RunState.
                game.Tap(Keys.D);
                game.Hold(Keys.D);
                game.Step(10);
                Assert.Equal("RunState", State(game));
                game.Hold();
                game.Step(30);
                // The floor height is taken after 30 idle steps, once the hero is at rest.
                float floor = game.Hero.Position.Y;

                game.Hold(Keys.Space);
                game.Step(10);
                Assert.Equal("JumpState", State(game));
                // Ten steps of held jump lift the hero more than 40 px above the floor.
                Assert.True(game.Hero.Position.Y < floor - 40);
                game.Hold();
                Assert.True(game.StepUntil(() => State(game) == "IdleState", 120));
                // Landing returns him to within 2 px of that floor.
                Assert.InRange(game.Hero.Position.Y, floor - 2, floor + 2);

                game.Hold(Keys.A);
                // Two hundred forty steps of walking left end against the left wall, with x 20 to
                // 60 and y 430 to 450.
                game.Step(240);
                Assert.InRange(game.Hero.Position.X, 20, 60);
                Assert.InRange(game.Hero.Position.Y, 430, 450);
            }
        }

        [Fact]
        public void DownWithJumpDropsThroughACloudAndTheCameraFollows()
        {
            using (TestGame game = new TestGame())
            {
                game.EnterOverworld();
                // Dropped at (725, 300), the hero lands on a cloud at y 325 to 340.
                game.Hero.Reset(new Vector2(725, 300));
                Assert.True(game.StepUntil(() => State(game) == "IdleState", 120));
                Assert.InRange(game.Hero.Position.Y, 325, 340);
                // Jump is held while dropping: letting go makes the cloud solid again.
                game.Hold(Keys.S, Keys.Space);
                Assert.True(game.StepUntil(() => game.Hero.Position.Y > 430, 120));
                game.Hold();

                game.Hold(Keys.D);
                Assert.True(game.StepUntil(() => game.Hero.CurrentRoom.roomName == "Room01", 240));
                game.Step(30);
                // Thirty steps after entering Room01, the camera's x has moved past 800.
                Assert.True(game.camera.GetPosition().X > 800);
            }
        }
    }
}
