/*
 * Offers a WCF service runnable project on Windows that runs a flavoured single-framework library
 * through the WcfSvcHost.exe of an installed Visual Studio. Installations are sorted by Version4,
 * newest first. The first one whose install directory holds WcfSvcHost.exe is used, and the method
 * returns on that iteration. The output passes any StartArguments, then the built assembly as
 * /service: and, if it exists, the default app config as /config:. This provider also lists the
 * Web kind as hidden.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Features;
using JetBrains.ProjectModel.Properties;
using JetBrains.ProjectModel.Properties.Flavours;
using JetBrains.ProjectModel.Properties.Managed;
using JetBrains.Rider.Model;
using JetBrains.MelbeTra.Features.Running;
using JetBrains.MelbeTra.Psi;
using JetBrains.Util;
using static JetBrains.Util.DevEnv.DevenvHostDiscovery;
using JetBrains.Util.Logging;

namespace JetBrains.Rider.Backend.Features.ProjectModel.RunnableProjectsHost.RunnableProjectProviders
{
  [SolutionComponent]
  public class WcfServiceRunnableProjectProvider : IRunnableProjectProvider
  {
    private readonly ILogger myLogger;
    /// <summary>
    /// Unlike the sibling providers, which return an empty list, this one reports the common Web
    /// kind as hidden.
    /// </summary>
    public IEnumerable<RunnableProjectKind> HiddenRunnableProjectKinds { get; } = new List<RunnableProjectKind>
    {
      CommonRunnableProjectKinds.Web
    };

    public WcfServiceRunnableProjectProvider(ILogger logger)
    {
      myLogger = logger;
    }

    /// <summary>
    /// Returns true only when there is exactly one target framework, a managed configuration for it
    /// with output type LIBRARY, and the WcfServiceProjectFlavor flavour.
    /// </summary>
    private static bool IsWcfServiceClassLibrary(IProject project)
    {
      if (project.TargetFrameworkIds.Count != 1)
        return false;

      var targetFrameworkId = project.TargetFrameworkIds.Single();
      var managedConfig = project.ProjectProperties.TryGetConfiguration<IManagedProjectConfiguration>(targetFrameworkId);
      return managedConfig != null && managedConfig.OutputType == ProjectOutputType.LIBRARY &&
             project.HasFlavour<WcfServiceProjectFlavor>();
    }

    public RunnableProject? CreateRunnableProject(IProject project, string name, string fullName, IconModel? icon)
    {
      if (!PlatformUtil.IsRunningUnderWindows)
        return null;
      if (!IsWcfServiceClassLibrary(project))
        return null;

      // The list starts as null. If the lambda inside Logger.Catch does not assign it, the null
      // check below treats that as a detection problem, which is a different case from finding no
      // installations.
      List<InstalledVs>? installedVsList = null;
      Logger.Catch(() =>
      {
        installedVsList = JetBrains.Util.DevEnv.DevenvHostDiscovery.EnumInstalledVs().OrderByDescending(vs => vs.Version4)
          .ToList();
      });

      if (installedVsList == null)
      {
        myLogger.Trace("Couldn't detect runnable project because VS detection has a problem");
        return null;
      }

      // An empty list only logs here. The loop then does nothing and the method falls through to
      // the final trace and null.
      if (installedVsList.IsEmpty())
        myLogger.Trace("Skip WcfSvcHost.exe discover because Visual Studio installations not found");

      foreach (var vs in installedVsList)
      {
        var wcfSvcPath = vs.InstallDir / "WcfSvcHost.exe";
        if (!wcfSvcPath.ExistsFile)
        {
          myLogger.Trace("File {0} does not exist", wcfSvcPath.FullPath);
          continue;
        }

        var targetFrameworkIds = project.TargetFrameworkIds.ToList();
        if (targetFrameworkIds.Count != 1)
        {
          myLogger.Trace($"Project with multiple TFM not supported");
          return null;
        }
        var outputs = new List<ProjectOutput>();
        var targetFrameworkId = targetFrameworkIds[0];
        // If there is no active configuration, the method returns null right away instead of
        // trying the next installation.
        var projectConfiguration = project.ProjectProperties.ActiveConfigurations.TryGetConfiguration(targetFrameworkId);
        if (projectConfiguration == null)
          return null;
        // StartArguments is split on single spaces with empty entries dropped, and "/service:"
        // plus the output path in platform separators is appended last. For example, "/a  /b"
        // becomes "/a", "/b", "/service:<output path>".
        var startArguments = new List<string>(projectConfiguration.PropertiesCollection
          .GetReadOnlyValueSafe("StartArguments", "").Split(' ', StringSplitOptions.RemoveEmptyEntries)) {"/service:" + project.GetOutputFilePath(targetFrameworkId).NormalizeSeparators(FileSystemPathEx.SeparatorStyle.Platform)};
        var defaultAppConfigPath = AppConfigUtil.GetDefaultAppConfigPath(project);
        if (defaultAppConfigPath.ExistsFile)
          startArguments.Add("/config:" + defaultAppConfigPath.NormalizeSeparators(FileSystemPathEx.SeparatorStyle.Platform));

        // The host runs from the directory of the project's output file, with the built arguments.
        outputs.Add(ProjectOutputBuilder.Create(targetFrameworkId.ToRdTargetFrameworkInfo(),
          wcfSvcPath.NormalizeSeparators(), startArguments, project.GetOutputFilePath(targetFrameworkId).Directory.NormalizeSeparators()));

        return new RunnableProject(name, fullName, FileSystemPathEx.NormalizeSeparators(project.ProjectFileLocation), CommonRunnableProjectKinds.WcfService, outputs,
          new List<EnvironmentVariable>(), null, new List<CustomAttribute>());
      }

      // Reached when no installations were found or none of them has WcfSvcHost.exe in its install
      // directory.
      myLogger.Trace("Couldn't detect runnable project because any VS with WCF support not found");
      return null;
    }
  }
}
