// Stand-in for the vendor platform's IBackendProjectModelLocator: finds a project of the solution
// by its search descriptor.
using JetBrains.ProjectModel.Search;

namespace JetBrains.ProjectModel.Interfaces
{
  public interface IBackendProjectModelLocator
  {
    IProject TryFindProject(IProjectSearchDescriptor descriptor);
  }
}
