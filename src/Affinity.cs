/*
 * Holds one float affinity value, 0.5 by default, that Positive and Negative scale up or down and
 * ReturnDescription maps onto an AffinityDescription band.
 */
namespace sleep
{
  using Microsoft.Xna.Framework;
  using Microsoft.Xna.Framework.Input;
  using Microsoft.Xna.Framework.Graphics;
  using Microsoft.Xna.Framework.Media;
  using Microsoft.Xna.Framework.Audio;
  using Microsoft.Xna.Framework.Content;

  public class Affinity
  {
    public const float NeutralAffinity = 0.5f;
    public float affinity = NeutralAffinity;
    public Affinity()
    {}
    public Affinity(float initial)
    {
      affinity = initial;
    }
    // getters
    public float ReturnAffinity()
    {
      return affinity;
    }
    public AffinityDescription ReturnDescription()
    {
      // Bands are tested from the lowest upward, so 0.5 passes neither 0.15 nor 0.3 but is under
      // 0.51, giving Neutral. Anything at 0.75 or above is Love, including values pushed past 1 by
      // repeated Positive calls.
      if (affinity < 0.15)
        return AffinityDescription.Hate;
      else if (affinity < 0.3)
        return AffinityDescription.Dislike;
      if (affinity < 0.51)
        return AffinityDescription.Neutral;
      else if (affinity < 0.75)
        return AffinityDescription.Like;
      return AffinityDescription.Love;
    }
    // setters
    public void Positive()
      { affinity *= 1.5f; }
    public void Negative()
      { affinity *= (0.5f); }
    public void AlterAffinity()
    {
    }
  }
}
