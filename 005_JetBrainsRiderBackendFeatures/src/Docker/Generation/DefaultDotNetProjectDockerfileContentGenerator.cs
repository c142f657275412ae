/*
 * Builds the text of a four-stage Dockerfile (base, build, publish, final) for a .NET Core
 * project. Generate picks runtime and SDK image names from the project type and framework version,
 * and computes the project's paths relative to the Dockerfile context. It then appends the stages
 * in order, with a blank line between them. Publish starts FROM build, and final starts FROM base
 * and uses COPY --from=publish, so the stages must be written in this order. A missing or
 * unsupported project type yields an empty string instead of partial content.
 */
using System;
using System.Text;
using JetBrains.Annotations;
using JetBrains.Application.Components;
using JetBrains.Application.Parts;
using JetBrains.Application.Threading;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.ProjectsHost.SolutionHost;
using JetBrains.ProjectModel.ProjectsHost.SolutionHost.Impl;
using JetBrains.Util;
using JetBrains.Util.Dotnet.TargetFrameworkIds;

namespace JetBrains.Rider.Backend.Features.Docker.Generation;

[SolutionComponent(Instantiation.DemandAnyThreadSafe)]
public class DefaultDotNetProjectDockerfileContentGenerator : IDotNetProjectDockerfileContentGenerator
{
  private ILogger myLogger;

  public DefaultDotNetProjectDockerfileContentGenerator(ILogger logger)
  {
    myLogger = logger;
  }

  /// <summary>
  /// Applies only to projects that the project model reports as .NET Core.
  /// </summary>
  public bool IsApplicable(IProject project)
  {
    return project.IsDotNetCoreProject();
  }

  public int Priority => 1;

  public string Generate(IProject project, TargetFrameworkId targetFrameworkId, DockerProjectType? projectType,
    VirtualFileSystemPath dockerfileContextPath)
  {
    myLogger.Trace("Generating default Dockerfile content for .NET project");

    // Without a project type no runtime image can be chosen, so nothing is generated.
    if (projectType == null)
    {
      myLogger.Trace("Project type is not specified");
      return string.Empty;
    }

    // Null for any project type other than Console or AspNet.
    var baseImages = GetBaseImages(projectType.Value, targetFrameworkId.Version);
    if (baseImages == null)
    {
      myLogger.Trace("Base images are not found");
      return string.Empty;
    }

    var projectStructure = DotNetProjectDockerfileContentGeneratorUtils.CalculateProjectStructureForDockerfile(project, dockerfileContextPath);

    var content = new StringBuilder();
    AppendBaseStage(content, projectType, baseImages.Value, targetFrameworkId);
    content.AppendLine();
    AppendBuildStage(content, project, baseImages.Value, projectStructure);
    content.AppendLine();
    AppendPublishStage(content, projectStructure);
    content.AppendLine();
    AppendFinalStage(content, project, targetFrameworkId);

    return content.ToString();
  }

  private static void AppendBaseStage(StringBuilder content, DockerProjectType? projectType,
    (string baseImage, string buildImage) baseImages, TargetFrameworkId targetFrameworkId)
  {
    // Framework major version 8 or higher adds the USER line and the 8080/8081 port pair; below 8
    // there is no USER line and ASP.NET projects expose 80 and 443. Example: AspNet on 8.0 gives
    // FROM mcr.microsoft.com/dotnet/aspnet:8.0 AS base, USER $APP_UID, WORKDIR /app, EXPOSE 8080,
    // EXPOSE 8081.
    var hasUserDirective = targetFrameworkId.Version.Major >= 8;

    content.AppendLine($"FROM {baseImages.baseImage} AS base");
    if (hasUserDirective)
    {
      // $APP_UID has no braces, so the interpolated string leaves it as literal text for Docker to
      // expand.
      content.AppendLine($"USER $APP_UID");
    }

    content.AppendLine("WORKDIR /app");

    if (projectType == DockerProjectType.AspNet)
    {
      if (hasUserDirective)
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
  }

  /// <summary>
  /// Generates Docker file build stage:
  ///
  /// FROM mcr.microsoft.com/dotnet/sdk:8.0 AS build
  /// ARG BUILD_CONFIGURATION=Release
  /// WORKDIR /src
  /// COPY ["ConsoleApp1/ConsoleApp1.csproj", "ConsoleApp1/"]
  /// COPY ["ClassLib1/ClassLib1.csproj", "ClassLib1/"]
  /// RUN dotnet restore "ConsoleApp1/ConsoleApp1.csproj"
  /// COPY . .
  /// WORKDIR "/src/ConsoleApp1"
  /// RUN dotnet build "./ConsoleApp1.csproj" -c $BUILD_CONFIGURATION -o /app/build
  /// </summary>
  private static void AppendBuildStage(StringBuilder content, IProject project,
    (string baseImage, string buildImage) baseImages, DotNetProjectDockerfileContentGeneratorUtils.DotNetProjectStructureForDockerfile projectStructure)
  {
    content.AppendLine($"FROM {baseImages.buildImage} AS build");
    content.AppendLine("ARG BUILD_CONFIGURATION=Release");
    content.AppendLine("WORKDIR /src");

    var projectDependenciesCalculator = project.GetSolution().ProjectsHostContainer().GetComponent<ProjectDependenciesCalculator>();
    using (project.Locks.UsingReadLock())
    {
      // Only project files are copied before restore, so Docker can reuse the restore layer when
      // sources change but project files do not.
      DotNetProjectDockerfileContentGeneratorUtils.AppendCopyInstructionsForProjectDependencies(content, project, projectDependenciesCalculator);
    }

    content.AppendLine($"RUN dotnet restore \"{projectStructure.ProjectFilePath}\"");
    // The whole context is copied only after restore; the build then runs from the project's own
    // directory.
    content.AppendLine("COPY . .");
    content.AppendLine($"WORKDIR \"/src/{projectStructure.ProjectDirectoryPath}\"");
    content.AppendLine($"RUN dotnet build \"./{projectStructure.ProjectFileName}\" -c $BUILD_CONFIGURATION -o /app/build");
  }

  /// <summary>
  /// Generates Docker file publish stage:
  ///
  /// FROM build AS publish
  /// ARG BUILD_CONFIGURATION=Release
  /// RUN dotnet publish "./ConsoleApp1.csproj" -c $BUILD_CONFIGURATION -o /app/publish /p:UseAppHost=false
  /// </summary>
  private static void AppendPublishStage(StringBuilder content, DotNetProjectDockerfileContentGeneratorUtils.DotNetProjectStructureForDockerfile projectStructure)
  {
    content.AppendLine("FROM build AS publish");
    content.AppendLine($"ARG BUILD_CONFIGURATION=Release");
    // UseAppHost=false skips the native executable host, since the final ENTRYPOINT starts the app
    // through dotnet.
    content.AppendLine($"RUN dotnet publish \"./{projectStructure.ProjectFileName}\" -c $BUILD_CONFIGURATION -o /app/publish /p:UseAppHost=false");
  }

  /// <summary>
  /// Generates Docker file final stage:
  ///
  /// FROM base AS final
  /// WORKDIR /app
  /// COPY --from=publish /app/publish .
  /// ENTRYPOINT ["dotnet", "ConsoleApp1.dll"]
  /// </summary>
  private static void AppendFinalStage(StringBuilder content, IProject project, TargetFrameworkId targetFrameworkId)
  {
    content.AppendLine("FROM base AS final");
    content.AppendLine("WORKDIR /app");
    content.AppendLine("COPY --from=publish /app/publish .");
    // Only the file name of the output for this target framework is used, for example
    // ConsoleApp1.dll, which resolves against WORKDIR /app.
    var dllName = project.GetOutputFilePath(targetFrameworkId).Name;
    // The doubled quotes in the verbatim string produce the JSON-array exec form of ENTRYPOINT.
    content.AppendLine($@"ENTRYPOINT [""dotnet"", ""{dllName}""]");
  }

  /// <summary>
  /// Example: Console on 3.1 gives mcr.microsoft.com/dotnet/core/runtime:3.1 and
  /// mcr.microsoft.com/dotnet/core/sdk:3.1; AspNet on 8.0 gives mcr.microsoft.com/dotnet/aspnet:8.0
  /// and mcr.microsoft.com/dotnet/sdk:8.0.
  /// </summary>
  private static (string baseImage, string buildImage)? GetBaseImages(DockerProjectType projectType, Version frameworkVersion)
  {
    string imageName;
    switch (projectType)
    {
      case DockerProjectType.Console:
        imageName = "runtime";
        break;
      case DockerProjectType.AspNet:
        imageName = "aspnet";
        break;
      default:
        return null;
    }

    // Keeps only major and minor, so version 6.0.1 becomes the tag 6.0.
    var version = frameworkVersion.ToString(2);
    // From major version 5 on, the image paths have no core segment.
    var baseImage = frameworkVersion.Major >= 5
      ? $"mcr.microsoft.com/dotnet/{imageName}:{version}"
      : $"mcr.microsoft.com/dotnet/core/{imageName}:{version}";
    var buildImage = frameworkVersion.Major >= 5
      ? $"mcr.microsoft.com/dotnet/sdk:{version}"
      : $"mcr.microsoft.com/dotnet/core/sdk:{version}";
    return (baseImage, buildImage);
  }
}
