/*
 * Project helpers for the builder: one wraps a project's file path and property names into a
 * single evaluation request, and the other detects Uno projects by SDK name.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Features.SolutionBuilders;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.SolutionBuilder.Extensions
{
  internal static class ProjectExtensions
  {
    public static IReadOnlyCollection<ProjectPropertiesToEvaluate> CreatePropertiesToEvaluate(
      [NotNull] this IProject project, params string[] properties)
    {
      return new[]
      {
        new ProjectPropertiesToEvaluate(project.ProjectFileLocation.FullPath, properties)
      };
    }
    
    public static bool IsUnoProject([NotNull] this IProject project)
    {
      // This is a case-insensitive prefix test. A missing platform or SDK makes the comparison
      // null rather than true, so the result is false.
      return project.ProjectProperties.DotNetCorePlatform?.Sdk?.StartsWith("Uno.Sdk", System.StringComparison.OrdinalIgnoreCase) == true;
    }
  }
}
