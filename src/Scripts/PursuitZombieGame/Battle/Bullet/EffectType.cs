/*
 * Lists the bullet effect kinds: none, flash or trace.
 */
namespace Assets.Scripts.PursuitZombieGame.Battle.Bullet
{
  public enum EffectType
  {
    None,
    Flash,
    Trace,
  }
}
