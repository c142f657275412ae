/*
 * Builds the text of a multi-stage Dockerfile for a single console or ASP.NET project: a runtime
 * base stage, an SDK build stage, a publish stage and a final stage that copies the published
 * output onto the base. CreateDockerFile derives image names from the project's single target
 * framework version and paths relative to the solution directory, which acts as the build context.
 * The Node.js install step is added only when RequiresNodeJs finds npm commands in the project
 * file. Project files are copied before the restore step while the project read lock is held.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using JetBrains.Annotations;
using JetBrains.Application.Threading;
using JetBrains.Diagnostics;
using JetBrains.Platform.MsBuildHost.Autodetect.Advanced;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Model2.Assemblies.Interfaces;
using JetBrains.ProjectModel.ProjectsHost;
using JetBrains.ProjectModel.ProjectsHost.MsBuild.Internal;
using JetBrains.ProjectModel.ProjectsHost.SolutionHost;
using JetBrains.ProjectModel.ProjectsHost.SolutionHost.Impl;
using JetBrains.MelbeTra.Feature.Services.Util;
using JetBrains.Util;
using JetBrains.Util.Dotnet.TargetFrameworkIds;
using JetBrains.Util.Logging;

namespace JetBrains.Rider.Backend.Features.Docker.Generation
{
  public static class ConsoleDockerFileGenerator
  {
    private static readonly ILogger ourLogger = JetBrains.Util.Logging.Logger.GetLogger(typeof(ConsoleDockerFileGenerator));

    [NotNull]
    public static string CreateDockerFile(
      [NotNull] IProject project,
      DockerTargetPlatform targetPlatform)
    {
      // Only Console and AspNet project types get past this assertion and the image choice below;
      // any other type throws ArgumentOutOfRangeException.
      var projectType = Assertion.NotNull(DockerProjectTypeEx.TryGet(project), "projectType != null");

      // The assertion fails whenever SingleItem falls back to its null default, so the generator
      // works only when it yields one framework id.
      var targetFrameworkId = Assertion.NotNull(project.TargetFrameworkIds.SingleItem((TargetFrameworkId) null), "targetFrameworkId != null");

      var dotnetVersion = targetFrameworkId.Version;
      var builder = new StringBuilder();

      var subImageName = projectType == DockerProjectType.Console
        ? "runtime"
        : projectType == DockerProjectType.AspNet
          ? "aspnet"
          : throw new ArgumentOutOfRangeException();
      // Two components give the image tag, e.g. version 6.0 yields ":6.0" and version 3.1 yields
      // ":3.1".
      var dotnetVersionString = dotnetVersion.ToString(2);
      // Majors below 5 use the older core/ path segment, e.g. an AspNet project on 3.1 gets
      // "core/aspnet:3.1" while one on 6.0 gets "aspnet:6.0".
      var runtimeImageName = dotnetVersion.Major >= 5
        ? $"mcr.microsoft.com/dotnet/{subImageName}:{dotnetVersionString}"
        : $"mcr.microsoft.com/dotnet/core/{subImageName}:{dotnetVersionString}";
      var sdkImageName = dotnetVersion.Major >= 5
        ? $"mcr.microsoft.com/dotnet/sdk:{dotnetVersionString}"
        : $"mcr.microsoft.com/dotnet/core/sdk:{dotnetVersionString}";

      // Paths are made relative to the solution directory because the build stage copies that
      // whole tree into /src, e.g. Sln/App/App.csproj gives "App/App.csproj" and directory "App".
      var projectRelativePath = project.ProjectFileLocation.MakeRelativeTo(project.GetSolution().SolutionDirectory);
      var projectRelativeLocation = projectRelativePath.NormalizeSeparators(FileSystemPathEx.SeparatorStyle.Unix);
      var projectName = project.ProjectFileLocation.Name;
      var projectRelativeDirectory = projectRelativePath.Parent.NormalizeSeparators(FileSystemPathEx.SeparatorStyle.Unix);

      builder.AppendLine($"FROM {runtimeImageName} AS base");
      builder.AppendLine("WORKDIR /app");
      // Only ASP.NET projects expose ports 80 and 443 in the base stage.
      if (projectType == DockerProjectType.AspNet)
      {
        builder.AppendLine("EXPOSE 80");
        builder.AppendLine("EXPOSE 443");
      }

      builder.AppendLine();
      builder.AppendLine($"FROM {sdkImageName} AS build");

      if (RequiresNodeJs(project, projectType, targetPlatform))
      {
        builder.AppendLine();
        builder.AppendLine("# Install Node.js");
        builder.AppendLine("RUN curl -fsSL https://deb.nodesource.com/setup_14.x | bash - \\");
        builder.AppendLine("    && apt-get install -y \\");
        builder.AppendLine("        nodejs \\");
        builder.AppendLine("    && rm -rf /var/lib/apt/lists/*");
        builder.AppendLine();
      }

      builder.AppendLine("WORKDIR /src");
      var projectsCalculator = project.GetSolution().ProjectsHostContainer().GetComponent<ProjectDependenciesCalculator>();
      // The dependency walk starts with an empty set of project marks and runs under the project
      // read lock.
      using (project.Locks.UsingReadLock())
        CopyProjectWithDependencies(builder, project, projectsCalculator, new HashSet<IProjectMark>());

      // Restore runs when only the project files have been copied, so the Docker layer for this
      // step depends on those files alone; the rest of the sources follow with COPY . .
      builder.AppendLine($"RUN dotnet restore \"{projectRelativeLocation}\"");
      builder.AppendLine("COPY . .");
      builder.AppendLine($"WORKDIR \"/src/{projectRelativeDirectory}\"");
      builder.AppendLine($"RUN dotnet build \"{projectName}\" -c Release -o /app/build");

      builder.AppendLine();
      builder.AppendLine("FROM build AS publish");
      builder.AppendLine($"RUN dotnet publish \"{projectName}\" -c Release -o /app/publish /p:UseAppHost=false");

      builder.AppendLine();
      builder.AppendLine("FROM base AS final");
      builder.AppendLine("WORKDIR /app");
      builder.AppendLine("COPY --from=publish /app/publish .");
      // The entry point runs the project's output file name for the asserted framework id through
      // dotnet.
      var fileName = project.GetOutputFilePath(targetFrameworkId).Name;
      builder.AppendLine($"ENTRYPOINT [\"dotnet\", \"{fileName}\"]");

      return builder.ToString();
    }

    /// <summary>
    /// Emits one COPY line that puts a project file into its own folder under /src, e.g.
    /// "Lib/Lib.csproj" becomes COPY ["Lib/Lib.csproj", "Lib/"], while a project at the solution
    /// root has an empty parent and gets "./".
    /// </summary>
    private static void CopyProject(
      [NotNull] StringBuilder content,
      [NotNull] IProjectMark projectMark,
      [NotNull] ISolution solution)
    {
      var relativePath = projectMark.Location.MakeRelativeTo(solution.SolutionDirectory);
      var relativePathUnix = relativePath.NormalizeSeparators(FileSystemPathEx.SeparatorStyle.Unix);
      var relativeFolder = relativePath.Parent.NormalizeSeparators(FileSystemPathEx.SeparatorStyle.Unix);
      if (relativeFolder.IsEmpty())
        relativeFolder = ".";

      content.AppendLine($"COPY [\"{relativePathUnix}\", \"{relativeFolder}/\"]");
    }

    /// <summary>
    /// Node.js is considered only for ASP.NET projects targeting Linux; the MSBuild file is then
    /// read and any Exec command starting with "npm " across its targets answers true. A missing
    /// project mark or root element gives false, and exceptions raised inside are handed to the
    /// logger's Catch.
    /// </summary>
    private static bool RequiresNodeJs(IProject project, DockerProjectType projectType, DockerTargetPlatform targetPlatform)
    {
      if (targetPlatform == DockerTargetPlatform.Linux &&
          projectType == DockerProjectType.AspNet)
      {
        return ourLogger.Catch(() =>
        {
          var projectMark = project.GetProjectMark();
          if (projectMark == null) return false;

          var projectElement = new MsBuildProjectFileReader(projectMark).Document.DocumentElement;
          if (projectElement == null) return false;

          if (BuildToolProjectParser.GetExecuteCommandsInTargets(projectElement).Values
                .SelectMany(x => x).Any(v => v.StartsWith("npm ")))
            return true;

          return false;
        });
      }

      return false;
    }
  }
}
