using Microsoft.Xna.Framework;

namespace sleep
{
    /// <summary>
    /// Trigger for keys of 500 and up: the hero's first touch starts the event numbered by its key
    /// less 500.
    /// </summary>
    public class EventTrigger : Trigger
    {
        private bool fired;

        public EventTrigger(Room rm, Vector2 pos, int trigNum) : base(rm, pos, trigNum)
        {
        }

        public override void DecideEntityCollisionResolution(Entity e)
        {
            if (Entity.GetType(e) == "Player" && IsActive && !fired)
            {
                fired = true;
                ((Player)e).TriggerEvent(eventNumber - 500);
            }
        }
    }
}
