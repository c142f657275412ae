using JetBrains.Rider.Backend.Features;
using JetBrains.Rider.Model;
using JetBrains.Rider.Roslyn.Model;

namespace JetBrains.Rider.Roslyn.Host.Presenters.Base;

/// <summary>
/// A presenter of the analyzer worker to the IDE: it answers the IDE's model of the worker, that of
/// the current solution.
/// </summary>
public abstract class BasePresenter
{
  protected BasePresenter(SolutionModel solutionModel) => FrontendModel = solutionModel.GetCurrentSolution().GetRoslynHostModel();

  protected RoslynHostModel FrontendModel { get; }
}
