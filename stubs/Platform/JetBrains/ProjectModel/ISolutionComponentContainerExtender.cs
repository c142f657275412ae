// Stand-in for the vendor platform's ISolutionComponentContainerExtender: adds components to the container of an opening solution.
namespace JetBrains.ProjectModel
{
  public interface ISolutionComponentContainerExtender
  {
  }
}
