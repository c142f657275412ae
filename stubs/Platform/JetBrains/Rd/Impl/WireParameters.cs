// Stand-in for the vendor platform's WireParameters: the scheduler a wire delivers on and the id it
// is known by.
using JetBrains.Collections.Viewable;

namespace JetBrains.Rd.Impl
{
  public record WireParameters(IScheduler Scheduler, string Id);
}
