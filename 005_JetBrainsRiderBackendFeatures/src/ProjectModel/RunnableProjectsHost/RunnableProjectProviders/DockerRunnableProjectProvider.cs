/*
 * Builds a runnable project of the Docker kind for a .NET Core project that either sets the
 * DockerfileFile property or has a launch settings profile whose command name is Docker.
 * CreateRunnableProject resolves the Dockerfile path and requires that file to exist.
 * AddCustomAttributes then collects the build context, a .NET 8 flag, the Dockerfile properties, a
 * container name and, when a Docker profile was found, its port and SSL settings. Each value is
 * passed on as a custom attribute, and any failed check returns null after a trace message.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.DotNetCore;
using JetBrains.ProjectModel.Properties;
using JetBrains.MelbeTra.Features.Running;
using JetBrains.Rider.Backend.Features.Docker;
using JetBrains.Rider.Model;
using JetBrains.Util;
using JetBrains.Util.Dotnet.TargetFrameworkIds;
using ProfileContent = JetBrains.ProjectModel.DotNetCore.LaunchSettingsJson.ProfileContent;

namespace JetBrains.Rider.Backend.Features.ProjectModel.RunnableProjectsHost.RunnableProjectProviders
{
  [SolutionComponent]
  public class DockerRunnableProjectProvider : IRunnableProjectProvider
  {
    private const string Dockerfile = "Dockerfile";

    /// <summary>
    /// Reads launchSettings.json profiles, and is used only to find the first profile with the
    /// Docker command name.
    /// </summary>
    private readonly DotNetCoreLaunchSettingsJsonProfileProvider myLaunchSettingsProvider;
    private readonly ILogger myLogger;

    public DockerRunnableProjectProvider(DotNetCoreLaunchSettingsJsonProfileProvider launchSettingsProvider, ILogger logger)
    {
      myLaunchSettingsProvider = launchSettingsProvider;
      myLogger = logger;
    }

    public RunnableProject CreateRunnableProject(IProject project, string name, string fullName, IconModel icon)
    {
      if (!project.IsDotNetCoreProject())
      {
        myLogger.Trace($"{name}: Project is not a .NET Core Project.");
        return null;
      }

      var dockerfileFile = project.GetUniqueRequestedProjectProperty("DockerfileFile");
      var dockerProfile = GetDockerLaunchProfile(project);
      // Either signal is enough; when only the profile exists, the Dockerfile path falls back to
      // the default file next to the project.
      if (dockerfileFile.IsNullOrEmpty() && dockerProfile == null)
      {
        myLogger.Trace($"{name}: Project is not a Docker Project.");
        return null;
      }

      var dockerfilePath = GetDockerfilePath(project, dockerfileFile);
      if (!dockerfilePath.ExistsFile)
      {
        myLogger.Trace($"{name}: Unable to find appropriate Dockerfile path.");
        return null;
      }

      var customAttributes = new List<CustomAttribute>
      {
        new CustomAttribute(Key.DockerfilePath, dockerfilePath.FullPath)
      };
      AddCustomAttributes(project, dockerfilePath, dockerProfile, customAttributes);

      return new RunnableProject(
        name,
        fullName,
        project.ProjectFileLocation.NormalizeSeparators(FileSystemPathEx.SeparatorStyle.Unix),
        CommonRunnableProjectKinds.Docker,
        new List<ProjectOutput>(),
        new List<EnvironmentVariable>(),
        (string) null,
        customAttributes);
    }

    /// <summary>
    /// Returns null when the project has no launch settings file or when no profile has the
    /// CommandName Docker; if several profiles have it, the first one is used.
    /// </summary>
    private ProfileContent GetDockerLaunchProfile(IProject project)
    {
      if (!myLaunchSettingsProvider.HasLaunchSettingsJson(project))
        return null;

      return myLaunchSettingsProvider.TryGetLaunchJsonSettingsProfiles(project).Profiles
        .FirstOrDefault(it => it.CommandName == "Docker");
    }

    /// <summary>
    /// An absolute DockerfileFile value is used as is, and a relative one is resolved against the
    /// project file's directory. A missing or unparseable value gives the file named Dockerfile in
    /// that directory.
    /// </summary>
    private static VirtualFileSystemPath GetDockerfilePath(IProject project, string dockerfileFile)
    {
      if (dockerfileFile.IsNullOrEmpty())
        return project.ProjectFileLocation.Parent / Dockerfile;

      var path = dockerfileFile.ParseVirtualPathSafe(InteractionContext.Local, FileSystemPathInternStrategy.INTERN);
      if (path.IsEmpty)
        return project.ProjectFileLocation.Parent / Dockerfile;

      if (path.IsAbsolute)
        return path;

      var relativePath = path.AsRelative();
      return project.ProjectFileLocation.Parent / relativePath;
    }

    private static void AddCustomAttributes(IProject project, VirtualFileSystemPath dockerfilePath, ProfileContent profile, List<CustomAttribute> attributes)
    {
      var context = project.GetUniqueRequestedProjectProperty("DockerfileContext");
      var contextPath = GetDockerfileContextPath(project, context, dockerfilePath);
      attributes.Add(new CustomAttribute(Key.DockerfileContext, contextPath.FullPath));

      // Only a framework id returned by SingleItem is checked, and a null result skips the flag;
      // for example, a net8.0 target has major version 8 and sets the flag, while net6.0 does not.
      var targetFrameworkId = project.TargetFrameworkIds.SingleItem(default(TargetFrameworkId));
      if (targetFrameworkId != null && targetFrameworkId.Version.Major >= 8)
        attributes.Add(new CustomAttribute(Key.DockerNet8OrHigher, "true"));

      AddProjectAttributes(project, attributes);
      // The container name is the project name with the symbols rejected by DockerNameUtil
      // removed.
      attributes.Add(new CustomAttribute(Key.DockerContainerName, DockerNameUtil.RemoveInvalidSymbols(project.Name)));

      if (profile != null)
        AddProfileAttributes(profile, attributes);
    }

    /// <summary>
    /// The context is resolved relative to the Dockerfile's directory, not the project's. An unset
    /// or unparseable value, or one that is not an existing directory, falls back to the solution
    /// directory. For example, a Dockerfile in src/App with a context of .. gives src.
    /// </summary>
    private static VirtualFileSystemPath GetDockerfileContextPath(IProject project, string context, VirtualFileSystemPath dockerfilePath)
    {
      if (context.IsNullOrEmpty())
        return project.GetSolution().SolutionDirectory;

      var relativePath = RelativePath.TryParse(context);
      if (relativePath.IsEmpty)
        return project.GetSolution().SolutionDirectory;

      var contextPath = dockerfilePath.Parent / relativePath;
      if (!contextPath.ExistsDirectory)
        return project.GetSolution().SolutionDirectory;

      return contextPath;
    }

    private static void AddProjectAttributes(IProject project, List<CustomAttribute> customAttributes)
    {
      AddAttributeIfNotNull(project, customAttributes, "DockerfileBuildArguments", Key.DockerfileBuildArguments);
      AddAttributeIfNotNull(project, customAttributes, "DockerfileRunArguments", Key.DockerfileRunArguments);
      AddAttributeIfNotNull(project, customAttributes, "DockerfileTag", Key.DockerfileTag);
      // The ContainerDevelopmentMode property fills the same DockerDevelopmentMode key that the
      // Compose provider fills from its DockerDevelopmentMode property.
      AddAttributeIfNotNull(project, customAttributes, "ContainerDevelopmentMode", Key.DockerDevelopmentMode);
    }

    private static void AddAttributeIfNotNull(IProject project, List<CustomAttribute> attributes, string property, Key key)
    {
      var value = project.GetUniqueRequestedProjectProperty(property);
      if (!string.IsNullOrEmpty(value))
        attributes.Add(new CustomAttribute(key, value));
    }

    /// <summary>
    /// Ports of zero are skipped, and the boolean flags are added, as "true", only when they are
    /// set.
    /// </summary>
    private static void AddProfileAttributes(ProfileContent profile, List<CustomAttribute> attributes)
    {
      if (profile.HttpPort != 0)
        attributes.Add(new CustomAttribute(Key.DockerHttpPort, profile.HttpPort.ToString()));

      if (profile.SslPort != 0)
        attributes.Add(new CustomAttribute(Key.DockerSslPort, profile.SslPort.ToString()));

      if (profile.PublishAllPorts)
        attributes.Add(new CustomAttribute(Key.DockerPublishAllPorts, "true"));

      if (profile.UseSsl)
        attributes.Add(new CustomAttribute(Key.DockerUseSsl, "true"));
    }

    public IEnumerable<RunnableProjectKind> HiddenRunnableProjectKinds => EmptyList<RunnableProjectKind>.Instance;
  }
}
