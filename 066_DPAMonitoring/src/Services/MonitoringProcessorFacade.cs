/*
 * Decides for each process launch whether to monitor it and, if so, builds the collector
 * parameters for it. Monitored sessions get a result lifetime kept in a dictionary by session id,
 * a protocol session added to the model's Sessions, and scopes made by the factory. The
 * constructor subscribes to DiscardSession, which ends a session's result lifetime by id. Because
 * the result lifetime hangs off the facade lifetime rather than the process lifetime, a session
 * stays in Sessions after the process exits, until it is discarded or the facade lifetime ends.
 */
using System;
using System.Collections.Concurrent;
using System.Threading.Tasks;
using DPA.Core.ControllerScope;
using DPA.Core.DataCollector;
using DPA.Core.Processing;
using DPA.Core.Session;
using DPA.Core.Settings;
using DPA.Core.SolutionComponents;
using DPA.Monitoring.Assembler;
using JetBrains.Annotations;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using JetBrains.Rider.Model;
using JetBrains.Util;
using IMonitoringSessionScopeFactory = DPA.Monitoring.Assembler.IMonitoringSessionScopeFactory;

namespace DPA.Monitoring.Services
{
  public class MonitoringProcessorFacade : IProcessorFacade
  {
    [NotNull] private readonly IMonitoringSharedSettings mySettingsService;
    private readonly IMonitoringSessionScopeFactory myMonitoringSessionScopeFactory;
    private readonly IMonitoringSolutionStatistics myMonitoringSolutionStatistics;
    private readonly Lifetime myLifetime;
    private readonly MonitoringProtocolModel myProtocolModel;
    /// <summary>
    /// Filled by SessionStarting and read by LocalDiscard to end a session's results on request.
    /// </summary>
    private readonly ConcurrentDictionary<long, LifetimeDefinition> mySessionResultLifetimes = new ConcurrentDictionary<long, LifetimeDefinition>();

    public MonitoringProcessorFacade(
      [NotNull] IMonitoringSharedSettings settingsService,
      MonitoringProtocolModel monitoringProtocolModel,
      IMonitoringSessionScopeFactory monitoringSessionScopeFactory,
      IMonitoringSolutionStatistics monitoringSolutionStatistics,
      Lifetime lifetime)
    {
      mySettingsService = settingsService ?? throw new ArgumentNullException(nameof(settingsService));
      myMonitoringSessionScopeFactory = monitoringSessionScopeFactory;
      myMonitoringSolutionStatistics = monitoringSolutionStatistics;
      myLifetime = lifetime;
      myProtocolModel = monitoringProtocolModel;

      // The subscription lasts as long as the facade lifetime, and an id with no entry is ignored.
      monitoringProtocolModel.DiscardSession.Advise(lifetime, LocalDiscard);

      void LocalDiscard(long id)
      {
        ourLogger.Verbose($"Discard sessionId: {id}");
        // Disposing terminates the result lifetime, which removes the session from Sessions and
        // ends every lifetime nested in it.
        if (mySessionResultLifetimes.TryGetValue(id, out LifetimeDefinition discardedLifetimeDefinition))
          discardedLifetimeDefinition.Dispose();
      }
    }

    private static ILogger ourLogger = JetBrains.Util.Logging.Logger.GetLogger<MonitoringProcessorFacade>();

    public async Task<CollectorParameters> SessionStarting(
      IProcessorFacade.SessionStartingArgs sessionStartingArgs,
      DPA.Core.DataSessionScope.IDataSession dataSession,
      ProcessLifetime processLifetime)
    {
      var processorFacade = this;
      long sessionId = (long)dataSession.MediatorSessionId;
      ourLogger.Verbose($"SessionStarting sessionId: {sessionId}");
      // Child processes are filtered before any lifetime or registration is made, so they get
      // empty parameters and nothing to discard later.
      if (sessionStartingArgs.IsChild)
      {
        ourLogger.Verbose($"Don't monitor childs sessionId: {sessionId}");
        dataSession.SessionStatistics.MonitoringProcessFiltered(MonitoringFilterReason.ChildProcess);
        return new CollectorParameters();
      }

      // Off filters every session, while OnlyFromDebugger filters runs without a debugger; for
      // example, OnlyFromDebugger with UnderDebug false records NoRunMonitoring.
      if (mySettingsService.StartMode.Value == MonitoringStartMode.Off
         || (mySettingsService.StartMode.Value == MonitoringStartMode.OnlyFromDebugger && !sessionStartingArgs.UnderDebug))
      {
        ourLogger.Verbose($"Monitoring disabled sessionId: {sessionId}");
        dataSession.SessionStatistics.MonitoringProcessFiltered(sessionStartingArgs.UnderDebug ? MonitoringFilterReason.NoDebugMonitoring : MonitoringFilterReason.NoRunMonitoring);
        return new CollectorParameters();
      }

      // This is a child of the facade lifetime, not the process lifetime, so the results outlive
      // the process until they are discarded.
      var sessionResultLifetimeDefinition = Lifetime.Define(myLifetime, $"MonitoringResultSession {sessionId}");
      var protocolSession = new ProtocolSession(sessionId, sessionStartingArgs.UnderDebug);

      // The process id reaches the protocol session each time it changes to a non-null value, but
      // only while the result lifetime is alive.
      processLifetime.ProcessId.Change.Advise_NewNotNull(sessionResultLifetimeDefinition.Lifetime, x => protocolSession.Pid.Value = x.New);

      protocolSession.SnapshotPath.Value = dataSession.StreamingStorage.StorageFilePath.FullPath;

      // IsFinished is false now and becomes true when the process lifetime terminates.
      processLifetime.Lifetime.Bracket(() => protocolSession.IsFinished.Value = false, () => protocolSession.IsFinished.Value = true);

      // On Windows the storage file stays locked for the whole result lifetime.
      if (PlatformUtil.IsRunningUnderWindows)
        dataSession.StreamingStorage.LockSession(sessionResultLifetimeDefinition.Lifetime);

      // If the id repeats, TryAdd returns false and the earlier definition stays registered.
      this.mySessionResultLifetimes.TryAdd(sessionId, sessionResultLifetimeDefinition);

      var sessionStatistics = myMonitoringSolutionStatistics.CreateNewSession();
      sessionStatistics.OnSessionStarted(sessionStartingArgs.IsNative);

      var sessionRunModel = myMonitoringSessionScopeFactory.CreateSessionResultScope(sessionResultLifetimeDefinition.Lifetime,
        sessionStartingArgs,
        protocolSession,
        sessionStatistics,
        processLifetime,
        dataSession);

      // The intersection ends as soon as either the facade or the process ends.
      myMonitoringSessionScopeFactory.CreatSessionRunProcessScope(Lifetime.Intersect(myLifetime, processLifetime.Lifetime),
        sessionRunModel);

      myProtocolModel.Sessions.Add(sessionId, protocolSession);

      // Removal from Sessions follows the result lifetime, while SessionFinished fires when the
      // process ends.
      sessionResultLifetimeDefinition.Lifetime.OnTermination(() => processorFacade.myProtocolModel.Sessions.Remove(sessionId));
      processLifetime.Lifetime.OnTermination(() => processorFacade.myProtocolModel.SessionFinished.Fire(sessionId));

      // Native sessions still get statistics and scopes, but receive empty parameters and no .NET
      // run scope.
      if (sessionStartingArgs.IsNative)
      {
        ourLogger.Verbose($"Monitoring native sessionId: {sessionId}");
        return new CollectorParameters();
      }

      // Nested in the result lifetime, so a discard also ends the run scope.
      var sessionRunLifetimeDefinition = Lifetime.Define(sessionResultLifetimeDefinition.Lifetime, $"MonitoringSession {sessionId}");

      // AdviseUntil unsubscribes once the handler returns true, so the first true Finished ends
      // the run lifetime while the results stay.
      myMonitoringSessionScopeFactory.CreatSessionRunNetScope(sessionRunLifetimeDefinition.Lifetime,
          sessionRunModel,
          dataSession).Finished
        .AdviseUntil(myLifetime, isFinished =>
        {
          if (isFinished)
          {
            sessionRunLifetimeDefinition.Terminate();
            ourLogger.Verbose($"Finished received sessionId: {sessionId}");
          }

          return isFinished;
        });

      // These two flags are always set, and each enabled setting ORs in more; with only GC
      // pressure enabled the result is ProcessorEventsProvider, OutputDebugString and
      // GarbageCollectorSampleProvider.
      var collectFlags = CollectFlags.ProcessorEventsProvider | CollectFlags.OutputDebugString;

      if (mySettingsService.IsEnabledKernelProvider.Value)
      {
        collectFlags |= CollectFlags.KernelSampleProvider;
      }

      if (mySettingsService.IsEnabledUiFreezeInspection.Value)
      {
        collectFlags |= CollectFlags.UnBlockSampleProvider;
      }

      if (mySettingsService.IsEnabledGcPressureInspection.Value)
      {
        collectFlags |= CollectFlags.GarbageCollectorSampleProvider;
      }

      if (mySettingsService.IsEnabledSqlCommandDurationInspection.Value ||
          mySettingsService.IsEnabledSqlCommandCountInspection.Value)
      {
        collectFlags |= CollectFlags.AdoNetSqlProvider;
      }

      if (mySettingsService.IsEnabledSqlRecordCountInspection.Value)
      {
        // The record provider needs the SQL provider, so both are added even when the duration and
        // count inspections are off.
        collectFlags |= CollectFlags.AdoNetSqlProvider | CollectFlags.AdoNetRecordProvider;
      }
      
      if (mySettingsService.IsEnabledSqlConnectionCountInspection.Value)
      {
        collectFlags |= CollectFlags.AdoNetConnectionProvider;
      }

      if (mySettingsService.IsEnabledAspControllerActionDurationInspection.Value)
      {
        collectFlags |= CollectFlags.AspControllerActionProvider;
      }

      if (mySettingsService.IsEnabledAspHandlerDurationInspection.Value)
      {
        collectFlags |= CollectFlags.AspHandlerProvider;
      }

      if (mySettingsService.IsEnabledAspViewComponentDurationInspection.Value)
      {
        collectFlags |= CollectFlags.AspViewComponentProvider;
      }
      
      var result = new CollectorParameters(collectFlags, mySettingsService.RefreshInterval.Value, mySettingsService.MetricsProviderInfo.Value, mySettingsService.EventCountersProviders.Value);

      ourLogger.Verbose($"sessionId: {sessionId} result");

      return result;
    }
  }
}
