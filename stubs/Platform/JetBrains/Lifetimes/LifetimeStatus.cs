// Stand-in for the vendor platform's LifetimeStatus.
namespace JetBrains.Lifetimes
{
  public enum LifetimeStatus
  {
    Alive,
    Canceling,
    Terminating,
    Terminated
  }
}
