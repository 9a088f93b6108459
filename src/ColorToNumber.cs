/*
 * Maps map-pixel colors to integer codes. RoomKey gives a WorldColliderState, and any unmatched
 * color falls back to Norm. DoorKey gives a DoorState, or -1 for an unmatched color. TriggerKey
 * packs three door codes into one decimal number.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace sleep
{
    public static class ColorToNumber
    {
        public static int RoomKey(Color clr)
        {
            // Black, lime and any unmatched color all produce Norm. Red and orange both produce
            // Death.
            if (clr == Color.Black)
                return (int)WorldColliderState.Norm;
            else if (clr == Color.Lime)
                return (int)WorldColliderState.Norm;
            if (clr == Color.Blue)
                return (int)WorldColliderState.Slippery;
            else if (clr == Color.Red)
                return (int)WorldColliderState.Death;
            else if (clr == Color.Yellow)
                return (int)WorldColliderState.Sticky;
            else if (clr == Color.Orange)
                return (int)WorldColliderState.Death;

            return (int)WorldColliderState.Norm;
        }
        public static int DoorKey(Color clr)
        {
            if (clr == Color.Black)
                return (int)DoorState.Normal;
            if (clr == Color.Red)
                return (int)DoorState.Red;
            if (clr == Color.Orange)
                return (int)DoorState.Orange;
            if (clr == Color.Yellow)
                return (int)DoorState.Yellow;
            if (clr == Color.Lime)
                return (int)DoorState.Lime;
            if (clr == Color.Green)
                return (int)DoorState.Green;
            if (clr == Color.Cyan)
                return (int)DoorState.Cyan;
            if (clr == Color.Blue)
                return (int)DoorState.Blue;
            if (clr == Color.Indigo)
                return (int)DoorState.Indigo;
            if (clr == Color.Violet)
                return (int)DoorState.Violet;
            if (clr == Color.Pink)
                return (int)DoorState.Pink;
            return -1;
        }

        public static int TriggerKey(Color[] clrs)
        {
            // Weights the three codes as hundreds, tens and units. For example, codes 2, 0 and 5
            // give 205. The array must hold at least three colors, or indexing throws.
            int key = 100 * DoorKey(clrs[0]);
            key += 10 * DoorKey(clrs[1]);
            key += DoorKey(clrs[2]);
            return key;
        }
    }
}
