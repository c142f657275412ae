// Stand-in for the vendor platform's SolutionOpenHelper: what is done around the opening of a solution
// that the IDE asks for; the IDE's entry of the solution stays loading until it is open.
using System.Threading.Tasks;
using JetBrains.ProjectModel;
using JetBrains.Rider.Model;

namespace JetBrains.RdBackend.Common.Features.ProjectModel.ProjectTemplates.Helpers
{
  public class SolutionOpenHelper
  {
    public SolutionOpenHelper(RdSolutionOpenStrategy openSolution) { OpenSolution = openSolution; }

    public RdSolutionOpenStrategy OpenSolution { get; }

    public virtual void BeforeSolutionOpen(TaskScheduler scheduler) { }

    public virtual void AfterSolutionOpened(ISolution solution) => solution?.TryGetComponent<Solution>()?.IsLoading.SetValue(false);
  }
}
