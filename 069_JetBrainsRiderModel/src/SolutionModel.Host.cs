using System;
using System.Linq;

namespace JetBrains.Rider.Model
{
  public static class SolutionModelEx
  {
    /// <summary>
    /// The solution of the model that the backend has open: the last one the model holds. Throws
    /// when the model holds none.
    /// </summary>
    public static Solution GetCurrentSolution(this SolutionModel model) =>
      model.Solutions.OrderBy(pair => pair.Key).Select(pair => pair.Value).LastOrDefault()
      ?? throw new InvalidOperationException("No solution is open");
  }
}
