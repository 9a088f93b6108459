using Microsoft.Xna.Framework;

namespace sleep
{
    /// <summary>
    /// Speeds and accelerations are in pixels per second, as the velocity * elapsed steps in the
    /// states show.
    /// </summary>
    class PlayerMovementInfo : MovementInfo
    {
        public PlayerMovementInfo()
        {

            // Acceleration rate when on ground (how long till we reach walk speed)
            WalkAccel = 2000F;
            // Maxmimum walking speed
            WalkSpeed = 250f;
            RunSpeed = 400f;
            //Maximum movement speed (when jumping.. if we push against wall lose all other speed)
            MaxMoveSpeed = 9000f;
            // How quickly do we need to slow down on the ground to stop
            GroundDragFactor = 0.58f;
            //How quickly we slow down in air (to allow skilled players to move more)
            AirDragFactor = 0.91f;
            //How long we can hold down the button for maximum jump height
            MaxJumpTime = 0.300f;
            // The initial velocity of our jump
            JumpLaunchVelocity = -400.0f;
            // Pulls down the player when jumping
            GravityAcceleration = 2500.0f;
            //terminal velocity
            MaxFallSpeed = 1200.0f;
            //Potentially make these usable
            JumpControlPower = 0.14f;


        }
    }
}
