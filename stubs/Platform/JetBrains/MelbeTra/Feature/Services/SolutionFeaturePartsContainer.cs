// Stand-in for the vendor platform's SolutionFeaturePartsContainer: the parts that the solution's
// features take from the solution's container (the container hands them out itself here).
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Feature.Services
{
  [SolutionComponent]
  public class SolutionFeaturePartsContainer
  {
    public SolutionFeaturePartsContainer(ISolution solution) { Solution = solution; }

    public ISolution Solution { get; }
  }
}
