using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;
using sleep;

namespace Sleep.Tests
{
    public class DoorTests
    {
        [Fact]
        public void YAtADoorFadesToItsRoomAndAnAutomaticDoorOpensByWalkingIn()
        {
            using (TestGame game = new TestGame())
            {
                game.EnterOverworld();
                // The arriving door is door 0 of the Overworld's first room, near its left wall.
                Assert.InRange(game.Hero.Position.X, 40, 90);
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
