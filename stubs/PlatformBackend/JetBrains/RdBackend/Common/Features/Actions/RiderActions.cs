// Stand-in for the vendor platform's RiderActions: the backend's side of the IDE's actions, with the
// factory of their data contexts.
using JetBrains.Application;

namespace JetBrains.RdBackend.Common.Features.Actions
{
  [ShellComponent]
  public class RiderActions
  {
    public RiderActions(RiderDataContextFactory dataContextFactory) => DataContextFactory = dataContextFactory;

    public RiderDataContextFactory DataContextFactory { get; }
  }
}
