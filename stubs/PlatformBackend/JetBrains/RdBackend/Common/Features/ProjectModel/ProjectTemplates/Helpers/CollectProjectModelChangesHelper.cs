// Stand-in for the vendor platform's CollectProjectModelChangesHelper: a solution that is opened
// while the changes of its project model are collected for the other side (not here).
using JetBrains.Lifetimes;
using JetBrains.ProjectModel.Tasks;
using JetBrains.Rider.Model;

namespace JetBrains.RdBackend.Common.Features.ProjectModel.ProjectTemplates.Helpers
{
  public sealed class CollectProjectModelChangesHelper : ISolutionOpenHelper
  {
    public CollectProjectModelChangesHelper(Lifetime lifetime, RdOpenSolutionAndCollectProjectModelChanges strategy) { Strategy = strategy; }

    public RdOpenSolutionAndCollectProjectModelChanges Strategy { get; }

    public void BeforeSolutionOpen(ISolutionLoadTasksScheduler scheduler)
    {
    }
  }
}
