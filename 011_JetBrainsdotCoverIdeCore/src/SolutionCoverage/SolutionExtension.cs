/*
 * Reads the solution from a data context; the result is null when the context does not carry one.
 */
using JetBrains.Annotations;
using JetBrains.Application.DataContext;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.DataContext;

namespace JetBrains.dotCover.Ide.Core.SolutionCoverage
{
  public static class SolutionExtension
  {
    [CanBeNull]
    public static ISolution TryGetSolution(this IDataContext context) =>
      context.GetData(ProjectModelDataConstants.SOLUTION);
  }
}
