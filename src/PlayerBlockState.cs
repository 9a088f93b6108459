/*
 * Same shape as the attack state: both fields are set to the given player.
 */
namespace sleep
{
  public class PlayerBlockState : PlayerState
  {
    public PlayerBlockState(Player p)
    {
      avatar = p;
      entity = p;
    }
  }
}
