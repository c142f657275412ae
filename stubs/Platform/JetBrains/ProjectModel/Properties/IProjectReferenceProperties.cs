// Stand-in for the vendor platform's IProjectReferenceProperties: the properties of a project's
// reference, with the item it comes from.
using JetBrains.ProjectModel.ProjectsHost.MsBuild.Internal;

namespace JetBrains.ProjectModel.Properties
{
  public interface IProjectReferenceProperties
  {
    /// <summary>Whether the referenced module is copied to the project's output.</summary>
    bool CopyLocal { get; }
    MsBuildProjectReferenceOrigin Origin { get; }
  }
}
