// Stand-in for the vendor platform's ProjectReferencesBuilder: the properties of a reference read
// from its MSBuild item.
using JetBrains.Platform.MsBuildHost.ProjectModel;
using JetBrains.ProjectModel.ProjectsHost.MsBuild.Internal;
using JetBrains.ProjectModel.Properties;

namespace JetBrains.ProjectModel.Update
{
  public static class ProjectReferencesBuilder
  {
    /// <summary>The reference's properties; it is copied locally as its Private metadata says, else by the default.</summary>
    public static IProjectReferenceProperties GetProperties(MsBuildProjectItem item, bool copyLocalByDefault, MsBuildProjectReferenceOrigin origin)
    {
      var copyLocal = item.GetMetadataValueOrNull("Private") is { } isPrivate ? bool.TryParse(isPrivate.Trim(), out var value) && value : copyLocalByDefault;
      return new Properties(copyLocal, origin);
    }

    private sealed record Properties(bool CopyLocal, MsBuildProjectReferenceOrigin Origin) : IProjectReferenceProperties;
  }
}
