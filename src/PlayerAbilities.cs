/*
 * Tracks which abilities the player has picked up. Double jump is gated three ways: it must be
 * acquired, it must be ready, and the player must not be touching ground. DoubleJumpPerformed uses
 * it up until ResetDoubleJump makes it ready again. All flags start false, so a freshly acquired
 * double jump stays unusable until ResetDoubleJump is called.
 */
namespace sleep
{
    public class PlayerAbilities
    {
        Player avatar;

        private bool hasDoubleJump, doubleJumpIsReady;
        private bool hasSami;
        private bool hasSamiAttack;



        public PlayerAbilities(Player p)
        {
            avatar = p;
        }
        public bool CanDoubleJump()
        {
            if (!hasDoubleJump) return false;
            if (!doubleJumpIsReady) return false;
            if (avatar.hasTouchedGround) return false;
            return true;
        }
        public void DoubleJumpPerformed()
        {
            doubleJumpIsReady = false;
        }
        public void ResetDoubleJump()
        {
            this.doubleJumpIsReady = true;
        }
        public void AquireDoubleJump()
        {
            this.hasDoubleJump = true;
        }
        public void AquireSami()
        {
            hasSami = true;
        }
        public bool HasSami()
        {
            return hasSami;
        }
        public void AquireSamiAttack()
        {
            hasSamiAttack = true;
        }
        /// <summary>
        /// Reports the flag set by AquireSamiAttack.
        /// </summary>
        public bool HasCatAttack()
        {
            return hasSamiAttack;
        }
    }
}
