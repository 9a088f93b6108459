/*
 * A trigger that, when an active player touches it and its cooldown has run out, starts the
 * cooldown and adds the trigger's event number to the player's thoughts.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
namespace sleep
{
    public class InternalTrigger : Trigger
    {
        public InternalTrigger(Room rm, Vector2 pos, int trigNum) : base (rm,pos,trigNum)
        {
            // Cooldown is on from creation, so continued contact adds the thought only once per
            // cooldown.
            coolDownActive = true;
        }
        public override void DecideEntityCollisionResolution(Entity e)
        {
            if (Entity.GetType(e) == "Player" && IsActive && coolDownTimer <= 0)
            {
                if(coolDownActive)
                    PopCooldown();
                ((Player)e).AddThought(eventNumber);
            }
        }
    }
}
