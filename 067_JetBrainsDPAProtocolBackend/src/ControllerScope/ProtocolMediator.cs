using System;
using System.Linq;
using System.Threading.Tasks;
using DPA.Core.ControllerScope;
using DPA.Core.DataCollector;
using DPA.Core.DataSessionScope;
using DPA.Core.Processing;
using DPA.Core.Model;
using DPA.Core.Assembler;
using JetBrains.Lifetimes;
using JetBrains.Util;
using JetBrains.Util.Logging;

namespace JetBrains.DPA.Protocol.Backend.ControllerScope
{
  /// <summary>
  /// Hands a process that starts to the analysis and the monitoring: gives its session an id and a
  /// data session, asks each processor that is running what it wants collected, and answers the
  /// sum of it. The collector streams the session's events while the process runs; the stream ends
  /// with the process.
  /// </summary>
  public abstract class ProtocolMediator
  {
    private static readonly ILogger ourLogger = Logger.GetLogger<ProtocolMediator>();

    private readonly IProcessorFacadeProvider[] myProviders;
    private readonly Func<MediatorSessionId> myNewSessionId;
    private readonly ISessionSignals mySessionSignals;
    private readonly FileSystemPath myStorageFolder;
    protected readonly Lifetime Lifetime;

    protected ProtocolMediator(IProcessorFacadeProvider[] providers, Func<MediatorSessionId> newSessionId, ISessionSignals sessionSignals, Lifetime lifetime)
    {
      myProviders = providers;
      myNewSessionId = newSessionId;
      mySessionSignals = sessionSignals;
      Lifetime = lifetime;
      myStorageFolder = FileSystemPath.Parse(System.IO.Path.GetTempPath()).Combine("DpaSessions");
    }

    protected async Task<ProcessResult> StartSession(IProcessorFacade.SessionStartingArgs args, ProcessLifetime processLifetime, bool monitoringOnly = false)
    {
      var sessionId = myNewSessionId();
      var dataSession = new DataSession(Lifetime, sessionId, myStorageFolder);
      ourLogger.Verbose($"Session {sessionId} starting: {args}");
      var parameters = new CollectorParameters();
      foreach (var provider in myProviders)
      {
        if (monitoringOnly && provider is not global::DPA.Monitoring.Services.MonitoringProcessorFacadeProvider) continue;
        var facade = provider.ProcessorFacade.Value;
        if (facade == null) continue;
        try
        {
          parameters = Merge(parameters, await facade.SessionStarting(args, dataSession, processLifetime));
        }
        catch (Exception e)
        {
          ourLogger.Error(e, $"Session {sessionId} could not start in {facade.GetType().Name}");
          mySessionSignals.SessionStartErrorSignal.Fire(CollectorSessionStopReason.Unknown);
        }
      }

      if (parameters.IsEmpty)
      {
        processLifetime.Lifetime.OnTermination(() => dataSession.ClrEventsController.EventsFinished.Fire(JetBrains.Core.Unit.Instance));
        return new ProcessResult(sessionId, parameters);
      }

      // The collector writes the session's events into its streaming file through this process's
      // handle; they are read as they come, until the collector's session stops.
      var streamingFile = new InterProcessHandle(Environment.ProcessId, (int)dataSession.StreamingStorage.StorageFileHandle.DangerousGetHandle());
      dataSession.StartSession();
      new SessionEventsReader(dataSession, processLifetime.Lifetime).Start(Lifetime);
      return new ProcessResult(sessionId, parameters, streamingFile, IgnoreProfiling: false);
    }

    /// <summary>What several processors want collected: all their providers, the shortest refresh interval, all counters and metrics.</summary>
    private static CollectorParameters Merge(CollectorParameters first, CollectorParameters second)
    {
      if (first.IsEmpty) return second;
      if (second.IsEmpty) return first;
      return new CollectorParameters(first.Flags | second.Flags,
        first.RefreshInterval == 0 ? second.RefreshInterval : second.RefreshInterval == 0 ? first.RefreshInterval : Math.Min(first.RefreshInterval, second.RefreshInterval),
        first.MetricsProviderInfo ?? second.MetricsProviderInfo,
        (first.EventCountersProviders ?? Array.Empty<CountersProviderInfo>()).Concat(second.EventCountersProviders ?? Array.Empty<CountersProviderInfo>()).Distinct().ToArray());
    }
  }
}
