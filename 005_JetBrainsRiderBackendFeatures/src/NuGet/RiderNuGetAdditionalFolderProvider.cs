/*
 * Adds the .NET SDK's NuGetFallbackFolder as an extra fallback package folder. This happens only
 * when a .NET Core toolset with a non-empty SDK root is known and that folder exists on disk.
 */
using System.Collections.Generic;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.NuGet;
using JetBrains.ProjectModel.NuGet.Folders;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.NuGet
{
  [SolutionInstanceComponent]
  public class RiderNuGetAdditionalFolderProvider : INuGetAdditionalFolderProvider
  {
    private readonly ISolutionToolset mySolutionToolset;

    public RiderNuGetAdditionalFolderProvider(ISolutionToolset solutionToolset)
    {
      mySolutionToolset = solutionToolset;
    }

    public IEnumerable<VirtualFileSystemPath> GetAdditionalFallbackFolders()
    {
      // If no .NET Core toolset is found, the root is null, and IsNullOrEmpty rejects it before
      // any path is combined.
      var sdkRootFolder = mySolutionToolset.GetDotNetCoreToolset()?.Cli.SdkRootFolder;
      if (!sdkRootFolder.IsNullOrEmpty())
      {
        var nugetFallbackFolder = sdkRootFolder / "NuGetFallbackFolder";
        if (nugetFallbackFolder.ExistsDirectory)
          return new[] {nugetFallbackFolder};
      }

      return EmptyList<VirtualFileSystemPath>.Instance;
    }
  }
}
