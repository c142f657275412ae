// Stand-in for the vendor platform's helpers that tell SQL projects (.sqlproj files) and their kind:
// SDK-style, or the older (legacy) format.
using System;
using JetBrains.ProjectModel.ProjectsHost;
using JetBrains.ProjectModel.Properties;
using JetBrains.ProjectModel.Properties.Sqlproj;

namespace JetBrains.ProjectModel
{
  public static class SqlProjectEx
  {
    public static bool IsSqlProject(this IProject project) => project?.ProjectProperties is ISqlProjectProperties;
    public static bool IsSqlProject(this IProjectProperties properties) => properties is ISqlProjectProperties;
    public static bool IsSqlProject(this IProjectMark mark) => mark.TypeGuid == ProjectTypesGuid.SqlServerDatabaseProject;
    public static bool IsSdkSqlProject(this IProject project) => project.IsSqlProject() && project.IsDotNetCoreProject();
    public static bool IsLegacySqlProject(this IProject project) => project.IsSqlProject() && !project.IsDotNetCoreProject();
  }
}
