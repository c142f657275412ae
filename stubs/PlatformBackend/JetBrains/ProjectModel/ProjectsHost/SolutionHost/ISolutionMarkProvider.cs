// Stand-in for the vendor platform's ISolutionMarkProvider: makes the mark of a solution that the IDE
// describes in a way of its own; null when the description is not its kind.
using JetBrains.Rider.Model;

namespace JetBrains.ProjectModel.ProjectsHost.SolutionHost
{
  public interface ISolutionMarkProvider
  {
    ISolutionMark TryCreate(RdSolutionDescription description);
  }
}
