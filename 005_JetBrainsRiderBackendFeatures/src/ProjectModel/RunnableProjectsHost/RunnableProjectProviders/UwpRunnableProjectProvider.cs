/*
 * Creates a UWP runnable project whose single output runs a WinRT launcher binary built for the
 * project's platform. Only the x64 and ARM64 platform kinds map to an architecture, and any other
 * kind is logged and rejected. The launcher is named through MelbeTraNativeFiles and looked up in
 * the injected ApplicationPackagesFiles. Exactly one file must match, or an error is logged and
 * null is returned.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Application;
using JetBrains.HabitatDetector;
using JetBrains.ProjectModel;
using JetBrains.Rider.Backend.Features.DeploymentHost.DeploymentProviders.Uwp;
using JetBrains.Rider.Model;
using JetBrains.MelbeTra.BuildScript;
using JetBrains.MelbeTra.Features.Running;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.ProjectModel.RunnableProjectsHost.RunnableProjectProviders
{
  [SolutionComponent]
  public class UwpRunnableProjectProvider : IRunnableProjectProvider
  {
    private readonly ILogger myLogger;
    private readonly ApplicationPackagesFiles myApplicationPackagesFiles;

    public UwpRunnableProjectProvider(ILogger logger, ApplicationPackagesFiles applicationPackagesFiles)
    {
      myLogger = logger;
      myApplicationPackagesFiles = applicationPackagesFiles;
    }

    public RunnableProject? CreateRunnableProject(IProject project, string name, string fullName,
      IconModel? icon)
    {
      // A project with no platform kind returns null without writing a log entry.
      var platformKind = UwpProjectModelUtils.TryGetPlatformKind(project);
      if (platformKind == null)
        return null;

      // Any platform kind not listed, x86 for example, maps to null and is rejected with a trace.
      var habitatArchitecture = platformKind.PlatformKind switch
      {
        ApplicationPlatformKind.x64 => JetArchitecture.X64,
        ApplicationPlatformKind.ARM64 => JetArchitecture.Arm64,
        _ => default(JetArchitecture?)
      };
      if (habitatArchitecture == null)
      {
        myLogger.Trace($"Platform {platformKind.PlatformKind} not supported");
        return null;
      }

      var winRtLauncher = MelbeTraNativeFiles.GetWinRTLauncher(new JetRuntimeId(JetPlatform.Windows, habitatArchitecture.Value), false);
      var winRtFiles = myApplicationPackagesFiles.GetFiles(winRtLauncher).ToList();
      // Both zero and several matches are rejected. This case is logged as an error, not a trace.
      if (winRtFiles.Count != 1)
      {
        myLogger.Error($"WinRtLauncher for architecture {habitatArchitecture.Value.ToPresentableString()} not found");
        return null;
      }

      var winrtPath = winRtFiles[0].GetAbsolutePath();
      // The single output runs the launcher with no arguments from the project's directory, uses
      // the platform kind's target framework, and has an empty output directory.
      var outputs = new List<ProjectOutput>
      {
        ProjectOutputBuilder.Create(platformKind.TargetFramework.ToRdTargetFrameworkInfo(),
          FileSystemPathEx.NormalizeSeparators(winrtPath), new List<string>(),
          FileSystemPathEx.NormalizeSeparators((project.ProjectFileLocation.Directory)),
          outputDir: "")
      };

      // The kind comes from UwpDeploymentProvider, not from CommonRunnableProjectKinds.
      return new RunnableProject(name, fullName, FileSystemPathEx.NormalizeSeparators(project.ProjectFileLocation),
        UwpDeploymentProvider.UwpRunnableProjectKind, outputs, new List<EnvironmentVariable>(), null, new List<CustomAttribute>());
    }

    public IEnumerable<RunnableProjectKind> HiddenRunnableProjectKinds => EmptyList<RunnableProjectKind>.Instance;
  }
}
