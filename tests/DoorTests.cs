using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;
using sleep;

namespace Sleep.Tests
{
    public class DoorTests
    {
        static ZoneName Zone(TestGame game) { return TestGame.Get<Zone>(game.Hero.CurrentRoom, "parent").zoneName; }

        [Fact]
        public void YAtADoorFadesToItsRoomAndAnAutomaticDoorOpensByWalkingIn()
        {
            using (TestGame game = new TestGame())
            {
                game.StartPlay();
                game.Hold(Keys.Space);
                Assert.True(game.StepUntil(() => Entity.GetType(game.Hero.CurrentState) == "JumpState", 120));
                game.Hold(Keys.A);
                Assert.True(game.StepUntil(() => game.Hero.Position.X < 110, 300));
                game.Hold();
                game.Step(20);
                // Standing at the door does nothing until Y is pressed.
                Assert.Same(game.gameplay, game.CurrentState);
                game.Tap(Keys.I);
                Assert.Equal("FadeOut", game.StateName);
                Assert.True(game.StepUntil(() => game.StateName == "FadeIn", 120));
                Assert.Equal(ZoneName.Overworld, Zone(game));
                Assert.Equal("Room00", game.Hero.CurrentRoom.roomName);
                // The arriving door is door 0 of the Overworld's first room, near its left wall.
                Assert.InRange(game.Hero.Position.X, 40, 90);
                Assert.True(game.StepUntil(() => game.CurrentState == game.gameplay, 60));
                Assert.Equal(Color.Transparent, game.FadeColor);

                // The automatic door at the right of the next room fires on touch.
                game.Hero.Reset(new Vector2(853 + 740, 441));
                game.Hold(Keys.D);
                Assert.True(game.StepUntil(() => game.StateName == "FadeOut", 240));
                game.Hold();
                Assert.True(game.StepUntil(() => game.CurrentState == game.gameplay, 240));
                Assert.Equal("Room02", game.Hero.CurrentRoom.roomName);
            }
        }
    }
}
