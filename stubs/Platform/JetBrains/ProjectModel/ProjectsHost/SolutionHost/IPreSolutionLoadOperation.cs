// Stand-in for the vendor platform's operations that run when a solution opens, before its projects
// load: the solution's components run them in the order of their priority (the highest first).
using System.Threading.Tasks;

namespace JetBrains.ProjectModel.ProjectsHost.SolutionHost
{
  public interface IPreSolutionLoadOperation
  {
    int Priority { get; }
    Task Execute();
  }
}
