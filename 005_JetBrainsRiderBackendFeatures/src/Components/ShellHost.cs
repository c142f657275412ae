/*
 * Sets up the shell-level protocol model when the shell component is created. It publishes version
 * and runtime strings, binds handlers for memory, zombie-solution, cache, test-logging,
 * environment and sync-impulse calls, and sets Initialized once the initialization strategy
 * signals readiness. It keeps the VCX filter model property in line with the stored
 * application-wide setting, seeding it first and writing back each change. The memory handlers
 * force garbage collections before reading figures, so dead objects are reclaimed first.
 */
using System;
using System.Runtime;
using System.Runtime.CompilerServices;
using JetBrains.Application;
using JetBrains.Application.BuildScript;
using JetBrains.Application.BuildScript.Application;
using JetBrains.Application.Components;
using JetBrains.Application.Settings;
using JetBrains.Application.Threading;
using JetBrains.Application.UI.Help.ExceptionReport.SelfProfilingTool;
using JetBrains.Collections.Viewable;
using JetBrains.Core;
using JetBrains.Diagnostics;
using JetBrains.HabitatDetector;
using JetBrains.Lifetimes;
using JetBrains.Metadata.Access.ILReader;
using JetBrains.Platform.RdFramework.Impl;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.ProjectsHost.MsBuild.Extensions;
using JetBrains.Rd.Base;
using JetBrains.Rd.Impl;
using JetBrains.Rd.Tasks;
using JetBrains.Rider.Backend.Features.EnvironmentAnalysis;
using JetBrains.Rider.Backend.Features.ProjectModel;
using JetBrains.Rider.Model;
using JetBrains.Threading;
using JetBrains.Util;
using JetBrains.Util.Logging;

namespace JetBrains.Rider.Backend.Features.Components
{
  [ShellComponent]
  public class ShellHost
  {
    private readonly ILogger myLogger;
    private readonly IComponentContainer myContainer;
    private readonly RiderSolutionWatchdog mySolutionWatchdog;
    private readonly SelfProfilingTool mySelfProfilingTool;

    public ShellHost(Lifetime lifetime, IShellLocks locks, ILogger logger, RdShellModel shellModel, IInitializationStrategy initializationStrategy,
      ShellRdDispatcher dispatcher, IComponentContainer container, RiderSolutionWatchdog solutionWatchdog, ISettingsStore settingsStore, SnapshotFolderProvider snapshotFolderProvider)
    {

      logger.Info("ShellHost created, subscribe for initializationStrategy");

      shellModel.WaveMarketingName.SetValue(GlobalDefines.FullMarketingVersionStringWithoutSpaces);

      // Returns Unit at once and does no work, so a call costs only its round trip.
      shellModel.SyncImpulseToCheckLatency.Set(_ => Unit.Instance);

      // Example of the result shape: "<runtime> v<version> <architecture>", with " (Server GC)"
      // appended only when server GC is on.
      shellModel.BackendRuntime.SetValue(
        $"{PlatformUtil.RuntimeClrImplementation.ToPresentableString()} v{Environment.Version} {ProcessorUtil.ProcessArchitecture.ToPresentableString()}" +
        (GCSettings.IsServerGC ? " (Server GC)" : string.Empty));

      // Initialized is set to true only from this callback, after the strategy reports readiness
      // within lifetime.
      initializationStrategy.Wait(() =>
      {
        logger.Info("ShellHost is ready");
        shellModel.Initialized.SetValue(true);

      },
        lifetime, "ShellHost is ready");
      myLogger = logger;
      myContainer = container;
      mySolutionWatchdog = solutionWatchdog;

      mySelfProfilingTool = new SelfProfilingTool(lifetime, snapshotFolderProvider);

      shellModel.GetTotalMemory.Set(GetTotalMemoryHandler);
      shellModel.GetZombieSolutionCount.Set(GetZombieSolutionCountHandler);
      shellModel.ClearStaticCaches.Set(ClearStaticCachesHandler);
      shellModel.LogException.Set(LogExceptionHandler);
      shellModel.AnalyzeEnvironment.Set(AnalyzeEnvironmentHandler);

      var syncImpulseHandler = new SyncImpulseHandler(lifetime, logger, locks);
      // One handler instance serves every impulse, so overlapping requests reuse the task it has
      // cached.
      shellModel.SyncImpulse.Set((lf, _) => syncImpulseHandler.HandleAsync(lf));



      // Seeds the model from the stored setting before the change subscription below exists.
      var value = settingsStore.BindToContextTransient(ContextRange.ApplicationWide).GetValue((VcxFilterSettings s) => s.UseFilters);
      
      shellModel.VcxFilters.Value = value;

      // For as long as lifetime lasts, each model change is written back to the application-wide
      // setting; setting changes made elsewhere are not pushed to the model here.
      shellModel.VcxFilters.Change.Advise(lifetime, swap =>
      {
        settingsStore.BindToContextTransient(ContextRange.ApplicationWide).SetValue((VcxFilterSettings s) => s.UseFilters, swap);
      });
    }

    private Unit AnalyzeEnvironmentHandler(string path)
    {
      EnvironmentAnalyzer.WriteEnvironmentToXml(path, myContainer);
      return Unit.Instance;
    }

    /// <summary>
    /// Ignores its argument and logs a fixed test exception carrying a key/value pair attached as
    /// sensitive data, through a logger named "Test".
    /// </summary>
    private Unit LogExceptionHandler(Unit arg)
    {
      const string sensitiveKey = "SensitiveKey";
      const string sensitiveValue = "SensitiveValue";
      var exception = new Exception("Test Exception").WithSensitiveData(sensitiveKey, sensitiveValue);
      var testLogger = Logger.GetLogger("Test");
      testLogger.Error(exception);
      return Unit.Instance;
    }

    private Unit ClearStaticCachesHandler(Unit arg)
    {
      ILReaderMetadataProvider.Instance.ClearCaches();
      return Unit.Instance;
    }

    /// <summary>
    /// Five collect-and-wait rounds let objects released by finalizers be reclaimed too before the
    /// watchdog count is read.
    /// </summary>
    private int GetZombieSolutionCountHandler(int expectedSolutionCount)
    {
      GC.Collect();
      GC.WaitForPendingFinalizers();
      GC.Collect();
      GC.WaitForPendingFinalizers();
      GC.Collect();
      GC.WaitForPendingFinalizers();
      GC.Collect();
      GC.WaitForPendingFinalizers();
      GC.Collect();
      GC.WaitForPendingFinalizers();

      return mySolutionWatchdog.ZombieSolutionCount;
    }

    /// <summary>
    /// Reads memory after a collection; if the truncated megabyte figure lies outside
    /// arg.From..arg.To it returns ForceGetTotalMemory's reading instead. Example: 300 MB against
    /// 100..250 triggers the retry.
    /// </summary>
    private long GetTotalMemoryHandler(ExpectedMemoryUsage arg)
    {
      var logger = Logger.GetLogger("Test");
      logger.Verbose("GetTotalMemoryHandler");
      GC.Collect();
      GC.WaitForPendingFinalizers();
      GC.Collect();

      var memory = GC.GetTotalMemory(true);
      var memoryMb = (int)(memory / (1024 * 1024L));
      if (memoryMb < arg.From || memoryMb > arg.To)
        memory = ForceGetTotalMemory(logger);
      return memory;
    }

    /// <summary>
    /// Makes ten rounds of allocating 71,680 bytes (7*10*1024) and reading memory with a forced
    /// collection, returning the last reading; NoOptimization keeps this loop intact.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoOptimization)]
    static long ForceGetTotalMemory(ILogger logger)
    {
      var result = 0L;
      var attempts = 10;
      while (attempts-- != 0)
      {
        logger.Verbose("ForceGetTotalMemory");
        MakeGarbage(7*10*1024);
        result = GC.GetTotalMemory(true);
      }
      return result;
    }

    /// <summary>
    /// NoInlining keeps each allocation in a separate call whose array is garbage as soon as it
    /// returns.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    static object MakeGarbage(int bytes)
    {
      return new byte[bytes];
    }
  }
}
