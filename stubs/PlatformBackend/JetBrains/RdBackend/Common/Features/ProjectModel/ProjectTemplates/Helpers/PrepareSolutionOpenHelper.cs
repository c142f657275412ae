// Stand-in for the vendor platform's PrepareSolutionOpenHelper: a new solution that is opened to be
// postprocessed; the postprocessing of its projects is the project templates' (not here).
using JetBrains.ProjectModel.Tasks;
using JetBrains.Rider.Model;

namespace JetBrains.RdBackend.Common.Features.ProjectModel.ProjectTemplates.Helpers
{
  public sealed class PrepareSolutionOpenHelper : ISolutionOpenHelper
  {
    public PrepareSolutionOpenHelper(RdOpenSolutionAndPostprocess strategy) { Strategy = strategy; }

    public RdOpenSolutionAndPostprocess Strategy { get; }

    public void BeforeSolutionOpen(ISolutionLoadTasksScheduler scheduler)
    {
    }
  }
}
