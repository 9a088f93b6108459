namespace sleep
{
    /// <summary>
    /// What a room key's pack colour makes of the ground (ColorToNumber.RoomKey).
    /// </summary>
    public enum WorldColliderState
    {
        Norm,
        Slippery,
        Death,
        Sticky
    }
}
