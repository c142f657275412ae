// Stand-in for NuGet's ISolutionManager: the NuGet projects of the open solution.
using System.Collections.Generic;
using System.Threading.Tasks;
using NuGet.ProjectManagement;

namespace NuGet.PackageManagement
{
  public interface ISolutionManager
  {
    bool IsSolutionOpen { get; }
    Task<IEnumerable<NuGetProject>> GetNuGetProjectsAsync();
  }
}
