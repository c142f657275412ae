// Stand-in for NuGet's MSBuildNuGetProject: a project whose packages its packages.config names,
// extracted into a packages folder.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using NuGet.Packaging;

namespace NuGet.ProjectManagement
{
  /// <summary>
  /// A packages.config project: each call re-reads packages.config in the given folder, returning
  /// no packages when the file is absent, while FolderNuGetProject resolves the extraction folder.
  /// </summary>
  public class MSBuildNuGetProject : NuGetProject
  {
    private readonly string myPackagesConfigFolderPath;

    public MSBuildNuGetProject(string folderNuGetProjectPath, string packagesConfigFolderPath, Dictionary<string, object> metadata = null) : base(metadata)
    {
      FolderNuGetProject = new FolderNuGetProject(folderNuGetProjectPath);
      myPackagesConfigFolderPath = packagesConfigFolderPath;
    }

    /// <summary>The NuGet project of the project system's project, named after it.</summary>
    public MSBuildNuGetProject(IMSBuildProjectSystem msbuildNuGetProjectSystem, string folderNuGetProjectPath, string packagesConfigFolderPath)
      : this(folderNuGetProjectPath, packagesConfigFolderPath, new Dictionary<string, object>
      {
        [NuGetProjectMetadataKeys.Name] = msbuildNuGetProjectSystem.ProjectName,
        [NuGetProjectMetadataKeys.UniqueName] = msbuildNuGetProjectSystem.ProjectUniqueName,
        [NuGetProjectMetadataKeys.FullPath] = msbuildNuGetProjectSystem.ProjectFullPath
      })
    {
      ProjectSystem = msbuildNuGetProjectSystem;
    }

    public IMSBuildProjectSystem ProjectSystem { get; }

    public FolderNuGetProject FolderNuGetProject { get; }

    public override Task<IEnumerable<PackageReference>> GetInstalledPackagesAsync(CancellationToken token)
    {
      token.ThrowIfCancellationRequested();
      var packagesConfig = Path.Combine(myPackagesConfigFolderPath, "packages.config");
      if (!File.Exists(packagesConfig)) return Task.FromResult(Enumerable.Empty<PackageReference>());
      using var stream = File.OpenRead(packagesConfig);
      return Task.FromResult<IEnumerable<PackageReference>>(new PackagesConfigReader(stream).GetPackages().ToList());
    }
  }
}
