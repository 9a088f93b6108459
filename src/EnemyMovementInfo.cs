using Microsoft.Xna.Framework;

namespace sleep
{
    /// <summary>
    /// Movement tuning used for enemies; they walk at the enemy's MoveSpeed of 120.
    /// </summary>
    class EnemyMovementInfo : MovementInfo
    {
        public EnemyMovementInfo() : base()
        {
            WalkAccel = 2000;
            WalkSpeed = 120;
            RunSpeed = 120;
            MaxMoveSpeed = 9000;
            GroundDragFactor = .58f;
            AirDragFactor = .91f;
            MaxJumpTime = .3f;
            JumpLaunchVelocity = -400.0f;
            GravityAcceleration = 2500.0f;
            MaxFallSpeed = 1200.0f;
            JumpControlPower = .14f;
        }
    }
}
