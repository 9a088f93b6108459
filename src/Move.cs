using System;
using Microsoft.Xna.Framework.Input;

namespace sleep
{
    /// <summary>
    /// A named button sequence.
    /// </summary>
    public class Move
    {
        public String Name; // The name of the move (may not end up being used anywhere)
        public Buttons[] Sequence; // The sequence required for this move
        public bool IsSubMove;

        /// <summary>
        /// With params, buttons can be listed inline. IsSubMove stays false unless set later.
        /// </summary>
        public Move(String name, params Buttons[] sequence)
        {
            Name = name;
            Sequence = sequence;
        }
    }
}
