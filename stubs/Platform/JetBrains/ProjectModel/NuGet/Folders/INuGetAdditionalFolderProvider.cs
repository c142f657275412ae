// Stand-in for the vendor platform's INuGetAdditionalFolderProvider: package folders that the NuGet
// support uses besides those that NuGet's settings name.
using System.Collections.Generic;
using JetBrains.Util;

namespace JetBrains.ProjectModel.NuGet.Folders
{
  public interface INuGetAdditionalFolderProvider
  {
    IEnumerable<VirtualFileSystemPath> GetAdditionalFallbackFolders();
  }
}
