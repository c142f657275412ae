/*
 * Supplies the unit test host provider used for debugging tests and the controller it creates,
 * which adjusts the debug session descriptor before launch. The provider only hands each launch to
 * a new RiderDebugHostController. The controller takes the base descriptor and sets runtime
 * arguments, a .NET Core root folder and, for CoreCLR sessions, a DOTNET_ROOT-style environment
 * variable. All three values come from static helpers that return an empty value when they do not
 * apply, so callers check for emptiness instead of null.
 */
using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.Application.platforms;
using JetBrains.Application.Processes;
using JetBrains.DataFlow;
using JetBrains.HabitatDetector;
using JetBrains.Lifetimes;
using JetBrains.Metadata.Access;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.BuildTools;
using JetBrains.ProjectModel.Platforms;
using JetBrains.MelbeTra.Feature.Services.DebuggerFacade;
using JetBrains.MelbeTra.Resources.Shell;
using JetBrains.MelbeTra.UnitTestFramework.Execution;
using JetBrains.MelbeTra.UnitTestFramework.Execution.Hosting;
using JetBrains.MelbeTra.UnitTestFramework.Execution.Launch;
using JetBrains.Util;
using JetBrains.Util.Dotnet.TargetFrameworkIds;
using JetBrains.Util.Logging;

namespace JetBrains.Rider.Backend.Features.UnitTesting
{
  [UnitTestHostProvider]
  public class RiderDebugHostProvider : DebugHostProvider
  {
    public RiderDebugHostProvider(IDebuggerFacade debuggerFacade, ILogger logger)
      : base(debuggerFacade)
    {
    }

    public override ITaskRunnerHostController CreateHostController(IUnitTestLaunch launch)
    {
      // A fresh controller is built per launch, with its own logger rather than the one injected
      // into the provider.
      return new RiderDebugHostController(launch, myDebuggerFacade, Logger.GetLogger<RiderDebugHostController>());
    }
  }

  public class RiderDebugHostController : DebugHostController
  {
    /// <summary>
    /// The process start info patcher is looked up from the launch's solution, so a controller can
    /// only be created once the launch has a solution.
    /// </summary>
    public RiderDebugHostController(IUnitTestLaunch launch, IDebuggerFacade debuggerFacade, ILogger logger)
      : base(launch, debuggerFacade, launch.Solution.GetComponent<ISolutionProcessStartInfoPatcher>(), logger)
    {
    }

    protected override DebugSessionDescriptor PrepareDebugSessionDescriptor(IUnitTestRun run, System.Diagnostics.ProcessStartInfo startInfo)
    {
      var debugSessionDescriptor = base.PrepareDebugSessionDescriptor(run, startInfo);

      // Runtime arguments are recomputed per run, so an empty string here replaces anything the
      // base descriptor set.
      debugSessionDescriptor.RuntimeArgs = GetRuntimeArgs(run);
      // For non-.NET Core runs the helper returns an empty path, so the descriptor gets an empty
      // root path rather than a stale one.
      debugSessionDescriptor.DotNetCoreRootPath = GetRootPath(run).ToVirtualFileSystemPath();
      // The dotnet root variable is only relevant to CoreCLR sessions; other runtimes keep the
      // environment unchanged.
      if (debugSessionDescriptor.IsCoreClr)
      {
        // The toolset component may be missing, in which case the helper yields an empty path and
        // no variable is set.
        var dotNetRootPath = GetDotNetRootPath(run.Launch.Solution.TryGetComponent<ISolutionToolset>());
        if (!dotNetRootPath.IsEmpty)
          EnvironmentVariableMutator.DotnetRoot(dotNetRootPath).Mutate(debugSessionDescriptor.EnvironmentVariables);
      }

      return debugSessionDescriptor;
    }

    private static string GetRuntimeArgs(IUnitTestRun run)
    {
      // Architecture flags are only passed on macOS; on Windows or Linux every platform gets an
      // empty argument string.
      if (PlatformUtil.RuntimePlatform != JetPlatform.MacOsX)
        return string.Empty;

      // For example, on macOS an AnyCpu assembly preferring AnyCpu gets "--arch=64", both x86
      // variants get "--arch=32", and any other platform gets no flag.
      return run.RuntimeEnvironment.TargetPlatform switch
      {
        TargetPlatform.Managed_AnyCpu_PrefAnyCpu => "--arch=64",
        TargetPlatform.Managed_X86_PrefAnyCpu => "--arch=32",
        TargetPlatform.Managed_X86_PrefX86 => "--arch=32",
        _ => string.Empty
      };
    }

    [NotNull]
    private static FileSystemPath GetDotNetRootPath([CanBeNull] ISolutionToolset solutionToolset)
    {
      // this is paranoid as dotnet cli installation is mandatory when solutionToolset provided
      return solutionToolset?.GetDotNetCoreToolset()
               ?.
               Cli
               .InstallationFolder.ToNativeFileSystemPath()
             ?? FileSystemPath.Empty;
    }

    
    private FileSystemPath GetRootPath(IUnitTestRun run)
    {
      // Only module runtimes targeting .NET Core need a root folder; anything else, including
      // non-module environments, returns the empty path.
      if (!(run.RuntimeEnvironment is IModuleRuntimeEnvironment moduleRuntimeEnvironment) ||
          !moduleRuntimeEnvironment.TargetFrameworkId.IsNetCoreApp)
        return FileSystemPath.Empty;

      var runtimePlatformManager = Shell.Instance.GetComponent<IPlatformManager>();
      
      var rootPath = FileSystemPath.Empty;
      
      // Platforms are requested for a NetCoreApp framework id built from the run's framework
      // version and the module's project.
      var platform = runtimePlatformManager
       .GetRuntimePlatforms(
         TargetFrameworkId.Create(FrameworkIdentifier.NetCoreApp, run.TargetFrameworkId.Version),
         moduleRuntimeEnvironment.Project,
         null
       ).SingleItem();
      // If no single platform comes back, the root stays empty, matching the other early exits.
      if (platform != null)
        rootPath = platform.RootFolder.ToNativeFileSystemPath();

      return rootPath;
    }
  }
}
