/*
 * Decides, before a solution loads, whether a .NET SDK should be downloaded, and then asks the
 * client-side InstallSdkModel to install it. Execute runs TryCalculateVersionForInstall, which
 * first applies the settings gate in CheckSettings and then takes either the SDK fields of a
 * non-default global.json or a channel from the highest .NET Core target framework across the
 * projects. StartInstall is public and checks the settings again, because the MSBuild project
 * listener also calls it after load. When the install reports a result, the toolset and runtime
 * are refreshed and the returned task completes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using JetBrains.Annotations;
using JetBrains.Application.Parts;
using JetBrains.Application.platforms;
using JetBrains.Application.platforms.GlobalJson;
using JetBrains.Application.Settings;
using JetBrains.Application.Settings.DataContext;
using JetBrains.Application.Threading;
using JetBrains.Collections.Viewable;
using JetBrains.Core;
using JetBrains.Diagnostics.StringInterpolation;
using JetBrains.Lifetimes;
using JetBrains.Platform.MsBuildHost.Autodetect.Advanced;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.BuildTools;
using JetBrains.ProjectModel.ProjectsHost;
using JetBrains.ProjectModel.ProjectsHost.MsBuild;
using JetBrains.ProjectModel.ProjectsHost.SolutionHost;
using JetBrains.ProjectModel.Tasks;
using JetBrains.RdBackend.Common.Features.Toolset;
using JetBrains.RdBackend.Common.Features.Toolset.Detecting;
using JetBrains.Rider.Model;
using JetBrains.Util;
using JetBrains.Util.Dotnet.TargetFrameworkIds;
using NuGet.Versioning;

namespace JetBrains.Rider.Backend.Features.ProjectModel.Install.Sdk
{
  [SolutionInstanceComponent(Instantiation.ContainerAsyncPrimaryThread)]
  public class RiderInstallSdkOperation : IPreSolutionLoadOperation
  {
    private readonly InstallSdkModel myInstallSdkModel;
    private readonly Lifetime myLifetime;
    private readonly ISolution mySolution;
    private readonly IShellLocks myLocks;
    private readonly ISolutionToolset mySolutionToolset;
    private readonly IContextBoundSettingsStoreLive mySettingsStoreLive;
    private readonly RiderBuildToolAutoDetector myRiderBuildToolAutoDetector;
    private readonly ILogger myLogger;
    private readonly RiderApplicationRuntime myRuntime;
    private readonly InstallSdkUsagesCollector myUsagesCollector;

    public RiderInstallSdkOperation(IShellLocks locks,
      ISolutionToolset solutionToolset,
      ISolution solution,
      InstallSdkModel installSdkModel,
      Lifetime lifetime,
      ISettingsStore settingsStore,
      ILogger logger,
      RiderBuildToolAutoDetector riderBuildToolAutoDetector,
      RiderApplicationRuntime runtime,
      InstallSdkUsagesCollector usagesCollector)
    {
      myLocks = locks;
      mySolutionToolset = solutionToolset;
      myInstallSdkModel = installSdkModel;
      myLifetime = lifetime;
      myLogger = logger;
      myRiderBuildToolAutoDetector = riderBuildToolAutoDetector;
      myRuntime = runtime;
      myUsagesCollector = usagesCollector;
      mySolution = solution;
      // use live to switch off option even if we already start executing
      mySettingsStoreLive = settingsStore.BindToContextLive(lifetime, ContextRange.Smart(solution.ToDataContext2()));
    }
    
    public int Priority => 1;

    public Task Execute()
    {
      // When no install is warranted, a completed task is returned so the load is not held up.
      if (!TryCalculateVersionForInstall(out var version, out var channel, out var rollForward, out var allowPrerelease))
      {
        return Task.CompletedTask;
      }

      return StartInstall(new RdInstallModel(version, channel, rollForward, allowPrerelease));
    }

    /// <summary>
    /// Returns true only when build tool settings can be read, any configured dotnet CLI path sits
    /// directly in ~/.dotnet, and AutoDownloadSdk is on. Each refusal is logged and counted with
    /// its own reason.
    /// </summary>
    private bool CheckSettings()
    {
      var buildToolSettings = ReadBuildToolSettings();
      if (buildToolSettings == null)
      {
        myUsagesCollector.LogSkipAutoInstall(InstallSdkUsagesCollector.SkipInstallationReason
          .CantRetrieveBuildToolSettings);
        
        myLogger.Warn("Skip auto-install SDK. Reason: can't retrieve build tool setings.");
        return false;
      }

      var buildToolSettingsCliExePath = VirtualFileSystemPathExtensions.ParseVirtualPathSafe(buildToolSettings.DotNetCliExePath, InteractionContext.SolutionContext);
      // Compared against the CLI path's Parent, so ~/.dotnet/dotnet passes while
      // ~/.dotnet/x/dotnet or /usr/share/dotnet/dotnet does not.
      var homeDirectoryPath = InteractionContext.SolutionContext.EnvironmentInteraction.GetFolderPath(Environment.SpecialFolder.UserProfile) / ".dotnet";

      // An empty CLI path counts as not configured, so auto-install stays allowed.
      if (buildToolSettingsCliExePath.IsNotEmpty && buildToolSettingsCliExePath.Parent != homeDirectoryPath)
      {
        myUsagesCollector.LogSkipAutoInstall(InstallSdkUsagesCollector.SkipInstallationReason
          .CliExePathSetToNotHomeDirectory);
        
        myLogger.Info("Skip auto-install SDK. Reason: dotnet cli exe path is set to some value other than ~/.dotnet.");
        return false;
      }

      if (!buildToolSettings.AutoDownloadSdk)
      {
        myUsagesCollector.LogSkipAutoInstall(InstallSdkUsagesCollector.SkipInstallationReason
          .AutoDownloadSettingsTurnedOff);
        
        myLogger.Info("Skip auto-install SDK. Reason: AutoDownloadSdk settings is switched off");
        return false;
      }

      return true;
    }

    /// <summary>
    /// All outputs start as null. On true, either version, roll-forward and prerelease come from
    /// global.json, or only channel is set, and channel may still be null.
    /// </summary>
    private bool TryCalculateVersionForInstall([CanBeNull] out string version,
      [CanBeNull] out string channel,
      [CanBeNull] out RdRollForwardPolicy? rdRollForward,
      [CanBeNull] out bool? allowPrerelease)
    {
      version = null;
      channel = null;
      rdRollForward = null;
      allowPrerelease = null;
      
      if (!CheckSettings())
      {
        return false;
      }

      var slnToolset = mySolutionToolset.GetDotNetCoreToolset();
      var model = GlobalJsonParser.FindAndParse(mySolution.SolutionDirectory);
      // A non-default global.json takes precedence over project analysis. An SDK already resolved
      // by the toolset is treated as satisfying it.
      if (!model.Equals(GlobalJsonModel.Default))
      {
        if (slnToolset?.Sdk != null)
        {
          myUsagesCollector.LogSkipAutoInstall(InstallSdkUsagesCollector.SkipInstallationReason
            .AlreadyHaveSuitableSdkForThisGlobalJson);
          
          myLogger.Info("Skip auto-install SDK. Reason: we already have suitable SDK for global.json.");
          return false;
        }
        
        // SdkVersion may be absent, which leaves version null while roll-forward and prerelease
        // are still passed on.
        version = model.SdkVersion?.ToNormalizedString();
        rdRollForward = model.RollForward.ToRdModel();
        allowPrerelease = model.AllowPrerelease;

        return true;
      }

      var projectPaths = mySolution.GetSolutionMark()?.GetProjectLocations();
      if (projectPaths.IsNullOrEmpty())
      {
        myUsagesCollector.LogSkipAutoInstall(InstallSdkUsagesCollector.SkipInstallationReason
          .NoProjectsInSolution);
        
        myLogger.Info("Skip auto-install SDK. Reason: no projects in solution.");
        return false;
      }

      // Two placeholder tools with empty paths and version 17 are offered to the auto-detector.
      // One launches through .NET Core and the other does not, so the selection only reveals which
      // kind of build the projects need.
      var notExistingCoreTool = new FakeDotNetCoreMsBuildTool(17);
      var notExistingMsBuildTool = new FakeMsBuildTool(17);
      var buildTools = new List<IBuildTool> {notExistingCoreTool, notExistingMsBuildTool};

      var selectedAdvancedTool = myRiderBuildToolAutoDetector.Select(
        mySolution.SolutionFilePath,
        projectPaths,
        buildTools,out var buildToolProjectInfo);


      // A null result, or the non-Core placeholder, means the projects need classic MSBuild, which
      // this install cannot serve.
      if (selectedAdvancedTool == null || selectedAdvancedTool.Equals(notExistingMsBuildTool))
      {
        myUsagesCollector.LogSkipAutoInstall(InstallSdkUsagesCollector.SkipInstallationReason
          .BuildToolAutoDetectorDetectedNotCoreBuildTool);
        
        myLogger.Info("Skip auto-install SDK. Reason: build tool auto detector detected not core build tool.");
        return false;
      }


      // Classic-framework projects yield null, the others yield their highest framework, and only
      // .NET Core app ids are kept. Example: projects with net6.0;net8.0 and net472 give [net8.0].
      var maxTfm = buildToolProjectInfo
        .Select(x => x.TargetsClassicFramework ? null : x.TargetFrameworks.Max())
        .SelectNotNull(x => x != null && x.IsNetCoreApp ? x : null)
        .ToIReadOnlyList();

      var maxTargetFrameworkId = maxTfm.IsEmpty() ? null : maxTfm.Max();

      // With no Core framework found but some SDK present, nothing is installed. With no SDK at
      // all, the method goes on and returns a null channel.
      if (maxTargetFrameworkId == null)
      {
        if (slnToolset?.Sdk != null)
        {
          myUsagesCollector.LogSkipAutoInstall(InstallSdkUsagesCollector.SkipInstallationReason
            .CouldNotRetrieveMaxTargetFrameworkFromProjectsSomeSdkAlreadyExists);
          
          myLogger.Info(
            "Skip auto-install SDK. Reason: couldn't retrieve max target framework from projects. Some SDK already exists.");
          return false;
        }
      }

      if (maxTargetFrameworkId != null)
      {
        // Example: a net6.0 maximum with an existing 8.0.x SDK compares as lower and skips.
        if (slnToolset?.Sdk != null && maxTargetFrameworkId.Version <= slnToolset.Sdk.Version.Version)
        {
          myUsagesCollector.LogSkipAutoInstall(InstallSdkUsagesCollector.SkipInstallationReason
            .MaxTargetFrameworkFromProjectsLowerThanExistingSdkVersion);
          
          myLogger.Info(
            "Skip auto-install SDK. Reason: max target framework from projects lower than existing SDK version.");
          return false;
        }
      }

      // Only major and minor are kept, so net8.0 becomes channel "8.0".
      channel = maxTargetFrameworkId != null
        ? $"{maxTargetFrameworkId.Version.Major}.{maxTargetFrameworkId.Version.Minor}"
        : null;
      return true;
    }


    /// <summary>
    /// The settings are checked again here because this entry point is also reached without
    /// Execute. The method must run off the main thread. The returned task completes only from the
    /// result callback below.
    /// </summary>
    public Task StartInstall(RdInstallModel installModel)
    {
      if (!CheckSettings())
      {
        return Task.CompletedTask;
      }
      myLocks.AssertNonMainThread();
      
      myUsagesCollector.LogStartAutoInstall();
      myLogger.Info($"Start auto-install SDK. model: {installModel}");

      var taskSource = new TaskCompletionSource<Unit>();

      myInstallSdkModel.Install.Start(myLifetime, installModel).Result.Advise(myLifetime, result =>
      {
        // The refreshes run before SetResult, so code awaiting the returned task continues after
        // both have been requested.
        mySolutionToolset.Refresh();
        myRuntime.Refresh.Fire(Unit.Instance);
        taskSource.SetResult(Unit.Instance);
      });

      return taskSource.Task;
    }

    private BuildToolSettings ReadBuildToolSettings()
    {
      return mySettingsStoreLive.GetKey<BuildToolSettings>(SettingsOptimization.OptimizeDefault);
    }

    /// <summary>
    /// A placeholder that stands for a .NET Core build. It has empty paths, and its
    /// UseDotNetCoreForLaunch of true is what the selection check distinguishes.
    /// </summary>
    private class FakeDotNetCoreMsBuildTool : BuildToolBase
    {
      public FakeDotNetCoreMsBuildTool(uint version) : base(new Version2(version, 0),
        VirtualFileSystemPath.GetEmptyPathFor(InteractionContext.SolutionContext),
        VirtualFileSystemPath.GetEmptyPathFor(InteractionContext.SolutionContext))
      {
      }

      public override int Priority => 1;
      public override bool UseDotNetCoreForLaunch => true;
    }

    /// <summary>
    /// The classic-MSBuild counterpart. Being selected means no SDK install is attempted.
    /// </summary>
    private class FakeMsBuildTool : BuildToolBase
    {
      public FakeMsBuildTool(uint version) : base(new Version2(version, 0),
        VirtualFileSystemPath.GetEmptyPathFor(InteractionContext.SolutionContext),
        VirtualFileSystemPath.GetEmptyPathFor(InteractionContext.SolutionContext))
      {
      }

      public override int Priority => 0;
      public override bool UseDotNetCoreForLaunch => false;
    }
  }
}
