/*
 * Builds the dependency scope for the frontend controller side of the profiler integration. The
 * constructor registers shared IDE components handed in through FrontendControllerComponents,
 * fallbacks for the optional dotTrace APIs, collector services chosen by the collector controller
 * mode, and protocol objects taken from the DPA external process. Registrations come first. The
 * configurator may then add its own, and only after that are a few components built eagerly so
 * they exist for the scope's whole lifetime. Run is meant for a fully constructed scope and hands
 * control to the registered scope runner.
 */
using JetBrains.AvaloniaExternal.Backend;
using JetBrains.Util.Logging;
using JetBrains.DotTrace.Api.Home;
using JetBrains.DotTrace.Api.Viewer;
using JetBrains.Application.Environment;
using JetBrains.Application.Environment.RunsProducts;
using JetBrains.Application.I18n;
using JetBrains.Application.Threading;
using JetBrains.Application.UI.Help;
using JetBrains.Application.Settings;
using JetBrains.Application.changes;
using JetBrains.DPA.Ide.Core.SolutionComponents;
using JetBrains.DPA.Ide.Core.DpaSolutionScope;
using JetBrains.DPA.Protocol.Core;
using JetBrains.ProjectModel;
using JetBrains.Rider.Model;
using DPA.Core.Assembler;
using DPA.Core.DataCollector;
using DPA.Core.DataCollector.Etw;
using DPA.Core.DataCollector.EventPipe;
using DPA.Core.Processing;
using DPA.Core.Processing.Impl;
using DPA.Core.Session;
using DPA.Core.ShellComponents;
using DPA.Core.SolutionComponents;
using DPA.Core.Util;
using JetBrains.Application.Processes;
using JetBrains.DPA.Ide.Core.FrontendControllerScope;
using JetBrains.Lifetimes;
using JetBrains.Platform.RdFramework.Impl;
using JetBrains.ProjectModel.SolutionStructure.SolutionConfigurations;
using JetBrains.Rd.Base;
using JetBrains.Rd.Reflection;
using JetBrains.Util.Concurrency.Threading;
using JetBrains.DPA.Ide.Rider.DpaSolutionScope;

namespace JetBrains.DPA.Ide.Core.Assembler
{
  public class FrontendControllerScope : StandardScope
  {
    public FrontendControllerScope(Lifetime scopeLifetime,
      ExternalProcessKind processKind,
      MainThreadLifetime mainThreadLifetime,
      SequentialScheduler scheduler,
      SolutionScopeComponent solutionScopeComponent,
      FrontendControllerComponents controllerComponents,
      IFrontendControllerScopeConfigurator configurator,
      IDotTraceViewerApi dotTraceViewerApi,
      IDotTraceHomeApi dotTraceHomeApi,
      ProductConfigurations productConfigurations,
      params Builder[] parentBuilders)
      : base(scopeLifetime, parentBuilders)
    {
      // Singletons below are tied to the Lifetime this builder resolves, while scopeLifetime
      // itself only goes to the base constructor.
      var lifetime = Builder.Build<Lifetime>();
      Builder.Treat<ExternalProcessKind>().AsInstance(processKind);
      Builder.Treat<MainThreadLifetime>().AsInstance(mainThreadLifetime);
      Builder.Treat<IShellLocks>().AsInstance(controllerComponents.ShellLocks);
      Builder.Treat<IThreading>().AsInstance(controllerComponents.Threading);
      Builder.Treat<ISettingsStore>().AsInstance(controllerComponents.SettingsStore);
      Builder.Treat<ISolutionStatistics>().AsInstance(controllerComponents.Statistics);
      Builder.Treat<IDpaUsagesCollector>().AsInstance(controllerComponents.DpaUsagesCollector);
      Builder.Treat<IProcessStartInfoPatcher>().AsInstance(controllerComponents.ProcessStartInfoPatcher);
      Builder.Treat<ISolution>().AsInstance(controllerComponents.Solution);
      Builder.Treat<SolutionModel>().AsInstance(controllerComponents.SolutionModel);
      Builder.Treat<RdDispatcher>().AsInstance(controllerComponents.RdDispatcher);
      Builder.Treat<ILocalizationEnvProvider>().AsInstance(controllerComponents.LocalizationEnvProvider);
      // The factory lambdas delay reading HelpSystem and ActiveConfigurationManager from
      // controllerComponents until the builder first needs them, unlike the AsInstance
      // registrations, which read their property now.
      Builder.Treat<HelpSystem>().AsCreatedWith(() => controllerComponents.HelpSystem);
      Builder.Treat<ChangeManager>().AsInstance(controllerComponents.ChangeManager);
      Builder.Treat<IActiveConfigurationManager>().AsCreatedWith(() => controllerComponents.ActiveConfigurationManager);
      Builder.Treat<IIsIdeMonitoringEnabledComponent>().AsInstance(controllerComponents.IsMonitoringEnabledComponent);

      // Registered once as a singleton, so a null viewer API and a null home API both map to this
      // same stub registration below.
      Builder.Treat<DotTraceApiStub>().AsIs().AsSingleton(lifetime);

      if (dotTraceViewerApi != null)
        Builder.Treat<IDotTraceViewerApi>().AsInstance(dotTraceViewerApi);
      else Builder.Treat<IDotTraceViewerApi>().As<DotTraceApiStub>();

      Builder.Treat<SolutionScopeComponent>().AsInstance(solutionScopeComponent);

      if (dotTraceHomeApi != null)
        Builder.Treat<IDotTraceHomeApi>().AsInstance(dotTraceHomeApi);
      else Builder.Treat<IDotTraceHomeApi>().As<DotTraceApiStub>();

      Builder.Treat<SequentialScheduler>().AsInstance(scheduler);

      Builder
        .Treat<ILogsCollector>().AsCreated<DefaultLogsCollector>()
        .AsSingleton(lifetime);

      Builder
        .Treat<ICollectorSettings>().AsCreated<CollectorSettings>()
        .AsSingleton(lifetime);

      Builder
        .Treat<IEtwHostStatus>().AsCreated<EtwHostStatus>()
        .AsSingleton(lifetime);

      Builder
        .Treat<IEtwHostController>().AsCreated<EtwHostController>()
        .AsSingleton(lifetime);

      Builder.Treat<EtwCollectorControllerProvider>()
        .AsIs()
        .AsSingleton(lifetime);

      Builder.Treat<EventPipeCollectorControllerProvider>()
        .AsIs()
        .AsSingleton(lifetime);

      // The mode is resolved when the provider is first created, and the choice is then kept as a
      // singleton. Any mode other than Etw, not only EventPipe, gets the EventPipe provider.
      Builder.Treat<ICollectorControllerProvider>()
        .AsCreatedWith((ICollectorControllerMode mode) =>
        {
          if (mode.Mode != CollectorControllerMode.Etw)
            return Builder.Build<EventPipeCollectorControllerProvider>();
          else return Builder.Build<EtwCollectorControllerProvider>();
        })
        .AsSingleton(lifetime);

      Builder.Treat<EtwPresentationCollectorHost>()
        .AsIs()
        .AsSingleton(lifetime);

      Builder.Treat<EventPipePresentationCollectorHost>()
        .AsIs()
        .AsSingleton(lifetime);

      // Uses the same test as the collector provider, so for a given mode the presentation host
      // and the controller provider pick the same backend, ETW or EventPipe.
      Builder.Treat<IPresentationCollectorHost>()
        .AsCreatedWith((ICollectorControllerMode mode) =>
        {
          if (mode.Mode != CollectorControllerMode.Etw)
            return Builder.Build<EventPipePresentationCollectorHost>();
          else return Builder.Build<EtwPresentationCollectorHost>();
        })
        .AsSingleton(lifetime);

      Builder.Treat<FrontendEtwHostController>()
        .AsIs()
        .AsSingleton(lifetime);

      Builder.Treat<FrontendCollectorSettings>()
        .AsIs().AsSingleton(lifetime);

      Builder
        .Treat<ISqlDisableDevartMonitor>()
        .AsCreated<SqlDisableDevartMonitor>()
        .AsSingleton(lifetime);

      // The protocol registrations below take their objects from DpaExternalProcess properties, so
      // each of them needs a DpaExternalProcess the builder can supply.
      Builder.Treat<IExternalProcessFacade<RdExtBase>>().As<DpaExternalProcess>();

      Builder.Treat<ProductConfigurations>()
        .AsInstance(productConfigurations);

      Builder
        .Treat<DpaExternalProcessStarter>()
        .AsIs()
        .AsSingleton(lifetime);

      Builder
        .Treat<DpaBackendProtocolScheduler>()
        .AsCreatedWith((DpaExternalProcess factory) => factory.Scheduler)
        .AsSingleton(lifetime);

      Builder
        .Treat<IDpaProtocolRoot>()
        .AsCreatedWith((DpaExternalProcess factory) => factory.DpaRoot)
        .AsSingleton(lifetime);

      Builder
        .Treat<DpaProtocolStatistics>()
        .AsCreatedWith((DpaExternalProcess factory) => factory.ProtocolStatistics)
        .AsSingleton(lifetime);

      Builder
        .Treat<DpaProtocolSolution>()
        .AsCreatedWith((DpaExternalProcess factory) => factory.ProtocolSolution)
        .AsSingleton(lifetime);

      Builder
        .Treat<ReflectionSerializersFacade>()
        .AsIs()
        .AsSingleton(lifetime);

      Builder
        .Treat<IScopeRunner>()
        .AsCreated<DelayedScopeRunner>()
        .AsSingleton(lifetime);

      Builder
        .Treat<MonitoringNavigationComponent>()
        .AsIs()
        .AsSingleton(lifetime);

      // The configurator sees the scope after every default registration and before the eager
      // builds, so whatever it registers is in place when those components are created.
      configurator.SetupControllerScope(this);

      // Built eagerly so these components start with the scope rather than on first request, and
      // then live until the lifetime ends.
      Builder.Build<MonitoringNavigationComponent>();
      Builder.Build<ISqlDisableDevartMonitor>();
      // The ETW host controller is created here only in Etw mode. In any other mode it stays
      // registered but unbuilt.
      if (Builder.Build<ICollectorControllerMode>().Mode == CollectorControllerMode.Etw)
        Builder.Build<FrontendEtwHostController>();
      Builder.Build<FrontendCollectorSettings>();
    }

    /// <summary>
    /// Resolves the IScopeRunner, registered above as a DelayedScopeRunner, and starts it. It
    /// expects the constructor to have finished.
    /// </summary>
    public void Run() => Builder.Build<IScopeRunner>().Run();
  }
}
