/*
 * Extends the MSBuild connection factory to keep a set of live connections, which a nested
 * provider reads to report MSBuild worker memory use. Each created connection is added to the set,
 * and the removal is tied to the lifetime passed to Create. The provider resolves the factory
 * lazily and enumerates its connections. It then asks each connection over its protocol for
 * working set, managed memory and peak working set.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using JetBrains.Application;
using JetBrains.Application.Components;
using JetBrains.Application.Components.ComponentProcessing;
using JetBrains.Application.Diagnostics;
using JetBrains.Application.Hosting;
using JetBrains.Application.Interaction.Files;
using JetBrains.Application.Parts;
using JetBrains.Application.ProcessRunner;
using JetBrains.Application.Threading;
using JetBrains.Application.Threading.Tasks;
using JetBrains.Collections.Synchronized;
using JetBrains.Core;
using JetBrains.Lifetimes;
using JetBrains.Platform.RdFramework.ExternalProcess;
using JetBrains.ProjectModel;
using JetBrains.Rd.Tasks;
using JetBrains.Platform.MsBuildHost;
using JetBrains.Platform.MsBuildHost.Models;
using JetBrains.Util;
using JetBrains.Util.Threading.Tasks;

namespace JetBrains.Rider.Backend.Features.Diagnostics
{
  [ShellComponent(Instantiation.DemandAnyThreadUnsafe)]
  public class RiderMsBuildConnectionFactory : MsBuildConnectionFactory
  {
    private readonly SynchronizedSet<MsBuildConnection> myConnections = new();

    public RiderMsBuildConnectionFactory(
      Lifetime lifetime,
      IShellLocks locks,
      BundledFilesProvider bundledFilesProvider,
      IInternalProcessesRegistry internalProcessesRegistry)
      : base(lifetime, locks, bundledFilesProvider, internalProcessesRegistry)
    {
    }

    public override MsBuildConnection Create(
      Lifetime lifetime,
      MsBuildConnectionContext context,
      Action<IExternalProcess> msBuildProcessHandler = null)
    {
      MsBuildConnection connection = base.Create(lifetime, context, msBuildProcessHandler);
      // The add and its matching remove are bound to the caller's lifetime, so the set holds
      // connections only while their lifetimes are alive.
      lifetime.TryBracket(()=> myConnections.Add(connection), () => myConnections.Remove(connection));
      return connection;
    }
    
    [SolutionComponent(Instantiation.DemandAnyThreadUnsafe)]
    private class MemoryUsageProvider : RiderMemoryUsageTracker.MultipleSessionsMemoryUsageProvider<MsBuildConnection>
    {
      private readonly ILazy<RiderMsBuildConnectionFactory> factory;

      public MemoryUsageProvider(
        Lifetime componentLifetime,
        ILazy<RiderMsBuildConnectionFactory> lazyFactory,
        ILazy<RiderMemoryUsageTracker> lazyTracker)
        : base(componentLifetime, lazyTracker)
      {
        factory = lazyFactory;
      }

      /// <summary>
      /// Tags every reported figure as belonging to the MSBuild worker process kind.
      /// </summary>
      public override RiderMemoryUsageTracker.RiderProcess ProcessKind => RiderMemoryUsageTracker.RiderProcess.MsBuildWorker;

      protected override async Task<IEnumerable<MsBuildConnection>> GetSessionsAsync(Lifetime lifetime)
      {
        var runtimeHost = await factory.GetValueAsync(lifetime, TaskPriority.Normal);
        // Returns the synchronized set itself, not a snapshot, so connections added or removed
        // later show up in it.
        return runtimeHost.myConnections;
      }

      protected override async ValueTask<RiderMemoryUsageTracker.RiderProcessMemoryUsageInfo>
        GetSessionMemoryUsageInfoAsync(Lifetime lifetime, MsBuildConnection process)
      {
        // Unit.Instance is the empty argument, and the request is bound to the given lifetime.
        var result = await process.ProtocolModel.CollectMemoryConsumptionInfo.Start(lifetime, Unit.Instance)
          .AsTask();
        return new RiderMemoryUsageTracker.RiderProcessMemoryUsageInfo(result.WorkingSet,
          result.ManagedMemory, result.PeakWorkingSet);
      }
    }
  }
}
