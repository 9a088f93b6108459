using Microsoft.Xna.Framework;

namespace sleep
{
    /// <summary>
    /// Movement tuning used for the firefly, which flies and so has no gravity.
    /// </summary>
    class LightningBugMovementInfo : MovementInfo
    {
        public LightningBugMovementInfo() : base()
        {
            WalkAccel = 2000;
            WalkSpeed = 300;
            RunSpeed = 450;
            MaxMoveSpeed = 9000;
            GroundDragFactor = .75f;
            AirDragFactor = .9f;
            MaxJumpTime = 0f;
            JumpLaunchVelocity = 0f;
            GravityAcceleration = 0f;
            MaxFallSpeed = 1200.0f;
            JumpControlPower = .14f;
        }
    }
}
