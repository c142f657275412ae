// Stand-in for the vendor platform's OnSolutionCloseNotifier: tells when the solution closes.
using JetBrains.DataFlow;

namespace JetBrains.ProjectModel
{
  [SolutionComponent]
  public class OnSolutionCloseNotifier
  {
    public ISimpleSignal SolutionIsAboutToClose { get; } = new SimpleSignal("OnSolutionCloseNotifier.SolutionIsAboutToClose");
  }
}
