/*
 * Publishes the solution's active .NET runtime setup to the protocol model. This covers the Mono
 * executable, the dotnet CLI, its installed SDKs and selected SDK version, and the non-native x86
 * and x64 CLIs. The snapshot is built once in the constructor and rebuilt on every toolset Changed
 * event for the component's lifetime.
 */
using System.Collections.Generic;
using JetBrains.Application.platforms;
using JetBrains.Application.Threading;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.BuildTools;
using JetBrains.Rd.Base;
using JetBrains.RdBackend.Common.Features.Toolset;
using JetBrains.Rider.Model;
using JetBrains.MelbeTra.Feature.Services.Protocol;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Runtime
{
  [SolutionComponent]
  public class RiderDotNetActiveRuntimeHost
  {
    private readonly ILogger myLogger;
    private readonly RiderSolutionToolset myRiderSolutionToolset;
    private readonly DotNetActiveRuntimeModel myRdDotNetActiveRuntimeHost;

    public RiderDotNetActiveRuntimeHost(Lifetime lifetime, ILogger logger,
      RiderSolutionToolset riderSolutionToolset, SolutionModel solutionModel)
    {
      myLogger = logger;
      myRiderSolutionToolset = riderSolutionToolset;

      myRdDotNetActiveRuntimeHost = solutionModel.GetCurrentSolution().GetDotNetActiveRuntimeModel();

      DoInvalidate();

      riderSolutionToolset.Changed.Advise(lifetime, DoInvalidate);
    }

    private void DoInvalidate()
    {
      // Each lookup goes through null-conditionals, so a missing runtime or toolset leaves that
      // path or version null instead of failing; only the SDK list falls back, to an empty list.
      var monoPath = myRiderSolutionToolset.GetMonoRuntime()?.ExePath.FileAccessPath;
      var dotnetCoreToolset = myRiderSolutionToolset.GetDotNetCoreToolset();
      var dotnetCliPath = dotnetCoreToolset?.Cli.ExePath.FileAccessPath;
      var dotnetArmX86CliPath = myRiderSolutionToolset.GetNonNativeX86DotNetCoreToolset()?.Cli.ExePath.FileAccessPath;
      var dotnetArmX64CliPath = myRiderSolutionToolset.GetNonNativeX64DotNetCoreToolset()?.Cli.ExePath.FileAccessPath;
      var dotnetCoreSdks = dotnetCoreToolset?.Cli.Sdks?.ToList(sdk => sdk.ToString()) ?? new List<string>();
      var dotnetCoreSdkVersion = dotnetCoreToolset?.Sdk?.Version.ToString();

      var finalModel = new RdActiveRuntime(monoPath, dotnetCliPath, dotnetCoreSdks, dotnetCoreSdkVersion,
        new RdNonNativeDotNetCliExePaths(dotnetArmX86CliPath, dotnetArmX64CliPath));

      myLogger.Verbose("Set active runtime: {0}", finalModel);

      // The whole RdActiveRuntime value is replaced on each call rather than updated field by
      // field.
      myRdDotNetActiveRuntimeHost.ActiveRuntime.SetValue(finalModel);
    }
  }
}
