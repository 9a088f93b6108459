/*
 * Keeps moves sorted by sequence length, longest first. DetectMove therefore returns the longest
 * move whose sequence matches the input, or null if none match.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework.Input;

namespace sleep
{
    public class MoveList
    {
        Move[] moves;

        public MoveList(IEnumerable<Move> moves)
        {
            this.moves = moves.OrderByDescending(m => m.Sequence.Length).ToArray();
        }

        public Move DetectMove(InputManager input)
        {
            foreach (Move move in moves)
            {
                if (input.Matches(move))
                    return move;
            }
            return null;
        }

        public int LongestMoveLength
        {
            // Reads the first element after sorting. An empty move list makes this throw.
            get { return moves[0].Sequence.Length; }
        }
    }
}
