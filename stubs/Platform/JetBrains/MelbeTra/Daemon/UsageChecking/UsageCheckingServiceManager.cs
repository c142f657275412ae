// Stand-in for the vendor platform's UsageCheckingServiceManager: the services that check the
// usages of declarations (a host: the code model's stand-in checks none).
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Daemon.UsageChecking
{
  [SolutionComponent]
  public class UsageCheckingServiceManager
  {
  }
}
