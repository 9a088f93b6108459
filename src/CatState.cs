namespace sleep
{
    /// <summary>
    /// Base for the cat's own states; holds the cat they steer.
    /// </summary>
    public class CatState : State
    {
        public CatFamiliar cat;

        public CatState()
        {
        }

        public CatState(CatFamiliar c) : base(c)
        {
            cat = c;
        }
    }
}
