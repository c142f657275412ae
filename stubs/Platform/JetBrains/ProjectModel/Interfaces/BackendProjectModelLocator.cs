// Stand-in for the vendor platform's project locator of the solution: the project whose project
// file the descriptor names.
using System.Linq;
using JetBrains.ProjectModel.Search;

namespace JetBrains.ProjectModel.Interfaces
{
  [SolutionComponent]
  public class BackendProjectModelLocator : IBackendProjectModelLocator
  {
    private readonly ISolution mySolution;

    public BackendProjectModelLocator(ISolution solution) { mySolution = solution; }

    public IProject TryFindProject(IProjectSearchDescriptor descriptor) =>
      descriptor == null ? null : mySolution.GetAllProjects().FirstOrDefault(p => p.ProjectFileLocation == descriptor.ProjectFileLocation);
  }
}
