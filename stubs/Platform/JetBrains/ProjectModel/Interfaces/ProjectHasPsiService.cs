// Stand-in for the vendor platform's ProjectHasPsiService: the solution's IProjectHasPsiService (a host).
namespace JetBrains.ProjectModel.Interfaces
{
  [SolutionComponent]
  public class ProjectHasPsiService : IProjectHasPsiService
  {
  }
}
