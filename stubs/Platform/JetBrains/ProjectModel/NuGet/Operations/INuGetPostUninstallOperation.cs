// Stand-in for the vendor platform's INuGetPostUninstallOperation: work that follows the uninstall of
// a package from a project, given the packages each project of the solution had before it.
using System.Collections.Generic;
using System.Threading.Tasks;

namespace JetBrains.ProjectModel.NuGet.Operations
{
  public interface INuGetPostUninstallOperation
  {
    Task Run(IProject project, string packageId, IDictionary<IProject, string[]> stateBeforeOperation);
  }
}
