// Stand-in for the vendor platform's SolutionClientSession: the solution's session of one client of
// the IDE.
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.Rd;

namespace JetBrains.IDE.PerClientComponents
{
  public class SolutionClientSession : ShellClientSession
  {
    public SolutionClientSession(LifetimeDefinition lifetimeDefinition, ClientId id, ClientType type, ISolution solution) : base(lifetimeDefinition, id, type)
    {
      Solution = solution;
    }

    public ISolution Solution { get; }
  }
}
