// Stand-in for the vendor platform's SolutionClientSessionManager: the solution's sessions of the
// IDE's remote clients.
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.Util;

namespace JetBrains.IDE.PerClientComponents
{
  public abstract class SolutionClientSessionManager : ClientSessionManagerBase
  {
    protected SolutionClientSessionManager(Lifetime lifetime, ILogger logger, ISolution solution, ShellClientSessionManager shellClientSessionManager) : base(logger) { }
  }
}
