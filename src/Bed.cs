using Microsoft.Xna.Framework;

namespace sleep
{
    /// <summary>
    /// Invisible thing to touch where the bed marker lies; the hero reacts to it. Its pixels come
    /// from the room's collision layer, like a door's.
    /// </summary>
    public class Bed : Entity
    {
        public Bed(Room rm, Vector2 pos)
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
            return CurrentRoom.GetCollisionData(BoundingRect);
        }
    }
}
