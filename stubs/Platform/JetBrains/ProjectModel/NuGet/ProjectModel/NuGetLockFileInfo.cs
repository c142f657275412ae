// Stand-in for the vendor platform's NuGetLockFileInfo: what a project's restore wrote to its
// assets file, here the package folders it restored into.
using System.Collections.Generic;

namespace JetBrains.ProjectModel.NuGet.ProjectModel
{
  public sealed class NuGetLockFileInfo
  {
    public NuGetLockFileInfo(IReadOnlyList<string> packageFolderPaths)
    {
      PackageFolderPaths = packageFolderPaths;
    }

    public IReadOnlyList<string> PackageFolderPaths { get; }
  }
}
