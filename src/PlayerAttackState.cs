/*
 * A player state whose constructor points both its player and entity fields at one player.
 */
namespace sleep
{
  public class PlayerAttackState : PlayerState
  {
    public PlayerAttackState(Player p)
    {
      avatar = p;
      entity = p;
    }
  }
}
