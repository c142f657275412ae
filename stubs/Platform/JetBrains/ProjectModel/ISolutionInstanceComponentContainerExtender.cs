// Stand-in for the vendor platform's ISolutionInstanceComponentContainerExtender: adds components to the container of an opening solution's instance.
namespace JetBrains.ProjectModel
{
  public interface ISolutionInstanceComponentContainerExtender
  {
  }
}
