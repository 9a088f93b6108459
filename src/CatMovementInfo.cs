/*
 * Movement tuning for the cat form, set after the base MovementInfo constructor runs. The negative
 * launch velocity points upward, because screen Y grows downward.
 */
using Microsoft.Xna.Framework;

namespace sleep
{
    class CatMovementInfo : MovementInfo
    {
        public CatMovementInfo() : base()
        {
            WalkAccel = 2000;
            WalkSpeed = 250;
            RunSpeed = 400;
            MaxMoveSpeed = 9000;
            GroundDragFactor = .58f;
            AirDragFactor = .91f;
            MaxJumpTime = .4f;
            JumpLaunchVelocity = -400.0f;
            GravityAcceleration = 2500.0f;
            MaxFallSpeed = 1200.0f;
            JumpControlPower = .14f;
        }
    }
}
