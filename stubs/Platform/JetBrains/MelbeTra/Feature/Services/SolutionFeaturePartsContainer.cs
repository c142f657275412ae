// Stand-in for the vendor platform's SolutionFeaturePartsContainer: the parts that the solution's
// features take from the solution's container (the container hands them out itself here).
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Feature.Services
{
  [SolutionComponent]
  public class SolutionFeaturePartsContainer : JetBrains.Application.IFeaturePartsContainer
  {
    public SolutionFeaturePartsContainer(ISolution solution) { Solution = solution; }

    public ISolution Solution { get; }

    /// <summary>The solution's components of the type that the predicate accepts.</summary>
    public System.Collections.Generic.IEnumerable<T> GetFeatureParts<T>(System.Func<T, bool> predicate) where T : class =>
      System.Linq.Enumerable.Where(Solution.GetComponents<T>(), predicate);
  }
}
