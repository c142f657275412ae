// Stand-in for the vendor platform's PrimaryThreadWatchdog: watches how responsive the primary
// (main) thread is; times for which the thread is expected not to respond are reported to it (the
// stand-in's own watchdog watches nothing, so it keeps none: the product's watchdog does the work).
using JetBrains.Lifetimes;

namespace JetBrains.Application
{
  public class PrimaryThreadWatchdog
  {
    public virtual void AddExpectedPrimaryThreadInaccessibilityReason(Lifetime lifetime, string reason) { }
  }
}
