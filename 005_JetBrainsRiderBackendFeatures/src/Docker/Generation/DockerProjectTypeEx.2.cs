/*
 * Classifies a .NET Core project as an ASP.NET or console Docker target, using the capabilities
 * its managed configuration reports, and declares those two capability names as a shell component.
 * TryGet returns null for invalid, non-.NET Core, XAML-platform or pre-2.0 projects, when no
 * configuration is found, and when neither capability is present.
 */
#nullable disable
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.ProjectModel;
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
      if (!project.IsValid() || !project.IsDotNetCoreProject())
        return null;

      try
      {
        // Any detected XAML platform rules the project out, even if it also has a matching
        // capability.
        if (project.GetAllPossiblePlatforms() != XamlPlatform.None)
          return null;
        
        var projectFramework = project.TargetFrameworkIds.SingleItem();
        // A null framework, a non-NetCoreApp framework or a major version below 2 all fail this
        // pattern; for example netcoreapp3.1 passes, netcoreapp1.1 does not.
        if (projectFramework is not {IsNetCoreApp: true, Version.Major: >= 2})
          return null;

        var managedProjectConfiguration = project.ProjectProperties.TryGetConfiguration<IManagedProjectConfiguration>(projectFramework);
        if (managedProjectConfiguration == null)
          return null;
        
        // ASP.NET Core is tested first, so a project reporting both capabilities is classified as
        // AspNet.
        if (managedProjectConfiguration.CapabilitiesCollection.Contains(DockerProjectTypeCapabilitiesRequest.AspNetCoreCapability))
          return DockerProjectType.AspNet;

        if (managedProjectConfiguration.CapabilitiesCollection.Contains(DockerProjectTypeCapabilitiesRequest.CrossPlatformExecutableCapability))
          return DockerProjectType.Console;
      }
      catch (Exception ex)
      {
        // Failures are logged and fall through to the null result instead of propagating to the
        // caller.
        Logger.LogException(ex);
      }
      return null;
    }

  }

  [ShellComponent]
  public class DockerProjectTypeCapabilitiesRequest : IProjectCapabilityRequest
  {
    public const string AspNetCoreCapability = "AspNetCore";
    public const string CrossPlatformExecutableCapability = "CrossPlatformExecutable";

    /// <summary>
    /// Names the two capabilities that TryGet looks up in CapabilitiesCollection.
    /// </summary>
    public IEnumerable<string> RequestedCapabilities => new[]
    {
      AspNetCoreCapability, 
      CrossPlatformExecutableCapability
    };
  }
}
