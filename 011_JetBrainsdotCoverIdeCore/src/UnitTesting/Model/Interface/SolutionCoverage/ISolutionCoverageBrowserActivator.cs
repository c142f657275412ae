using JetBrains.Collections.Viewable;
using JetBrains.Core;

namespace JetBrains.dotCover.Ide.Core.UnitTesting.Model.Interface.SolutionCoverage
{
  /// <summary>
  /// Asks for the browser of the solution's coverage to be shown.
  /// </summary>
  public interface ISolutionCoverageBrowserActivator
  {
    ISignal<Unit> ActivationRequested { get; }
  }
}
