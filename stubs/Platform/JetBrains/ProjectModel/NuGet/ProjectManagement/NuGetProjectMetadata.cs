// Stand-in for the vendor platform's metadata of the NuGet project of a project (its names, file,
// id and target framework, under NuGet's metadata keys).
using System.Collections.Generic;
using System.Linq;
using NuGet.ProjectManagement;

namespace JetBrains.ProjectModel.NuGet.ProjectManagement
{
  public static class NuGetProjectMetadata
  {
    public static Dictionary<string, object> Of(IProject project) => new Dictionary<string, object>
    {
      [NuGetProjectMetadataKeys.Name] = project.Name,
      [NuGetProjectMetadataKeys.UniqueName] = project.Name,
      [NuGetProjectMetadataKeys.FullPath] = project.ProjectFileLocation.FullPath,
      [NuGetProjectMetadataKeys.ProjectId] = project.Guid.ToString(),
      [NuGetProjectMetadataKeys.TargetFramework] = project.TargetFrameworkIds.FirstOrDefault()?.UniqueString ?? ""
    };
  }
}
