/*
 * Maps a fixed set of XNA colors to lower-case names and returns null for any other color.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace sleep {

    public static class ColorToString
    {
        public static string toString(Color clr)
        {
            // Comparisons are exact on all four channels, alpha included, so a color that is off
            // in any channel gets null. Both the built-in Orange and this (255, 128, 0) orange map
            // to "orange". The first matching branch wins.
            Color orange = new Color(255, 128, 0, 255);
            if (clr == Color.Cyan)
            {
                return "cyan";
            }
            else if (clr == Color.Lime)
            {
                return "lime";
            }
            else if (clr == Color.Green)
            {
                return "green";
            }
            else if (clr == Color.Blue)
            {
                return "blue";
            }
            else if (clr == Color.Red)
            {
                return "red";
            }
            else if (clr == Color.Yellow)
            {
                return "yellow";
            }
            else if (clr == Color.Orange)
            {
                return "orange";
            }
            else if (clr == orange)
            {
                return "orange";
            }
            else if (clr == Color.Purple)
            {
                return "purple";
            }
            else if (clr == Color.Pink)
            {
                return "pink";
            }
            else if (clr == Color.Teal)
            {
                return "teal";
            }
            else if (clr == Color.White)
            {
                return "white";
            }
            else
                return null;
        }
    }
}
