// Stand-in for the vendor platform's RiderCommandProcessorHost: the IDE's commands that the backend
// opens (a navigation is one command for the IDE's undo and navigation history), for a lifetime.
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.Util.Logging;
using JetBrains.Util;

namespace JetBrains.RdBackend.Common.Features.Documents
{
  [SolutionComponent]
  public class RiderCommandProcessorHost
  {
    private readonly ILogger myLogger = Logger.GetLogger<RiderCommandProcessorHost>();

    public void BeginNavigationCommand(Lifetime lifetime, string name)
    {
      myLogger.Verbose($"Navigation command {name} begins");
      lifetime.OnTermination(() => myLogger.Verbose($"Navigation command {name} ends"));
    }
  }
}
