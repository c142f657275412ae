/*
 * Answers process-attach requests from the frontend: the constructor installs three handlers on
 * the solution's profiling host, one listing attachable processes, one describing a single process
 * by PID and one starting an attach. All three share one local profiling host created on first
 * use. Each process is classed as .NET, Node.js or native, and the attach configurations offered
 * for it are filtered by OS, runtime and the attach action, with the one last chosen for that
 * runtime put first. Starting an attach records that choice, builds a profile configuration from
 * the process's first runtime and hands it to the memory or performance launcher.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Collections.Viewable;
using JetBrains.Common.Util.DataPipes;
using JetBrains.Core;
using JetBrains.Diagnostics;
using JetBrains.DotMemory.Ide.Rider.SolutionComponents;
using JetBrains.DotTrace.Ide.Core.Common.Interfaces;
using JetBrains.DotTrace.Ide.Rider.SolutionComponents.Local;
using JetBrains.HabitatDetector;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.Rd.Tasks;
using JetBrains.Profiler.Configuration;
using JetBrains.Profiler.Configuration.Argument;
using JetBrains.Profiler.Configuration.HostParameters;
using JetBrains.Profiler.Configurations;
using JetBrains.Profiler.Host;
using JetBrains.Profiler.UiExtensions;
using JetBrains.Profiler.Windows;
using JetBrains.Profiler.Windows.Argument;
using JetBrains.Profiler.Windows.HostParameters;
using JetBrains.Profiler.Windows.Info;
using JetBrains.Rider.Backend.Features;
using JetBrains.Rider.Model;
using JetBrains.Profiler.Rider.dotTraceMemoryPlugin.ProfilingConfigurations;
using JetBrains.Profiler.Rider.dotTraceMemoryPlugin.ShellComponents;
using JetBrains.Util;
using JetBrains.Util.Logging;

namespace JetBrains.Profiler.Rider.dotTraceMemoryPlugin.SolutionComponents
{
  [SolutionComponent]
  public class RiderProcessesForAttach
  {
    [NotNull]
    private readonly RiderActiveProfileConfiguration myConfigurationManager;

    private readonly ILogger myLogger = JetBrains.Util.Logging.Logger.GetLogger<RiderProcessesForAttach>();

    public RiderProcessesForAttach(
      Lifetime lifetime, RiderDotProfilingConfigurationsHost host, IHostManager hostManager,
      RiderSessionLauncher sessionLauncher, DotMemoryComponent memorySessionLauncher,
      RiderActiveProfileConfiguration configurationManager, ConfigurationStoreManager storeManager)
    {
      this.myConfigurationManager = configurationManager;
      // The builder holds the sink rather than a snapshot, so each listing reads the
      // configurations current at that moment; the selected-attach map it reads is the one the
      // attach handler writes.
      AttachConfigurationsBuilder configurationsBuilder = new RiderProcessesForAttach.AttachConfigurationsBuilder(storeManager.AllConfigurations.ToSink(lifetime), storeManager.SelectedMapAttach);
      // Deferred so no host exists until the frontend first asks for processes or an attach; that
      // one instance then serves all three handlers.
      Lazy<IHost> localHost = new Lazy<IHost>(() => HostUtil.CreateHost(new LocalHostParameters(), lifetime, hostManager));
      // includeNative is passed through, so native processes appear only when asked for; a failed
      // listing answers with an empty list, not a fault.
      host.RdHost.UpdateProcessesListRequest.Set((_, includeNative) => RdTask<List<AttachProcessInfo>>.Successful(this.GetActiveProcessesList(localHost.Value, configurationsBuilder, includeNative).ToList()));
      host.RdHost.RequestSingleProcess.Set((_, pid) => RdTask<AttachProcessInfo>.Successful(this.GetSingleProcess(localHost.Value, configurationsBuilder, pid)));
      host.RdHost.AttachRequestCall.Set((lf, request) =>
      {
        this.myLogger.Info("AttachRequest: Value arrived " + request.Pid.ToString());
        IHost profilingHost = localHost.Value;
        // Looks the PID up on a list that includes native processes; an exception while listing is
        // swallowed with a null fallback, which EmptyIfNull turns into an empty sequence, so it
        // ends in the not-found fault below.
        ProcessInfo processInfo = CollectionUtil.EmptyIfNull<ProcessInfo>(Logger.CatchIgnore<IEnumerable<ProcessInfo>>(() => profilingHost.GetProcessesToAttach(true), null)).FirstOrDefault(p => p.ProcessId == request.Pid);
        if (processInfo == null)
          return RdTask<Unit>.Faulted(new ApplicationException("Process not found").AddDataUnsafe<ApplicationException>("PID", request.Pid));
        Runtime runtime = RiderProcessesForAttach.GetRuntime(processInfo);
        // Stored before the configuration is built, so later process lists put this configuration
        // first for the same runtime kind even if the build fails.
        storeManager.SelectedMapAttach.Set(runtime, request.ConfigurationView.Id);
        ProfileConfiguration configuration = this.BuildAttachConfiguration(processInfo, request);
        if (configuration == null)
          return RdTask<Unit>.Faulted(new ApplicationException("configuration == null"));
        // Published before launching so the frontend sees which profiling kind the coming session
        // uses.
        host.RdHost.CurrentExecutorType.Value = configuration.Info.GetProfileType();
        // Memory configurations go to the memory launcher; every other kind goes to the session
        // launcher.
        return configuration.Info is MemoryInfo ? memorySessionLauncher.RunProfiling(configuration, true) : sessionLauncher.StartNewSession(configuration);
      });
    }

    [NotNull]
    private ProfileConfiguration BuildAttachConfiguration(
      [NotNull] ProcessInfo process,
      [NotNull] DotAttachRequest request)
    {
      // Only the first runtime is used, so the process must report at least one; First throws on
      // an empty list.
      RuntimeInfo runtimeInfo = process.Runtimes.First<RuntimeInfo>();
      IArgument attachArgument = new AttachArgument()
      {
        ProcessId = process.ProcessId,
        RuntimeType = runtimeInfo.Type,
        RuntimeVersion = runtimeInfo.Version,
        DisplayName = process.GetPresentableName(),
        DisplayArguments = process.CommandLine
      };
      // Makes the requested configuration active before the build on the next line, which receives
      // only the attach argument.
      this.myConfigurationManager.SetActiveAttachConfiguration(request.ConfigurationView);
      ProfileConfiguration configuration = this.myConfigurationManager.BuildProfileConfiguration(ConfigurationSource.Attach, null, IdeProfilingConfiguration.Create(attachArgument, null));
      // A performance configuration reaching this point must use sampling; other measure types
      // fail the assertion.
      if (configuration.Info is PerformanceInfo info)
        Assertion.Assert(info.MeasureType == MeasureType.Sampling, "Attach supported in sampling mode only");
      return configuration;
    }

    [NotNull]
    private static AttachProcessInfo CreateAttachProcessInfo(
      [NotNull] ProcessInfo p,
      [NotNull] RiderProcessesForAttach.AttachConfigurationsBuilder configurationsBuilder)
    {
      Runtime runtime = RiderProcessesForAttach.GetRuntime(p);
      // Ids arrive with this runtime's last selected configuration first.
      List<ConfigurationId> configurations = configurationsBuilder.GetConfigurations(runtime);
      string presentableName = p.GetPresentableName();
      string commandLine = p.CommandLine;
      int processId = p.ProcessId;
      string sessionId = "";
      // Example: a .NET Core runtime whose version is 6.0 gives "NetCore/6.0"; a null version
      // leaves only "NetCore/", and a process with no runtime gets an empty string.
      string runtimeDescription = p.Runtimes.Any() ? p.Runtimes.First<RuntimeInfo>().Type.ToString() + "/" + p.Runtimes.First<RuntimeInfo>().Version?.ToString() : string.Empty;
      string userName = p.UserInfo?.Name ?? string.Empty;
      var architecture = p.Architecture.ToPlatformIdName();
      return new AttachProcessInfo(presentableName, commandLine, processId, sessionId, runtimeDescription, userName, architecture, runtime, configurations);
    }

    private IEnumerable<AttachProcessInfo> GetActiveProcessesList(IHost host, AttachConfigurationsBuilder configurationsBuilder, bool includeNative)
    {
      if (host == null)
        throw new ArgumentNullException(nameof (host));
      try
      {
        // The list is built inside the try block, so a failure for one process yields an empty
        // list.
        return host.GetProcessesToAttach(includeNative).Select<ProcessInfo, AttachProcessInfo>(p => CreateAttachProcessInfo(p, configurationsBuilder)).ToList();
      }
      catch
      {
        return EmptyList<AttachProcessInfo>.Instance;
      }
    }

    private AttachProcessInfo GetSingleProcess(IHost host, AttachConfigurationsBuilder configurationsBuilder, int pid)
    {
      if (host == null)
        throw new ArgumentNullException(nameof (host));
      try
      {
        // Native processes are included here, so a PID shown in either kind of list can be found.
        ProcessInfo process = host.GetProcessesToAttach(true).FirstOrDefault<ProcessInfo>(p => p.ProcessId == pid);
        if (process != null)
          return CreateAttachProcessInfo(process, configurationsBuilder);
      }
      catch
      {
      }
      // Reached when the PID is absent or listing threw; the caller gets null, and the handler
      // still reports success.
      return null;
    }

    /// <summary>
    /// Reduces all runtimes of a process to one kind: any .NET runtime wins over Node.js, and
    /// Native means neither, including an empty runtime list. Example: NodeJs plus NetCore gives
    /// Net; only NotDotNet gives Native.
    /// </summary>
    private static Runtime GetRuntime(ProcessInfo p)
    {
      bool hasDotNet = false;
      bool hasNodeJs = false;
      foreach (RuntimeInfo runtime in p.Runtimes)
      {
        switch (runtime.Type)
        {
          case RuntimeType.NotDotNet:
            continue;
          case RuntimeType.NetCore:
          case RuntimeType.NetFramework:
          case RuntimeType.NetFrameworkMono:
            hasDotNet = true;
            continue;
          case RuntimeType.NodeJs:
            hasNodeJs = true;
            continue;
          default:
            // An unknown runtime type throws here; inside the listing handler that empties the
            // whole list.
            throw new ArgumentOutOfRangeException();
        }
      }
      if (hasDotNet)
        return Runtime.Net;
      return hasNodeJs ? Runtime.NodeJs : Runtime.Native;
    }
    
    /// <summary>
    /// Computes, per runtime kind, the ordered ids of configurations usable for attach on the
    /// current OS.
    /// </summary>
    private class AttachConfigurationsBuilder
    {
      [NotNull]
      private IDataSink<ImmutableList<ConfigurationEntry>> AllConfigurations { get; }

      [NotNull]
      private SelectedConfigurations SelectedAttachConfigurations { get; }

      public AttachConfigurationsBuilder(
        [NotNull] IDataSink<ImmutableList<ConfigurationEntry>> allConfigurations,
        [NotNull] SelectedConfigurations selectedAttachConfigurations)
      {
        this.AllConfigurations = allConfigurations;
        this.SelectedAttachConfigurations = selectedAttachConfigurations;
      }

      [NotNull]
      public List<ConfigurationId> GetConfigurations(Runtime runtime)
      {
        ConfigurationId selectedConfiguration = this.SelectedAttachConfigurations.Get(runtime);
        IEnumerable<ConfigurationEntry> attachConfigurations = this.AllConfigurations.Value.Where<ConfigurationEntry>(entry => Requests.AvailableInOsAndRuntimeAndAction(entry, Requests.Os(), new Runtime?(runtime), ProfilingAction.Attach));
        // OrderBy is stable and only the selected entry gets int.MinValue as its key, so only it
        // moves. Example: entries A, B, C with B selected get keys 0, MinValue, 2 and come out B,
        // A, C; if none matches the selection, the order is unchanged.
        var selectedFirst = attachConfigurations.Select((entry, idx) => new
        {
          configurationId = entry.ConfigurationId,
          index = idx
        }).OrderBy(pair => pair.configurationId.Equals(selectedConfiguration) ? int.MinValue : pair.index);
        return selectedFirst.Select(pair => pair.configurationId).ToList<ConfigurationId>();
      }
    }
  }
}
