// Stand-in for the vendor platform's DefaultSolutionOpenHelper: a solution opened as it is needs
// nothing before it opens.
using JetBrains.ProjectModel.Tasks;

namespace JetBrains.RdBackend.Common.Features.ProjectModel.ProjectTemplates.Helpers
{
  public sealed class DefaultSolutionOpenHelper : ISolutionOpenHelper
  {
    public static readonly DefaultSolutionOpenHelper Instance = new DefaultSolutionOpenHelper();

    public void BeforeSolutionOpen(ISolutionLoadTasksScheduler scheduler)
    {
    }
  }
}
