namespace sleep
{
    public enum ZoneName
    {
        Home,
        Overworld,
        Darkworld,
        three,
        four
    }

    public enum AffinityDescription
    {
        Hate = 1,
        Dislike = 2,
        Neutral = 3,
        Like = 4,
        Love = 5
    }

    /// <summary>
    /// Order matters: Thought.Update compares with &gt;= Pressed, so new held states belong after
    /// Pressed and idle ones before it.
    /// </summary>
    public enum ButtonAction
    {
        Unpressed, //Button just stand there
        ChargeExpired, //Button charged and then timed out
        Released, //Button charged and is now released
        Pressed, //Button has just been pressed
        Charging, //Button is charging
        ChargeComplete //Button is finished charging
    }

    /// <summary>
    /// Values are -1 and 1 so a direction can be used as a sign multiplier.
    /// </summary>
    internal enum FaceDirection
    {
        Left = -1,
        Right = 1
    }

    internal enum TileCollision
    {
        Passable,
        Impassable,
        Platform
    }

    internal enum layerType
    {
        COLLISION,
        BACKGROUND,
        FOREGROUND,
        /// <summary>
        /// Kept last so it equals the count of real layers.
        /// </summary>
        NUMBER_OF_LAYERS
    }
}
