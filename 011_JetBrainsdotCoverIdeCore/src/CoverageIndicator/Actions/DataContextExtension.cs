/*
 * Gets the continuous testing controller for the solution in a data context; the result is null
 * when the context has no solution or the solution has no such component.
 */
using JetBrains.Application.DataContext;
using JetBrains.dotCover.Ide.Core.SolutionCoverage;
using JetBrains.dotCover.Ide.Core.UnitTesting.Model.Interface.ContinuousTesting;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.DataContext;

namespace JetBrains.dotCover.Ide.Core.CoverageIndicator.Actions
{
  internal static class DataContextExtension
  {
    public static IContinuousTestingController TryGetContinuousTestingController(this IDataContext contex)
    {
      var solution = contex.TryGetSolution();
      var controller = solution?.TryGetComponent<IContinuousTestingController>();
      return controller;
    }
  }
}
