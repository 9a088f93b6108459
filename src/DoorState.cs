namespace sleep
{
    /// <summary>
    /// Numbers a door or trigger key's colours, from black 0 up (ColorToNumber.DoorKey).
    /// </summary>
    public enum DoorState
    {
        Normal,
        Red,
        Orange,
        Yellow,
        Lime,
        Green,
        Cyan,
        Blue,
        Indigo,
        Violet,
        Pink
    }
}
