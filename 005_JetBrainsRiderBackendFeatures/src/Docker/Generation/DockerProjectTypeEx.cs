/*
 * Classifies a project as a Docker-capable console app or ASP.NET Core app. It runs the project
 * through a chain of checks: valid, .NET Core, no XAML platform, and one netcoreapp framework of
 * major version 2 or more. It then reads the capabilities of the project's managed configuration.
 * DockerProjectTypeCapabilitiesRequest is a shell component implementing IProjectCapabilityRequest
 * that declares the two capability names TryGet looks for. Any failing check gives null rather
 * than an error, and exceptions inside the try are logged and also turned into null.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.Application.Parts;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.ProjectsHost.MsBuild;
using JetBrains.ProjectModel.Properties;
using JetBrains.ProjectModel.Properties.Managed;
using JetBrains.MelbeTra.Psi.Xaml.Impl.Util;
using JetBrains.Util;
using JetBrains.Util.Logging;

namespace JetBrains.Rider.Backend.Features.Docker.Generation
{
  public static class DockerProjectTypeEx
  {
    public static DockerProjectType? TryGet([NotNull] this IProject project)
    {
      if (!project.IsValid())
        return null;

      if (!project.IsDotNetCoreProject())
        return null;

      try
      {
        if (project.GetAllPossiblePlatforms() != XamlPlatform.None)
          return null;

        var targetFrameworkId = project.TargetFrameworkIds.SingleItem();

        // For example netcoreapp1.1 is rejected and netcoreapp2.0 passes; the null test covers the
        // case where SingleItem yields no id.
        if (targetFrameworkId == null || !targetFrameworkId.IsNetCoreApp || targetFrameworkId.Version.Major < 2)
          return null;

        var projectConfiguration = project.ProjectProperties.TryGetConfiguration<IManagedProjectConfiguration>(targetFrameworkId);
        if (projectConfiguration == null)
          return null;

        // ASP.NET Core is tested first, so a project reporting both capabilities is classified as
        // AspNet.
        if (projectConfiguration.CapabilitiesCollection.Contains(DockerProjectTypeCapabilitiesRequest.AspNetCoreCapability))
          return DockerProjectType.AspNet;

        if (projectConfiguration.CapabilitiesCollection.Contains(DockerProjectTypeCapabilitiesRequest.CrossPlatformExecutableCapability))
          return DockerProjectType.Console;

        return null;
      }
      catch (System.Exception ex)
      {
        Logger.LogException(ex);
        return null;
      }
    }
  }

  [ShellComponent(InstantiationEx.LegacyDefault)]
  public class DockerProjectTypeCapabilitiesRequest : IProjectCapabilityRequest
  {
    public const string AspNetCoreCapability = "AspNetCore";
    public const string CrossPlatformExecutableCapability = "CrossPlatformExecutable";

    public IEnumerable<string> RequestedCapabilities => new[]
    {
      AspNetCoreCapability,
      CrossPlatformExecutableCapability,
    };
  }
}
