/*
 * Extension methods that produce path-based names for NuGet and IDE projects.
 */
using System.Linq;
using JetBrains.Annotations;
using JetBrains.ProjectModel;
using JetBrains.Rider.PMC.Plugin.NuGet.Exceptions;
using JetBrains.Util;
using NuGet.ProjectManagement;

namespace JetBrains.Rider.PMC.Plugin.NuGet.Util
{
  public static class ProjectExtensions
  {
    [NotNull]
    public static string GetFullPath(this NuGetProject project)
    {
      // Throws NuGetProjectMetadataException when the project has no FullPath metadata.
      if (!project.TryGetMetadata("FullPath", out string value))
        throw new NuGetProjectMetadataException("FullPath");

      return value;
    }

    public static string GetUniqueName([NotNull] this IProject project)
    {
      var basePath = project.GetSolution().SolutionDirectory;
      var fullFilePath = project.ProjectFileLocation;

      // A project with no project file is named by its location's full path instead.
      if (fullFilePath.IsEmpty)
        return project.Location.FullPath;

      return fullFilePath.TryMakeRelativeTo(basePath).FullPath;
    }

    public static string GetCustomUniqueName([NotNull] this IProject project)
    {
      // Joins the names of the path chain's items in reverse order with backslashes.
      return project.GetPathChain().Reverse()
        .AggregateString("\\", (builder, item) => builder.Append(item.Name));
    }
  }
}
