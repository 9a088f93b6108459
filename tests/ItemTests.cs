using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Xunit;
using sleep;

namespace Sleep.Tests
{
    public class ItemTests
    {
        static string State(Entity e) { return Entity.GetType(e.CurrentState); }

        [Fact]
        public void ItemsGiveTheCatTheDoubleJumpAndTheCatsAttack()
        {
            using (TestGame game = new TestGame())
            {
                game.EnterOverworld();
                Player hero = game.Hero;
                // The cat is the hero's "cat" member, hidden until the meeting.
                CatFamiliar cat = TestGame.Get<CatFamiliar>(hero, "cat");
                Zone zone = TestGame.Get<Zone>(hero.CurrentRoom, "parent");
                Assert.False(cat.IsActive);

                // Walking right meets the cat, then the double jump, whose scene holds the world.
                game.Hold(Keys.D);
                Assert.True(game.StepUntil(() => cat.IsActive, 120));
                Assert.True(hero.abilities.HasSami());
                Assert.True(game.StepUntil(() => game.StateName == "Wait", 120));
                game.Hold();
                Assert.True(game.StepUntil(() => game.StateName == "Thought", 300));
                Assert.True(game.StepUntil(() => game.Hud.emoText == "It seems like she trusts me a little more now", 300));
                // The cat scene runs Wait, then Thought, then gives gameplay back within 600
                // steps.
                Assert.True(game.StepUntil(() => game.CurrentState == game.gameplay, 600));

                // The mushroom.
                Assert.True(TestGame.Get<bool>(zone, "UseFillColor"));
                game.Hold(Keys.D);
                Assert.True(game.StepUntil(() => !TestGame.Get<bool>(zone, "UseFillColor"), 120));
                Assert.Equal("I feel funny", game.Hud.emoText);
                game.Hold();
                game.Step(30);

                // The cat follows.
                game.Hold(Keys.A);
                game.Step(40);
                game.Hold();
                // After the hero walks left, the cat must come within 160 px of him within 180
                // steps.
                Assert.True(game.StepUntil(() => System.Math.Abs(cat.Position.X - hero.Position.X) < 160, 180));

                // A jump, and once more in the air.
                game.Hold(Keys.Space);
                game.Step(10);
                // The two-step release makes the second Space a new press while airborne, which
                // gives DoubleJumpState.
                game.Hold();
                game.Step(2);
                game.Hold(Keys.Space);
                game.Step();
                Assert.Equal("DoubleJumpState", State(hero));
                game.Hold();
                Assert.True(game.StepUntil(() => State(hero) == "IdleState", 180));

                // The cat-attack item in the next room, then Y sends the cat dashing.
                hero.Reset(new Vector2(853 + 60, 441));
                game.Hold(Keys.D);
                Assert.True(game.StepUntil(() => hero.abilities.HasCatAttack(), 120));
                game.Hold();
                Assert.True(game.StepUntil(() => game.CurrentState == game.gameplay, 900));
                // The dash is tried only once the cat's state reports it within 100 px of the
                // hero.
                Assert.True(game.StepUntil(() => cat.CurrentState.distance <= 100, 300));
                game.Tap(Keys.I);
                Assert.Equal("CatAttackState", State(cat));
                Assert.True(cat.IsEntityCollidable);
                Assert.True(game.StepUntil(() => State(cat) != "CatAttackState", 60));
                // After the dash the cat goes back to its own idle state instance and idle
                // animation.
                Assert.Same(cat.getIdleState(), cat.CurrentState);
                Assert.Same(cat.idleAnimation, cat.sprite.CurrentAnimation);

                // A dash into an enemy ends at the hit. After the hero turns round, Y starts a
                // new dash the way he now faces, for the whole 600 ms.
                Entity enemy = hero.CurrentRoom.RetrieveRoomEntitys().Where(e => Entity.GetType(e) == "Enemy" && e.IsActive)
                    .OrderBy(e => System.Math.Abs(e.Position.X - hero.Position.X)).First();
                hero.Reset(enemy.Position - new Vector2(120, 0));
                cat.Reset(enemy.Position - new Vector2(60, 0));
                // FlipHorizontally makes the hero face right, toward the enemy 120 px ahead, with
                // the cat 60 px ahead.
                hero.flip = SpriteEffects.FlipHorizontally;
                int health = enemy.currentHealth;
                game.Tap(Keys.I);
                // The hit must come within 20 steps, and the dash stops there.
                Assert.True(game.StepUntil(() => enemy.currentHealth < health, 20));
                Assert.NotEqual("CatAttackState", State(cat));
                game.Hold(Keys.A);
                // Holding A turns the hero to face left within 8 steps.
                Assert.True(game.StepUntil(() => hero.flip == SpriteEffects.None, 8));
                game.Hold();
                float start = cat.Position.X;
                game.Tap(Keys.I);
                game.Step(32);
                Assert.Equal("CatAttackState", State(cat));
                // After 32 steps the cat is still dashing and has moved 224 to 252 px (7×32 to
                // 7×36) left of where it started.
                Assert.InRange(cat.Position.X, start - 7 * 36, start - 7 * 32);
            }
        }
    }
}
