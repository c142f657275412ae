// Stand-in for the vendor platform's PrimaryThreadWatchdog: watches how responsive the primary
// (main) thread is; times for which the thread is expected not to respond are reported to it.
using JetBrains.Lifetimes;

namespace JetBrains.Application.Threading
{
  public abstract class PrimaryThreadWatchdog
  {
    public abstract void AddExpectedPrimaryThreadInaccessibilityReason(Lifetime lifetime, string reason);
  }
}
