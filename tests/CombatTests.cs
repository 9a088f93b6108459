using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Xunit;
using sleep;

namespace Sleep.Tests
{
    public class CombatTests
    {
        [Fact]
        public void EnemiesHurtTheHeroAndTheSlashKillsThemIntoAHealthPickup()
        {
            using (TestGame game = new TestGame())
            {
                game.EnterOverworld();
                Player hero = game.Hero;
                hero.Reset(new Vector2(853 + 450, 441));
                Assert.True(game.StepUntil(() => hero.currentHealth < 100, 400));
                Assert.Equal(92, hero.currentHealth);
                Assert.Equal("KnockBackState", Entity.GetType(hero.CurrentState));
                game.Step();
                Assert.Equal(Color.Red, hero.sprite.RenderColor);
                Assert.True(game.StepUntil(() => Entity.GetType(hero.CurrentState) == "IdleState", 120));

                List<Entity> enemies = hero.CurrentRoom.RetrieveRoomEntitys().Where(e => Entity.GetType(e) == "Enemy").ToList();
                Entity enemy = enemies.OrderBy(e => System.Math.Abs(e.Position.X - hero.Position.X)).First();
                Assert.True(game.StepUntil(() => Entity.GetType(enemy.CurrentState) == "WalkState", 120));

                // X opens the hurt sphere, which knocks a touching enemy away.
                hero.Reset(enemy.Position + new Vector2(enemy.Position.X > 1220 ? -40 : 40, 0));
                game.Hold(Keys.J);
                game.Step();
                Assert.Equal("KnockBackState", Entity.GetType(enemy.CurrentState));
                game.Hold();
                Assert.True(game.StepUntil(() => Entity.GetType(enemy.CurrentState) == "WalkState", 120));
                // The item scene that a touch on the way may have started has to end first.
                Assert.True(game.StepUntil(() => game.CurrentState == game.gameplay, 600));
                game.Step(60);

                // Out of the sphere's reach, letting go of X swings the slash to the side faced.
                // The side is picked away from the item on the left and the automatic door on the right.
                bool fromLeft = enemy.Position.X > 1220;
                hero.Reset(enemy.Position + new Vector2(fromLeft ? -120 : 120, 0));
                hero.flip = fromLeft ? SpriteEffects.FlipHorizontally : SpriteEffects.None;
                game.Tap(Keys.J);
                Assert.False(enemy.IsActive);
                // The sphere's own slash may have felled the other enemy too: take the pickup here.
                PickUp pickUp = TestGame.Get<ItemManager>(TestGame.Get<Zone>(hero.CurrentRoom, "parent"), "im").items
                    .Where(p => p.IsActive).OrderBy(p => Vector2.Distance(p.Position, hero.Position)).First();

                hero.Reset(pickUp.Position);
                Assert.True(game.StepUntil(() => !pickUp.IsActive, 10));
                Assert.Equal(100, hero.currentHealth);
            }
        }

        [Fact]
        public void TheSphereRestsAfterUseAndTheSlashPlaysWholeWhereTheHeroAims()
        {
            using (TestGame game = new TestGame())
            {
                game.StartPlay();
                Player hero = game.Hero;
                game.Hold(Keys.Space);
                Assert.True(game.StepUntil(() => Entity.GetType(hero.CurrentState) == "JumpState", 120));
                game.Hold();
                Assert.True(game.StepUntil(() => Entity.GetType(hero.CurrentState) == "IdleState", 120));
                Sphere hurt = TestGame.Get<Sphere>(hero, "hurt");
                HurtAttack attack = TestGame.Get<HurtAttack>(hero, "attack");

                // The sphere shows for 400 ms, then rests for 500 ms before X opens it again.
                game.Tap(Keys.J);
                Assert.True(hurt.IsActive);
                Assert.True(game.StepUntil(() => !hurt.IsActive, 30));
                game.Step(2);
                game.Tap(Keys.J);
                Assert.False(hurt.IsActive);
                game.Step(30);
                game.Tap(Keys.J);
                Assert.True(hurt.IsActive);

                // The slash plays to its last frame; aimed up, it strikes with the upright box.
                Assert.True(game.StepUntil(() => attack.IsActive && attack.sprite.FrameIndex == 5, 60));
                Assert.True(game.StepUntil(() => !attack.IsActive, 10));
                game.Hold(Keys.W, Keys.J);
                game.Step();
                game.Hold(Keys.W);
                game.Step();
                Assert.True(attack.IsActive);
                Assert.Equal(114, attack.localBounds.Height);
            }
        }
    }
}
