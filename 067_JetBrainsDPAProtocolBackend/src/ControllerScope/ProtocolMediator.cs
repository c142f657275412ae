using System;
using System.Linq;
using System.Threading.Tasks;
using DPA.Core.ControllerScope;
using DPA.Core.DataCollector;
using DPA.Core.DataSessionScope;
using DPA.Core.Processing;
using DPA.Core.Model;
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

      // The collector's stream of the session's events ends when its process does.
      processLifetime.Lifetime.OnTermination(() => dataSession.ClrEventsController.EventsFinished.Fire(JetBrains.Core.Unit.Instance));
      if (!parameters.IsEmpty) dataSession.StartSession();
      return new ProcessResult(sessionId, parameters, IgnoreProfiling: parameters.IsEmpty);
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
