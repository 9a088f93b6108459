using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace sleep
{
    /// <summary>
    /// Keeps a player's most recent pad presses, oldest first, so MoveList can tell whether they end
    /// with a move's sequence.
    /// </summary>
    public class InputManager
    {
        private static readonly Buttons[] watchedButtons = new Buttons[]
        {
            Buttons.A, Buttons.B, Buttons.X, Buttons.Y,
            Buttons.DPadUp, Buttons.DPadDown, Buttons.DPadLeft, Buttons.DPadRight,
            Buttons.LeftThumbstickUp, Buttons.LeftThumbstickDown,
            Buttons.LeftThumbstickLeft, Buttons.LeftThumbstickRight
        };

        private PlayerIndex playerIndex;
        private int bufferSize;
        private GamePadState previousState;
        private List<Buttons> Buffer = new List<Buttons>();

        public InputManager(PlayerIndex index, int bufferSize)
        {
            playerIndex = index;
            this.bufferSize = bufferSize;
        }

        public void Update(GameTime gameTime)
        {
            GamePadState state = GamePad.GetState(playerIndex);
            Buttons pressed = 0;
            foreach (Buttons b in watchedButtons)
            {
                // Only the frame a button goes down counts as a press.
                if (state.IsButtonDown(b) && !previousState.IsButtonDown(b))
                    pressed |= b;
            }
            previousState = state;
            if (pressed != 0)
                AddPress(pressed);
        }

        /// <summary>
        /// Buttons pressed in the same frame are stored together; the oldest press is dropped past
        /// the buffer size.
        /// </summary>
        private void AddPress(Buttons pressed)
        {
            Buffer.Add(pressed);
            if (Buffer.Count > bufferSize)
                Buffer.RemoveAt(0);
        }

        /// <summary>
        /// A step of a sequence lists the buttons that may stand for it, such as the D-pad or the
        /// stick; a press matches the step when it holds one of them.
        /// </summary>
        public bool Matches(Move move)
        {
            if (Buffer.Count < move.Sequence.Length)
                return false;
            int start = Buffer.Count - move.Sequence.Length;
            for (int i = 0; i < move.Sequence.Length; i++)
            {
                if ((Buffer[start + i] & move.Sequence[i]) == 0)
                    return false;
            }
            return true;
        }
    }
}
