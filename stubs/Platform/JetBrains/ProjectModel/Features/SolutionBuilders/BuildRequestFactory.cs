// Stand-in for the vendor platform's BuildRequestFactory: the solution's factory of build requests.
namespace JetBrains.ProjectModel.Features.SolutionBuilders
{
  [SolutionComponent]
  public class BuildRequestFactory
  {
  }
}
