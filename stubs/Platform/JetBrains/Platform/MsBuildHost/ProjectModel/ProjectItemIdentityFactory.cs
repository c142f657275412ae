// Stand-in for the vendor platform's ProjectItemIdentityFactory: the identity of an MSBuild item by
// its type, include and, where given, a metadata value.
using JetBrains.Platform.MsBuildHost.Models;

namespace JetBrains.Platform.MsBuildHost.ProjectModel
{
  public static class ProjectItemIdentityFactory
  {
    public static RdProjectItemIdentity Create(string itemType, string include, string condition, string metadataName = null, string metadataValue = null) =>
      new RdProjectItemIdentity(itemType, include, metadataName, metadataValue);
  }
}
