// Stand-in for the vendor platform's RiderMarkupSuppressors: the suppressors of the solution's
// markup sessions.
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;

namespace JetBrains.RdBackend.Common.Features.Daemon
{
  [SolutionComponent]
  public class RiderMarkupSuppressors
  {
    public RiderMarkupSuppressor CreateSuppressor(Lifetime sessionLifetime) => new RiderMarkupSuppressor(sessionLifetime);
  }
}
