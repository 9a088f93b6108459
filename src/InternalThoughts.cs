/*
 * Holds a fixed table of thirteen coloured text lines, built when the object is constructed, and
 * hands them out by position. ReturnThought gives null instead of throwing for any out-of-range
 * index. InternalThought is just a pairing of a text line with the colour it is shown in.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace sleep
{
    public class InternalThoughts
    {
        InternalThought[] thoughts;
        public InternalThoughts()
        {
            CreateThoughts();
        }

        public InternalThought ReturnThought(int index)
        {
            // Valid indices are 0 to 12; for example -1 or 13 both return null, so callers must
            // handle a null result.
            if (index < 0 || index >= thoughts.Length)
                return null;
            else
                return thoughts[index];
        }

        /// <summary>
        /// Being public, calling this again replaces the whole array with fresh entries.
        /// </summary>
        public void CreateThoughts()
        {
            //used for indexing
            int i = 0;

            // The size must match the number of assignments below; adding an entry without raising
            // it makes the extra assignment throw IndexOutOfRangeException.
            thoughts = new InternalThought[13];
            thoughts[i++] = new InternalThought(Color.LimeGreen, "Time to play outside!");
            thoughts[i++] = new InternalThought(Color.Yellow, "Bryce has been sick, so he can't play");
            thoughts[i++] = new InternalThought(Color.Red, "I wish mom would let me go farther");
            thoughts[i++] = new InternalThought(Color.LimeGreen, "These woods look like so much fun");
            thoughts[i++] = new InternalThought(Color.Red, "Home");
            thoughts[i++] = new InternalThought(Color.DarkCyan, "I hate this part");
            thoughts[i++] = new InternalThought(Color.LimeGreen, "hope my friends are here");
            thoughts[i++] = new InternalThought(Color.LimeGreen, "this playground rocks");
            thoughts[i++] = new InternalThought(Color.Yellow, "Where is everybody?");
            thoughts[i++] = new InternalThought(Color.LimeGreen, "I'll check the woods");
            thoughts[i++] = new InternalThought(Color.Red, "I got my ball stuck");
            thoughts[i++] = new InternalThought(Color.Yellow, "you can run and jump that, right?");
            thoughts[i++] = new InternalThought(Color.DarkCyan, "It's getting late, I'm sleepy");

        }

    }

    /// <summary>
    /// Fields are public and mutable, so any holder of a returned entry can change the shared
    /// table's text or colour.
    /// </summary>
    public class InternalThought
    {
        public string thought;

        public Color thoughtColor;

        public InternalThought(Color c, string t)
        {
            thought = t;
            thoughtColor = c;
        }
    }
}
