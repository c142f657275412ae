// Stand-in for the vendor platform's manager of the package folders that could not be deleted and
// wait for the next start (the stand-in deletes no package folders, so none waits).
using System;
using System.Collections.Generic;
using NuGet.PackageManagement;

namespace JetBrains.ProjectModel.NuGet.PackageManagement
{
  [SolutionComponent]
  public class NuGetDeleteOnRestartManager : IDeleteOnRestartManager
  {
    public IReadOnlyList<string> GetPackageDirectoriesMarkedForDeletion() => Array.Empty<string>();

    public void CheckAndRaisePackageDirectoriesMarkedForDeletion() { }
  }
}
