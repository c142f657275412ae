/*
 * Builds a dependency-injection scope for backend monitoring. The constructor registers the
 * solution, the protocol model, settings, storage, statistics and monitoring services, with most
 * of them as singletons bound to the given lifetime. It then resolves four of these services at
 * once. Session start requests are handed to the monitoring processor facade resolved from the
 * same builder. The scope also acts as the session scope factory, so each per-session child scope
 * is layered over this scope's builder.
 */
using System.Collections.Immutable;
using BeatyBit.Armature;
using BeatyBit.Armature.Core;
using DPA.Core;
using DPA.Core.Assembler;
using DPA.Core.ControllerScope;
using DPA.Core.DataSessionScope;
using DPA.Core.Processing;
using DPA.Core.Settings;
using DPA.Core.SolutionComponents;
using DPA.Core.Storage;
using DPA.Core.Storage.Impl;
using DPA.Monitoring.Assembler;
using JetBrains.Common.ArmatureExtension;
using JetBrains.DPA.Protocol.Backend.DpaSolutionScope;
using JetBrains.DPA.Protocol.Backend.Monitoring;
using JetBrains.DPA.Protocol.Core;
using JetBrains.Lifetimes;
using JetBrains.Rider.Model;
using JetBrains.Util;
using JetBrains.Util.Logging;

namespace JetBrains.DPA.Protocol.Backend.Assembler
{
  public class BackendMonitoringScope : StandardScope, IProcessorFacade, IMonitoringSessionScopeFactory
  {
    private static readonly ILogger ourLogger = Logger.GetLogger<BackendMonitoringScope>();

    public BackendMonitoringScope(Lifetime lifetime, DpaProtocolSolution solution, MonitoringProtocolModel monitoringModel,
      params Builder[] parentBuilders) : base(lifetime, parentBuilders)
    {
      Builder.Treat<DpaProtocolSolution>().AsInstance(solution);

      Builder.Treat<MonitoringProtocolModel>().AsInstance(monitoringModel);

      Builder.Treat<global::DPA.Monitoring.Services.IMonitoringSettingsService>()
        .AsCreated<BackendMonitoringSettingsService>()
        .AsSingleton(lifetime);

      Builder.Treat<IFilterSettings>()
        .AsCreated<MonitoringBackendFilterSettings>()
        .AsSingleton(lifetime);

      Builder.Treat<IMonitoringSharedSettings>()
        .AsCreated<BackendMonitoringSharedSettings>()
        .AsSingleton(lifetime);

      // The database path value is read once, while the constructor runs, and passed to the
      // storage location as its FileSystemPath argument.
      Builder.Treat<IStorageLocation>()
        .AsCreated<BackendStorageLocation>()
        .UsingArguments(
          ForParameter.OfType<FileSystemPath>()
            .UseValue(solution.MonitoringDatabasePath.Value))
        .AsSingleton(lifetime);

      Builder.Treat<IStorage>()
        .AsCreated<global::DPA.Core.Storage.Impl.Storage>()
        .AsSingleton(lifetime);

      // IStorageScope is resolved through the IStorage registration, so storage scope requests are
      // served by the storage singleton.
      Builder.Treat<IStorageScope>()
        .AsCreatedWith(() => Builder.Build<IStorage>());

      // options exporter
      Builder.Treat<BackendOptionsExporter>()
        .AsIs()
        .AsSingleton(lifetime);


      Builder.Treat<global::DPA.Monitoring.Services.MonitoringProcessorFacade>()
        .AsIs()
        .AsSingleton(lifetime);

      Builder.Treat<global::DPA.Monitoring.Services.CollectStackTraceHandler>()
        .AsIs()
        .AsSingleton(lifetime);

      // Registering this instance lets services built here ask this same scope for per-session
      // child scopes.
      Builder.Treat<IMonitoringSessionScopeFactory>().AsInstance(this);

      // The statistics object is taken from the protocol root's MonitoringStatistics value when it
      // is first resolved, and is then kept for the lifetime.
      Builder.Treat<MonitoringProtocolStatistics>()
        .AsCreatedWith<IDpaProtocolRoot>(x => x.MonitoringStatistics.Value)
        .AsSingleton(lifetime);

      Builder.Treat<MonitoringStatisticsProxy>()
        .AsIs()
        .AsSingleton(lifetime);

      Builder.Treat<IMonitoringSolutionStatistics>()
        .AsCreated<MonitoringStatisticsProxy>()
        .AsSingleton(lifetime);

      Builder.Treat<global::DPA.Monitoring.Services.IMonitoringProtocolSolution>()
        .AsCreated<MonitoringProtocolSolution>()
        .AsSingleton(lifetime);

      // Resolving these here creates them while the constructor runs, instead of waiting for their
      // first request.
      Builder.Build<global::DPA.Monitoring.Services.IMonitoringSettingsService>();
      Builder.Build<IMonitoringSharedSettings>();
      Builder.Build<BackendOptionsExporter>();
      Builder.Build<global::DPA.Monitoring.Services.CollectStackTraceHandler>();
    }

    /// <summary>
    /// Resolves the singleton monitoring processor facade and returns its task unchanged, passing
    /// the session arguments, data session and process lifetime straight through.
    /// </summary>
    public System.Threading.Tasks.Task<CollectorParameters> SessionStarting(
      IProcessorFacade.SessionStartingArgs sessionStartingArgs, IDataSession dataSession, ProcessLifetime processLifetime)
    {
      return Builder.Build<global::DPA.Monitoring.Services.MonitoringProcessorFacade>().SessionStarting(
        sessionStartingArgs, dataSession, processLifetime);
    }

    MonitoringSessionResultScope IMonitoringSessionScopeFactory.CreateSessionResultScope(Lifetime lifetime,
      IProcessorFacade.SessionStartingArgs startingArgs, ProtocolSession protocolSession,
      global::DPA.Core.SolutionComponents.IMonitoringSessionStatistics sessionStatistics, ProcessLifetime processLifetime,
      IDataSession dataSession)
    {
      // The result scope gets two parent builders, this scope's and the data session's, so it can
      // resolve services from both.
      return new MonitoringSessionResultScope(lifetime, startingArgs, protocolSession, sessionStatistics, processLifetime,
        Builder, dataSession.Builder);
    }

    MonitoringSessionRunProcessScope IMonitoringSessionScopeFactory.CreatSessionRunProcessScope(Lifetime lifetime,
      MonitoringSessionResultScope resultScope)
    {
      // A process-run scope uses this builder and the result scope's builder as its parents.
      return new MonitoringSessionRunProcessScope(lifetime, Builder, resultScope.Builder);
    }

    MonitoringSessionRunNetScope IMonitoringSessionScopeFactory.CreatSessionRunNetScope(Lifetime lifetime,
      MonitoringSessionResultScope resultScope, IDataSession dataSession)
    {
      // Like the process-run scope, but it also takes the data session itself as an argument.
      return new MonitoringSessionRunNetScope(lifetime, dataSession, Builder, resultScope.Builder);
    }
  }
}
