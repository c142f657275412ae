/*
 * Serves two requests from the Rider protocol host: it lists the local processes that can be
 * profiled by attaching, and it attaches a profiling session to one of them by PID. Both handlers
 * share one local profiling host, which is created lazily on the first request. For each process,
 * GetRuntime reduces its runtimes to one Runtime kind, and AttachConfigurationsBuilder turns that
 * kind into the configuration IDs offered for it. An attach request records its chosen
 * configuration as the selection for that runtime, so later process lists offer that configuration
 * first.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Common.Util.DataPipes;
using JetBrains.Core;
using JetBrains.DotTrace.Ide.Rider.ShellComponents;
using JetBrains.Lifetimes;
using JetBrains.Profiler;
using JetBrains.Profiler.Configurations;
using JetBrains.Profiler.Host;
using JetBrains.Profiler.UiExtensions;
using JetBrains.ProjectModel;
using JetBrains.Rd.Tasks;
using JetBrains.Rider.Model;
using JetBrains.Util;
using JetBrains.Util.Logging;
using JetBrains.Util.NetFramework;

namespace JetBrains.DotTrace.Ide.Rider.SolutionComponents.Local.Controller
{
  [SolutionComponent]
  public partial class RiderDotTraceProcessesForAttach
  {
    [NotNull] private readonly RiderActiveProfileConfiguration myConfigurationManager;
    private readonly ILogger myLogger = Logger.GetLogger<RiderDotTraceProcessesForAttach>();

    public RiderDotTraceProcessesForAttach([NotNull] Lifetime lifetime, RiderDotTraceHost host, IHostManager hostManager, RiderSessionLauncher sessionLauncher,
      RiderActiveProfileConfiguration configurationManager, ConfigurationStoreManager storeManager)
    {
      myConfigurationManager = configurationManager;

      // The builder holds a sink over all stored configurations, bound to the component lifetime,
      // and the live map of selected attach configurations; it reads both on every list request.
      var configurationsStoreInfo = new AttachConfigurationsBuilder(storeManager.AllConfigurations.ToSink(lifetime), storeManager.SelectedMapAttach);

      // Neither handler creates a host until it is first needed, and both then reuse the same
      // instance, which is tied to the component lifetime.
      var localHost = new Lazy<IHost>(() => HostUtil.CreateHost(new LocalHostParameters(), lifetime, hostManager));

      // The lifetime argument is ignored, and the list is computed synchronously and returned as
      // an already completed task.
      host.RdHost.UpdateProcessesListRequest.Set((_, includeNative) =>
      {
        var processes = GetActiveProcessesList(localHost.Value, configurationsStoreInfo, includeNative).ToList();
        return RdTask<List<AttachProcessInfo>>.Successful(processes);
      });

      host.RdHost.AttachRequestCall.Set((lf, request) =>
      {
        myLogger.Info($"AttachRequest: Value arrived {request.Pid}");
        
        var profilingHost = localHost.Value;
        // Native processes are always included here so that any PID from either list request can
        // be matched; EmptyIfNull turns a null result into an empty sequence, so both cases end in
        // the "Process not found" fault.
        var process = Logger.CatchIgnore(() => profilingHost.GetProcessesToAttach(true)).EmptyIfNull().FirstOrDefault(p => p.ProcessId == request.Pid);
        if (process == null)
          return RdTask<Unit>.Faulted(new ApplicationException("Process not found").AddDataUnsafe("PID", request.Pid));

        var runtime = GetRuntime(process);
        
        // The selection is stored before the configuration is built, so it is remembered even if
        // building fails below.
        storeManager.SelectedMapAttach.Set(runtime, request.ConfigurationId);
        
        var configuration = BuildAttachConfiguration(process, request);

        // A null configuration becomes a faulted task instead of a session start.
        if (configuration == null)
        {
          return RdTask<Unit>.Faulted(new ApplicationException("configuration == null"));
        }
        return sessionLauncher.StartNewSession(configuration, host);
      });
    }
    

    private IEnumerable<AttachProcessInfo> GetActiveProcessesList(IHost host, AttachConfigurationsBuilder storeManager, bool includeNative)
    {
      if (host == null)
        throw new ArgumentNullException(nameof(host));
      
      try
      {
        // The list is built inside the try block, so a failure for one process yields an empty
        // list.
        return host
          .GetProcessesToAttach(includeNative)
          .Select(p =>
          {
            var runtime = GetRuntime(p);
            var configurationsForRuntime = storeManager.GetConfigurations(runtime);
            return new AttachProcessInfo(
              p.GetPresentableName(), 
              p.CommandLine,
              p.ProcessId, 
              "",
              p.Runtimes.Any() ? p.Runtimes.First().Type + "/" + p.Runtimes.First().Version?.ToString() : string.Empty,
              p.UserInfo?.Name ?? string.Empty, 
              p.InstructionSet.ToString(),
              runtime, 
              configurationsForRuntime);
          })
          .ToList();
      }
      catch
      {
        return EmptyList<AttachProcessInfo>.Instance;
      }
    }

    /// <summary>
    /// Any .NET-family runtime, including Framework, wins over Mono, and Mono wins only when no
    /// .NET runtime is present; processes with no runtimes or only Idle ones are Native. An unknown
    /// type throws, which empties the whole list in GetActiveProcessesList but propagates out of
    /// the attach handler.
    /// </summary>
    private static Runtime GetRuntime(ProcessInfo p)
    {
      var dotNet = false;
      var mono = false;
      foreach (var runtimeInfo in p.Runtimes)
      {
        switch (runtimeInfo.Type)
        {
          case RuntimeType.Idle:
            break;
          case RuntimeType.Framework:
          case RuntimeType.Net:
          case RuntimeType.NetCore:
            dotNet = true;
            break;
          case RuntimeType.Mono:
            mono = true;
            break;
          default:
            throw new ArgumentOutOfRangeException();
        }
      }

      if (dotNet)
      {
        return Runtime.DotnetCore;
      }

      if (mono)
      {
        return Runtime.Mono;
      }

      return Runtime.Native;
    }

    /// <summary>
    /// Computes the attach configuration IDs to offer for a runtime, reading the current
    /// configuration list and selection on each call.
    /// </summary>
    class AttachConfigurationsBuilder
    {
      [NotNull] private IDataSink<ImmutableList<ConfigurationEntry>> AllConfigurations { get; }
      [NotNull] private SelectedConfigurations SelectedAttachConfigurations { get; }

      public AttachConfigurationsBuilder([NotNull] IDataSink<ImmutableList<ConfigurationEntry>> allConfigurations,
        [NotNull] SelectedConfigurations selectedAttachConfigurations)
      {
        AllConfigurations = allConfigurations;
        SelectedAttachConfigurations = selectedAttachConfigurations;
      }

      /// <summary>
      /// Entries are filtered by current OS, runtime and the Profile action, then numbered after
      /// filtering; the selected one sorts at int.MinValue and the stable OrderBy keeps the rest in
      /// order, so filtered [A, B, C] with C selected gives [C, A, B]. If the selection is not
      /// among them, the order is unchanged.
      /// </summary>
      public List<ConfigurationId> GetConfigurations(Runtime runtime)
      {
        var selectedConfiguration = SelectedAttachConfigurations.Get(runtime);

        return AllConfigurations.Value
          .Where(entry => entry.AvailableInOsAndRuntimeAndAction(Requests.Os(), runtime, ProfilingAction.Profile))
          .Select((entry, idx) => (entry.ConfigurationId, idx))
          .OrderBy(pair => pair.ConfigurationId.Equals(selectedConfiguration) ? int.MinValue : pair.idx)
          .Select(pair => pair.ConfigurationId)
          .ToList();
      }
    }
  }

}
