/*
 * Builds the text of a multi-stage Dockerfile for a console or ASP.NET project. The stages are a
 * runtime base stage, an SDK build stage, a publish stage, and a final stage that copies the
 * published output onto the base. Base images come from the project type and the target framework
 * version. A Node.js install step is added for Linux ASP.NET projects whose MSBuild targets run
 * npm commands. COPY lines for the project's dependencies are emitted under the project read lock
 * before restore.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using JetBrains.Application;
using JetBrains.Application.Components;
using JetBrains.Application.Settings;
using JetBrains.Application.Threading;
using JetBrains.ProjectModel;
using JetBrains.Util;
using JetBrains.Util.Dotnet.TargetFrameworkIds;
using JetBrains.ProjectModel.Model2.Assemblies.Interfaces;
using JetBrains.ProjectModel.ProjectsHost;
using JetBrains.ProjectModel.ProjectsHost.MsBuild.Internal;
using JetBrains.ProjectModel.ProjectsHost.SolutionHost;
using JetBrains.ProjectModel.ProjectsHost.SolutionHost.Impl;
using JetBrains.Platform.MsBuildHost.Autodetect.Advanced;
using JetBrains.Util.Logging;

namespace JetBrains.Rider.Backend.Features.Docker.Generation;

public static partial class DockerfileContentGenerator
{
  private static readonly ILogger ourLogger = Logger.GetLogger(typeof(DockerfileContentGenerator));

  public static string Generate(IProject project, TargetFrameworkId targetFrameworkId, DockerProjectType? projectType,
    VirtualFileSystemPath dockerfileContextPath, DockerTargetPlatform targetPlatform)
  {
    // An empty string is returned both for an unknown project type and for types with no base
    // image, so callers cannot tell these two cases apart.
    if (projectType == null)
      return string.Empty;

    var images = GetBaseImages(projectType.Value, targetFrameworkId.Version);
    if (images == null)
      return string.Empty;

    // True for any major version of 8 or higher, so 9.0 also gets the APP_UID user and ports
    // 8080/8081 instead of 80/443.
    var isDotNet8 = targetFrameworkId.Version.Major >= 8;

    // Paths are relative to the Docker build context and use Unix separators. For example, context
    // C:\sln and project C:\sln\Web\Web.csproj give "Web/Web.csproj" and the directory "Web".
    var projectFilePath = project.ProjectFileLocation.MakeRelativeTo(dockerfileContextPath);
    var projectFilePathPosix = projectFilePath.NormalizeSeparators(FileSystemPathEx.SeparatorStyle.Unix);
    var projectFileName = project.ProjectFileLocation.Name;
    var projectDirectoryPath = projectFilePath.Parent.NormalizeSeparators(FileSystemPathEx.SeparatorStyle.Unix);

    var content = new StringBuilder();

    content.AppendLine($"FROM {images.Value.runtimeImageTag} AS base");

    if (isDotNet8)
    {
      content.AppendLine("USER $APP_UID");
    }

    content.AppendLine("WORKDIR /app");

    if (projectType == DockerProjectType.AspNet)
    {
      if (isDotNet8)
      {
        content.AppendLine("EXPOSE 8080");
        content.AppendLine("EXPOSE 8081");
      }
      else
      {
        content.AppendLine("EXPOSE 80");
        content.AppendLine("EXPOSE 443");
      }
    }

    content.AppendLine();
    content.AppendLine($"FROM {images.Value.sdkImageTag} AS build");
    content.AppendLine("ARG BUILD_CONFIGURATION=Release");

    if (RequiresNodeJs(project, projectType.Value, targetPlatform))
    {
      content.AppendLine();
      content.AppendLine("# Install Node.js");
      content.AppendLine("RUN curl -fsSL https://deb.nodesource.com/setup_14.x | bash - \\");
      content.AppendLine("    && apt-get install -y \\");
      content.AppendLine("        nodejs \\");
      content.AppendLine("    && rm -rf /var/lib/apt/lists/*");
      content.AppendLine();
    }

    content.AppendLine("WORKDIR /src");

    var projectDependenciesCalculator =
      project.GetSolution().ProjectsHostContainer().GetComponent<ProjectDependenciesCalculator>();
    using (project.Locks.UsingReadLock())
    {
      // Dependency project files are copied before restore, with a fresh empty set of marks for
      // this walk. Restore can then run before COPY . ., so the restored layer is reused when only
      // the sources change.
      DotNetProjectDockerfileContentGeneratorUtils.AppendCopyInstructionsForProjectDependencies(content, project, projectDependenciesCalculator,
        new HashSet<IProjectMark>());
    }

    content.AppendLine($"RUN dotnet restore \"{projectFilePathPosix}\"");


    content.AppendLine("COPY . .");
    content.AppendLine($"WORKDIR \"/src/{projectDirectoryPath}\"");
    content.AppendLine($"RUN dotnet build \"{projectFileName}\" -c $BUILD_CONFIGURATION -o /app/build");

    content.AppendLine();
    content.AppendLine("FROM build AS publish");
    content.AppendLine("ARG BUILD_CONFIGURATION=Release");
    // UseAppHost=false publishes without a native launcher, matching the ENTRYPOINT below that
    // starts the assembly through dotnet.
    content.AppendLine(
      $"RUN dotnet publish \"{projectFileName}\" -c $BUILD_CONFIGURATION -o /app/publish /p:UseAppHost=false");

    content.AppendLine();
    content.AppendLine("FROM base AS final");
    content.AppendLine("WORKDIR /app");

    content.AppendLine("COPY --from=publish /app/publish .");

    // The entry point uses the output file name for the given target framework, for example
    // Web.dll.
    var assemblyName = project.GetOutputFilePath(targetFrameworkId).Name;

    content.AppendLine($"ENTRYPOINT [\"dotnet\", \"{assemblyName}\"]");

    return content.ToString();
  }

  /// <summary>
  /// Returns null for project types other than Console and AspNet. The version string is
  /// major.minor, so framework 8.0 with AspNet gives dotnet/aspnet:8.0 and dotnet/sdk:8.0. Versions
  /// below 5, such as 3.1, use the dotnet/core/ path instead.
  /// </summary>
  private static (string runtimeImageTag, string sdkImageTag)? GetBaseImages(DockerProjectType projectType, Version frameworkVersion)
  {
    var imageType = projectType switch
    {
      DockerProjectType.Console => "runtime",
      DockerProjectType.AspNet => "aspnet",
      _ => null
    };
    if (imageType == null) return null;

    var version = frameworkVersion.ToString(2);

    var runtimeImageTag = frameworkVersion.Major >= 5
      ? $"mcr.microsoft.com/dotnet/{imageType}:{version}"
      : $"mcr.microsoft.com/dotnet/core/{imageType}:{version}";


    var sdkImageTag = frameworkVersion.Major >= 5
      ? $"mcr.microsoft.com/dotnet/sdk:{version}"
      : $"mcr.microsoft.com/dotnet/core/sdk:{version}";

    return (runtimeImageTag, sdkImageTag);
  }

  /// <summary>
  /// Emits a COPY of one project file into its own directory, relative to the solution directory.
  /// For example, Lib/Lib.csproj gives COPY ["Lib/Lib.csproj", "Lib/"]. A project at the solution
  /// root gets "." as its directory, so the target reads "./".
  /// </summary>
  private static void CopyProject(StringBuilder content, IProjectMark projectMark, ISolution solution)
  {
    var projectRelativePath = projectMark.Location.MakeRelativeTo(solution.SolutionDirectory);
    var projectFilePath = projectRelativePath.NormalizeSeparators(FileSystemPathEx.SeparatorStyle.Unix);
    var projectDirectoryPath = projectRelativePath.Parent.NormalizeSeparators(FileSystemPathEx.SeparatorStyle.Unix);
    if (projectDirectoryPath.IsEmpty())
      projectDirectoryPath = @".";
    
    content.AppendLine($"COPY [\"{projectFilePath}\", \"{projectDirectoryPath}/\"]");
  }

  /// <summary>
  /// Returns true only for Linux ASP.NET projects whose project file runs a command starting with
  /// "npm " in an Exec task inside a target. Exceptions while reading the project file are caught
  /// and logged.
  /// </summary>
  private static bool RequiresNodeJs(IProject project, DockerProjectType projectType,
    DockerTargetPlatform targetPlatform)
  {
    if (targetPlatform != DockerTargetPlatform.Linux || projectType != DockerProjectType.AspNet)
      return false;

    return ourLogger.Catch(() =>
    {
      var projectMark = project.GetProjectMark();
      if (projectMark == null)
        return false;

      var document = new MsBuildProjectFileReader(projectMark).Document;

      var projectElement = document.DocumentElement;
      if (projectElement == null)
        return false;

      var targetElements = BuildToolProjectParser.GetExecuteCommandsInTargets(projectElement);
      // Each target maps to its list of commands; the identity selector flattens them into one
      // sequence to test.
      if (targetElements.Values.SelectMany(IdentityFunc<List<string>>.Instance).Any(v => v.StartsWith("npm ")))
        return true;

      return false;
    });
  }
}
