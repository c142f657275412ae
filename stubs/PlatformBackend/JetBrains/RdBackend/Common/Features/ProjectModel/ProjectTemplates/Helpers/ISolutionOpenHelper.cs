// Stand-in for the vendor platform's ISolutionOpenHelper: what is done about a solution that is
// about to open, as the way it is opened asks.
using JetBrains.ProjectModel.Tasks;

namespace JetBrains.RdBackend.Common.Features.ProjectModel.ProjectTemplates.Helpers
{
  public interface ISolutionOpenHelper
  {
    void BeforeSolutionOpen(ISolutionLoadTasksScheduler scheduler);
  }
}
