namespace sleep
{
    /// <summary>
    /// Movement tuning read by the states. Speeds are in pixels per second; negative launch
    /// velocity is upward.
    /// </summary>
    public class MovementInfo
    {
        public float WalkAccel;
        public float WalkSpeed;
        public float RunSpeed;
        public float MaxMoveSpeed;
        public float GroundDragFactor;
        public float AirDragFactor;
        public float MaxJumpTime;
        public float JumpLaunchVelocity;
        public float GravityAcceleration;
        public float MaxFallSpeed;
        public float JumpControlPower;

        public MovementInfo()
        {
        }
    }
}
