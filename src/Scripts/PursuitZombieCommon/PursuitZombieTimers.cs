namespace Assets.Scripts.PursuitZombieCommon
{
  public delegate void TimerCallback(object param);
}
