/*
 * Assembles the dependency scope for one monitored .NET session run. The data session's builder is
 * appended to the parent builders, the session and a snapshot of the counter protocol settings are
 * registered, and event handlers and providers are mapped as singletons bound to the scope's
 * lifetime. Registration alone creates nothing. The constructor then builds the handlers that
 * always run, and builds each inspection handler only if its shared setting is on when the scope
 * is created. Finished exposes the session-control handler's Finished property.
 */
using System.Linq;
using BeatyBit.Armature;
using BeatyBit.Armature.Core;
using DPA.Core.Assembler;
using DPA.Core.DataSessionScope;
using DPA.Core.Session;
using DPA.Monitoring.Counters;
using DPA.Monitoring.Services;
using DPA.Monitoring.Services.EventHandlers;
using DPA.Monitoring.Services.EventHandlers.Asp;
using DPA.Monitoring.Services.EventHandlers.Hotspots;
using DPA.Monitoring.Services.EventHandlers.Sql;
using JetBrains.Annotations;
using JetBrains.Collections.Viewable;
using JetBrains.Common.ArmatureExtension;
using JetBrains.Lifetimes;

namespace DPA.Monitoring.Assembler
{
    public class MonitoringSessionRunNetScope : StandardScope
    {
        /// <summary>
        /// The data session's builder is added after the caller's parent builders so that this
        /// scope can also resolve services from the data session.
        /// </summary>
        public MonitoringSessionRunNetScope(Lifetime lifetime, IDataSession dataSession, params Builder[] parentBuilders) : base
            (lifetime, parentBuilders.Append(dataSession.Builder).ToArray<Builder>())
        {
            Builder.Treat<IDataSession>().AsInstance(dataSession);
            // Takes the settings value current at construction; later changes to the settings
            // service do not reach this scope. The settings service must be resolvable through the
            // parent builders.
            Builder.Treat<CounterProtocolSessionSettings>().AsInstance(Builder.Build<IMonitoringSettingsService>().CounterProtocolSessionSettings.Value);
            // Built from the snapshot registered above, so it uses the same settings for the whole
            // scope lifetime.
            Builder.Treat<CounterProducerConfiguration>().AsCreatedWith<CounterProtocolSessionSettings>(settings => new CounterProducerConfiguration(settings)).AsSingleton(lifetime);

            // Interface mappings that are instantiated only when something requests them; nothing
            // in this constructor builds them directly.
            Builder.Treat<IHotspotFilter>().AsCreated<HotspotFilter>().AsSingleton(lifetime);
            Builder.Treat<IHotspotsProvider>().AsCreated<HotspotsProvider>().AsSingleton(lifetime);
            Builder.Treat<CounterEventHandler>().AsIs().AsSingleton(lifetime);
            Builder.Treat<ExceptionEventHandler>().AsIs().AsSingleton(lifetime);
            Builder.Treat<GcEventHandler>().AsIs().AsSingleton(lifetime);
            Builder.Treat<MetricEventHandler>().AsIs().AsSingleton(lifetime);
            Builder.Treat<UiFreezeProvider>().AsIs().AsSingleton(lifetime);
            Builder.Treat<SqlCommandDurationEventHandler>().AsIs().AsSingleton(lifetime);
            Builder.Treat<SqlCommandCountEventHandler>().AsIs().AsSingleton(lifetime);
            Builder.Treat<SqlRecordCountEventHandler>().AsIs().AsSingleton(lifetime);
            Builder.Treat<SqlConnectionCountEventHandler>().AsIs().AsSingleton(lifetime);
            // Registered but not built here, so it exists only if another service asks for it.
            Builder.Treat<AspExecutingMap>().AsIs().AsSingleton(lifetime);
            Builder.Treat<AspControllerActionEventHandler>().AsIs().AsSingleton(lifetime);
            Builder.Treat<AspHandlerEventHandler>().AsIs().AsSingleton(lifetime);
            Builder.Treat<AspViewComponentEventHandler>().AsIs().AsSingleton(lifetime);
            Builder.Treat<HotspotsEventHandler>().AsIs().AsSingleton(lifetime);
            Builder.Treat<NetSessionControlHandler>().AsIs().AsSingleton(lifetime);
            Builder.Treat<RunNetScopeStatisticReport>().AsIs().AsSingleton(lifetime);
            // DebuggerHandler is registered but never built in this constructor.
            Builder.Treat<IDebuggerHandler>().AsCreated<DebuggerHandler>().AsSingleton(lifetime);
            
            var settings = Builder.Build<Core.Settings.IMonitoringSharedSettings>();
            // Built unconditionally, so these handlers exist for the whole lifetime whatever the
            // inspection settings say.
            Builder.Build<ExceptionEventHandler>();
            Builder.Build<CounterEventHandler>();
            Builder.Build<MetricEventHandler>();
            Builder.Build<GcEventHandler>();
            Builder.Build<NetSessionControlHandler>();
            Builder.Build<RunNetScopeStatisticReport>();

            // Each flag is read once here; enabling an inspection after the scope exists does not
            // create its handler in this scope.
            if (settings.IsEnabledUiFreezeInspection.Value)
            {
                Builder.Build<UiFreezeProvider>();
            }
            
            if (settings.IsEnabledPerformanceHotspotInspection.Value)
            {
                Builder.Build<HotspotsEventHandler>();
            }
            
            if (settings.IsEnabledSqlCommandDurationInspection.Value)
            {
                Builder.Build<SqlCommandDurationEventHandler>();
            }
            
            if (settings.IsEnabledSqlCommandCountInspection.Value)
            {
                Builder.Build<SqlCommandCountEventHandler>();
            }
            
            if (settings.IsEnabledSqlRecordCountInspection.Value)
            {
                Builder.Build<SqlRecordCountEventHandler>();
            }
            
            if (settings.IsEnabledSqlConnectionCountInspection.Value)
            {
                Builder.Build<SqlConnectionCountEventHandler>();
            }
            
            if (settings.IsEnabledAspControllerActionDurationInspection.Value)
            {
                Builder.Build<AspControllerActionEventHandler>();
            }
            
            if (settings.IsEnabledAspHandlerDurationInspection.Value)
            {
                Builder.Build<AspHandlerEventHandler>();
            }

            if (settings.IsEnabledAspViewComponentDurationInspection.Value)
            {
                Builder.Build<AspViewComponentEventHandler>();
            }
        }

        /// <summary>
        /// Because the handler is a lifetime singleton, every read returns the same instance's
        /// property, and creates it first if needed.
        /// </summary>
        public IReadonlyProperty<bool> Finished => Builder.Build<NetSessionControlHandler>().Finished;
    }
}
