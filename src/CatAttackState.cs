using Microsoft.Xna.Framework;

namespace sleep
{
    /// <summary>
    /// The cat's dash: LinearAttackState carries it along the target's facing, and the cat goes back
    /// to its idle state when the dash ends.
    /// </summary>
    public class CatAttackState : CatState
    {
        private LinearAttackState dash;

        public CatAttackState(CatFamiliar c) : base(c)
        {
            dash = new LinearAttackState(c);
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
            dash.Update(gameTime);
            // The dash is collidable only while it lasts, so losing collision marks its end.
            if (!entity.IsEntityCollidable && entity.CurrentState == this)
                entity.CurrentState = cat.getIdleState();
        }
    }
}
