/*
 * Treats the last value in the solution model's `Solutions` collection as the current solution.
 * The three helpers differ only in what they do when that collection is empty.
 */
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Rider.Model;

namespace JetBrains.Rider.Backend.Features
{
  public static class RiderProjectModelExtensions
  {
    /// <summary>
    /// Throws `InvalidOperationException` from LINQ `Last` when no solution exists; call
    /// `HasCurrentSolution` first or use `TryGetCurrentSolution`.
    /// </summary>
    public static Rider.Model.Solution GetCurrentSolution(this SolutionModel solutionModel)
    {
      return solutionModel.Solutions.Values.Last();
    }

    [CanBeNull]
    public static Rider.Model.Solution TryGetCurrentSolution(this SolutionModel solutionModel)
    {
      // Returns null instead of throwing when no solution is registered.
      return solutionModel.Solutions.Values.LastOrDefault();
    }

    public static bool HasCurrentSolution(this SolutionModel solutionModel)
    {
      return solutionModel.Solutions.Values.Any();
    }
  }
}
