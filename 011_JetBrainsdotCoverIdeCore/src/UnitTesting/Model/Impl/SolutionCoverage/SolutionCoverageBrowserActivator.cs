using JetBrains.Collections.Viewable;
using JetBrains.Core;
using JetBrains.dotCover.ClientCore.Workspaces.Model.Interface;
using JetBrains.dotCover.Ide.Core.UnitTesting.Model.Interface.SolutionCoverage;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;

namespace JetBrains.dotCover.Ide.Core.UnitTesting.Model.Impl.SolutionCoverage
{
  /// <summary>
  /// Asks for the browser of the solution's coverage when the coverage of a test run first makes
  /// the solution's coverage workspace.
  /// </summary>
  [SolutionComponent]
  public class SolutionCoverageBrowserActivator : ISolutionCoverageBrowserActivator
  {
    public SolutionCoverageBrowserActivator(Lifetime lifetime, ISolutionCoverageWorkspaceController workspaceController)
    {
      workspaceController.BoundToWorkspace.Advise(lifetime, _ => ActivationRequested.Fire(Unit.Instance));
    }

    public ISignal<Unit> ActivationRequested { get; } = new Signal<Unit>();
  }
}
