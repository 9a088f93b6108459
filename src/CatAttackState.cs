using System;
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
        private TimeSpan lastUpdate;

        public CatAttackState(CatFamiliar c) : base(c)
        {
            dash = new LinearAttackState(c);
        }

        public override void Update(GameTime gameTime)
        {
            // An update that does not follow the last one is a new attack: a hit may have cut the
            // last dash short, so a new dash starts along the target's facing.
            if (gameTime.TotalGameTime - gameTime.ElapsedGameTime != lastUpdate)
                dash = new LinearAttackState(cat);
            lastUpdate = gameTime.TotalGameTime;
            base.Update(gameTime);
            dash.Update(gameTime);
            // The dash is collidable only while it lasts, so losing collision marks its end.
            if (!entity.IsEntityCollidable && entity.CurrentState == this)
                entity.CurrentState = cat.getIdleState();
        }
    }
}
