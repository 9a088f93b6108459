/*
 * Invisible, collidable room entity that reacts to the room's player. Each Update counts the
 * cooldown timer down toward zero and passes only the player to HandleEntityCollision. PopCooldown
 * restarts the five-second timer, and DecipherKey turns a colour key into eventNumber through
 * ColorToNumber.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace sleep
{
    /// <summary>
    /// Invisible marker that reacts to the hero's touch. Its key names its event, and a popped
    /// cooldown keeps it quiet for a while.
    /// </summary>
    public class Trigger : Entity
    {
        protected const float coolDownTime = 5f;

        public bool coolDownActive;
        public float coolDownTimer;
        public int eventNumber;

        public Trigger(Room rm, Vector2 pos, int trigNum)
        {
            IsActive = true;
            IsVisible = false;
            IsUnderPlayerControl = false;
            IsEntityCollidable = true;
            CurrentRoom = rm;
            Position = pos;
        }

        public override Color[] GetPixelData()
        {
            // Pixel data comes from the room's collision map under the trigger's bounds, not from
            // a sprite, since the trigger is never drawn.
            return CurrentRoom.GetCollisionData(BoundingRect);
        }

        public override void Update(GameTime gameTime, List<Entity> entitys)
        {
            coolDownTimer -= (float)gameTime.ElapsedGameTime.TotalSeconds;
            // The timer is clamped so it rests at exactly zero rather than going negative between
            // pops.
            if (coolDownTimer < 0)
                coolDownTimer = 0;

            // Any other entity in the list is ignored; only the room's player gets collision
            // handling.
            foreach (Entity e in entitys)
                if (e == CurrentRoom.Player)
                    HandleEntityCollision(e);
        }

        public void PopCooldown()
        {
            coolDownTimer = coolDownTime;
        }

        public void DecipherKey(Color[] key)
        {
            eventNumber = ColorToNumber.TriggerKey(key);
        }
    }
}
