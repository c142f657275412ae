/*
 * Recognizes WiX projects by a project file extension of wixproj, compared without the dot using
 * FileSystemDefinition.PathStringComparison. IProject and IProjectMark get the same check, made
 * against the project file location and the mark location respectively.
 */
using JetBrains.Annotations;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.ProjectsHost;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.ProjectModel.WixProjects
{
  public static class WixExtensions
  {
    public const string ProjectExtension = "wixproj";

    public static bool IsWixProject([NotNull] this IProject project)
    {
      return project.ProjectFileLocation.ExtensionNoDot.Equals(ProjectExtension, FileSystemDefinition.PathStringComparison);
    }

    public static bool IsWixProject([NotNull] this IProjectMark project)
    {
      return project.Location.ExtensionNoDot.Equals(ProjectExtension, FileSystemDefinition.PathStringComparison);
    }
  }
}
