// Stand-in for NuGet's IDeleteOnRestartManager: the package folders that could not be deleted and
// wait for the next start.
using System.Collections.Generic;

namespace NuGet.PackageManagement
{
  public interface IDeleteOnRestartManager
  {
    IReadOnlyList<string> GetPackageDirectoriesMarkedForDeletion();

    /// <summary>Tells, if any package folder waits for deletion, that a restart is needed.</summary>
    void CheckAndRaisePackageDirectoriesMarkedForDeletion();
  }
}
