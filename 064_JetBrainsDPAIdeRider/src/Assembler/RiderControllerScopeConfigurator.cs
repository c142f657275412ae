/*
 * Assembles a controller scope by registering services on the scope's builder and then building
 * the pieces that must exist immediately. Some services are bound to instances taken from the
 * shared solution-level components. Others are created by the builder as singletons registered
 * with the lifetime passed in. The presentation collector host is chosen from the collector
 * controller mode. That host is then published through the provider, so code outside the scope can
 * reach it. All registrations must come before the Build calls at the end, because those builds
 * resolve their dependencies from what was registered.
 */
using System;
using BeatyBit.Armature;
using BeatyBit.Armature.Core;
using DPA.Core.Assembler;
using DPA.Core.ControllerScope;
using DPA.Core.DataCollector;
using DPA.Core.DataCollector.Etw;
using DPA.Core.DataCollector.EventPipe;
using DPA.Core.Session;
using DPA.Core.SolutionComponents.DPA;
using DPA.Core.Util;
using DPA.Core.Util.Tasks;
using JetBrains.Application.Parts;
using JetBrains.Application.Settings;
using JetBrains.Application.Threading;
using JetBrains.Application.UI.Actions;
using JetBrains.Application.UI.Help;
using JetBrains.Common.ArmatureExtension;
using JetBrains.DPA.Ide.Core;
using JetBrains.DPA.Ide.Rider.ControllerScope;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.Rider.Model;

namespace JetBrains.DPA.Ide.Rider.Assembler
{
    [SolutionComponent(Instantiation.DemandAnyThreadSafe)]
    public class RiderControllerScopeConfigurator : IControllerScopeConfigurator
    {
        /// <summary>
        /// Source of every instance bound with AsInstance below; set once in the constructor and
        /// reused for each scope this configurator sets up.
        /// </summary>
        readonly RiderControllerComponents components;

        public RiderControllerScopeConfigurator(RiderControllerComponents riderControllerComponents)
        {
            components = riderControllerComponents;
        }

        public void SetupControllerScope(ControllerScope scope, Lifetime lifetime)
        {
            var builder = scope.Builder;

            builder.Treat<ISolutionStatistics>().AsInstance(components.Statistics);
            builder.Treat<ILogsCollector>().AsCreated<DefaultLogsCollector>().AsSingleton(lifetime);
            builder.Treat<ICollectorControllerMode>().AsCreated<RiderCollectorControllerMode>().AsSingleton(lifetime);
            builder.Treat<IRiderMediator>().AsCreated<RiderMediator>().AsSingleton(lifetime);
            // The delegate calls Build each time it is invoked, so consumers resolve a
            // MediatorSessionId when they call it, not when this line runs.
            builder.Treat<Func<MediatorSessionId>>().AsInstance(() => builder.Build<MediatorSessionId>());

            builder.Treat<RiderProcessListener>().AsIs().AsSingleton(lifetime);
            builder.Treat<ControllerNotificationsService>().AsIs().AsSingleton(lifetime);
            builder.Treat<IShellLocks>().AsInstance(components.ShellLocks);
            builder.Treat<DpaModel>().AsInstance(components.DpaModelContainer.Model);
            builder.Treat<ITaskScheduler>().AsInstance(components.PrioritySchedulers.Low);
            builder.Treat<IProcessorFacadeProvider[]>().AsInstance(components.ProcessorFacadeProviders);
            builder.Treat<IPresentationCollectorHostProvider>().AsInstance(components.PresentationCollectorHostProvider);
            builder.Treat<INotificationsPublisher>().AsInstance(components.NotificationsPublisher);
            builder.Treat<ISettingsStore>().AsInstance(components.SettingsStore);
            builder.Treat<HelpSystem>().AsInstance(components.HelpSystem);
            builder.Treat<EtwPresentationCollectorHost>().AsIs().AsSingleton(lifetime);
            // Unlike the ETW host, this host is registered without AsSingleton. It is reached
            // through the singleton IPresentationCollectorHost binding below.
            builder.Treat<EventPipePresentationCollectorHost>().AsIs();
            // The mode is read once, because the binding is a singleton. Etw selects the ETW host,
            // and any other mode value falls through to the EventPipe host.
            builder.Treat<IPresentationCollectorHost>().
                AsCreatedWith<ICollectorControllerMode>(mode => mode.Mode switch
                    {
                        CollectorControllerMode.Etw => builder.Build<EtwPresentationCollectorHost>(),
                        _ => builder.Build<EventPipePresentationCollectorHost>()
                    }).AsSingleton(
                    lifetime); 

            builder.Treat<RiderCollectorHostRunner>().AsIs().AsSingleton(lifetime);

            // These eager builds make the runner, listener and notification service exist now,
            // even if nothing in the scope requests them.
            builder.Build<RiderCollectorHostRunner>();
            builder.Build<RiderProcessListener>();
            builder.Build<ControllerNotificationsService>();

            // Built last, after its mode dependency is registered, and stored in the provider's
            // shared value for consumers outside this scope.
            components.PresentationCollectorHostProvider.PresentationCollectorHost.Value = builder.Build<IPresentationCollectorHost>();
        }
    }
}
