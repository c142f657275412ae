/*
 * Works out where NuGet restore output goes for an MSBuild project, both as a path object and as a
 * string, by reading evaluated project properties from the project description.
 * GetRestoreOutputPathString builds on GetRestoreOutputSystemPath and guarantees a trailing
 * separator.
 */
using JetBrains.Annotations;
using JetBrains.Platform.MsBuildHost.Models;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.MSBuild;
using JetBrains.ProjectModel.NuGet.Common;
using JetBrains.ProjectModel.ProjectsHost.MsBuild;
using JetBrains.ProjectModel.ProjectsHost.NuGet;
using JetBrains.Util;
using System;

namespace JetBrains.Rider.Backend.Features.NuGet
{
  [SolutionInstanceComponent]
  public class RiderNuGetRestoreOutputPathResolver : NuGetRestoreOutputPathResolver
  {
    public RiderNuGetRestoreOutputPathResolver(IMsBuildVersionResolver versionResolver) : base(versionResolver)
    {
    }

    [NotNull]
    [PublicAPI]
    public FileSystemPath GetRestoreOutputSystemPath([NotNull] RdProjectDescription rdProjectDescription, [NotNull] MsBuildProject msBuildProject)
    {
      // With newer MSBuild, MSBuildProjectExtensionsPath is parsed as given; otherwise
      // BaseIntermediateOutputPath is parsed relative to the directory holding the project file,
      // so obj\ beside C:\src\App\App.csproj resolves under C:\src\App.
      if (IsNewMsBuild())
        return FileSystemPath.Parse(rdProjectDescription.GetPropertyValue("MSBuildProjectExtensionsPath"));
      return FileSystemPath.ParseRelativelyTo(rdProjectDescription.GetPropertyValue("BaseIntermediateOutputPath"), msBuildProject.ProjectMark.Location.ToNativeFileSystemPath().Directory);
    }

    [NotNull]
    [PublicAPI]
    public string GetRestoreOutputPathString([NotNull] RdProjectDescription rdProjectDescription, [NotNull] MsBuildProject msBuildProject)
    {
      var restoreOutputPath = Cache.Utils.PrepareNugetPath(GetRestoreOutputSystemPath(rdProjectDescription, msBuildProject));
      // Appends the solution context's path separator only when it is missing, so callers can
      // append file names directly and an existing separator is not doubled.
      if (!restoreOutputPath.EndsWith(FileSystemDefinition.GetPathSeparator(InteractionContext.SolutionContext)))
        restoreOutputPath += FileSystemDefinition.GetPathSeparator(InteractionContext.SolutionContext);
      return restoreOutputPath;
    }
  }
}
