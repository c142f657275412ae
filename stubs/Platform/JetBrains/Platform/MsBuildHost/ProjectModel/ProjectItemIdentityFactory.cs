// Stand-in for the vendor platform's ProjectItemIdentityFactory: the identity of an MSBuild item by
// its type, include and, where given, a metadata value.
using JetBrains.Platform.MsBuildHost.Models;

namespace JetBrains.Platform.MsBuildHost.ProjectModel
{
  public static class ProjectItemIdentityFactory
  {
    public static RdProjectItemIdentity Create(string itemType, string include, string condition, string metadataName = null, string metadataValue = null) =>
      new RdProjectItemIdentity(itemType, include, metadataName, metadataValue);

    /// <summary>The identity of the item that holds a project file: its build action and its path relative to the project.</summary>
    public static RdProjectItemIdentity GetProjectItemIdentity(this JetBrains.ProjectModel.IProjectFile projectFile) =>
      new RdProjectItemIdentity(projectFile.Properties.GetBuildAction(null).Value, projectFile.Location.MakeRelativeTo(projectFile.GetProject().Location).FullPath, null, null);
  }
}
