// Stand-in for the vendor platform's ISolutionMarkProvider: the mark of a solution that the other
// side describes, for the descriptions the provider knows; null for the others.
using JetBrains.ProjectModel.ProjectsHost;
using JetBrains.Rider.Model;

namespace JetBrains.RdBackend.Common.Features.ProjectModel
{
  public interface ISolutionMarkProvider
  {
    ISolutionMark TryCreate(RdSolutionDescription description);
  }
}
