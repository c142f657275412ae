/*
 * Builds the frontend monitoring scope. It registers services handed in through
 * FrontendMonitoringComponents and adds monitoring settings, storage, statistics and caching
 * singletons tied to the given lifetime. It then lets the configurator extend the scope and
 * finally creates the frontend services and stubs eagerly.
 */
#nullable enable

using DPA.Core.Assembler;
using DPA.Core.DataCollector;
using DPA.Core.Processing.Impl;
using DPA.Core.Settings;
using DPA.Core.ShellComponents;
using DPA.Core.SolutionComponents;
using DPA.Core.Storage;
using DPA.Monitoring;
using DPA.Monitoring.Services;
using JetBrains.Application.Settings.Calculated.Interface;
using JetBrains.DPA.Ide.Core.FrontendControllerScope;
using JetBrains.DPA.Ide.Core.Monitoring;
using JetBrains.DPA.Ide.Core.Monitoring.Settings;
using JetBrains.DPA.Ide.Core.SolutionComponents;
using JetBrains.DPA.Protocol.Core;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel.Caches;
using JetBrains.MelbeTra.Feature.Services.Navigation.FqnNavigation;
using JetBrains.MelbeTra.Psi.Caches;
using JetBrains.Util;
using JetBrains.Util.Logging;
using DPA.Core.Util;
using JetBrains.DPA.Ide.Rider.Monitoring;
using JetBrains.DPA.Ide.Rider.DpaSolutionScope;

namespace JetBrains.DPA.Ide.Core.Assembler
{
  public class FrontendMonitoringScope : StandardScope
  {
    private static readonly ILogger ourLogger = Logger.GetLogger<FrontendMonitoringScope>();

    public FrontendMonitoringScope(
      Lifetime lifetime,
      IFrontendMonitoringScopeConfigurator configurator,
      FrontendMonitoringComponents frontendMonitoringComponents,
      params Builder[] parentBuilders) : base(lifetime, parentBuilders)
    {
      // These are existing objects supplied by the caller, so the scope uses them as given rather
      // than creating its own.
      Builder.Treat<IMonitoringUsagesCollector>().AsInstance(frontendMonitoringComponents.MonitoringUsagesCollector);
      Builder.Treat<FqnNavigator>().AsInstance(frontendMonitoringComponents.FqnNavigator);
      Builder.Treat<ISymbolCache>().AsInstance(frontendMonitoringComponents.SymbolCache);
      Builder.Treat<IFilterSettings>().AsInstance(frontendMonitoringComponents.FilterSettings);
      Builder.Treat<ICalculatedSettingsSchema>().AsInstance(frontendMonitoringComponents.CalculatedSettingsSchema);
      Builder.Treat<ISolutionCaches>().AsInstance(frontendMonitoringComponents.SolutionCaches);

      // The interface registrations create the shared implementations, while the frontend stub
      // classes on the following lines are separate singletons of their own.
      Builder.Treat<IMonitoringSettingsService>().AsCreated<MonitoringSettingsService>().AsSingleton(lifetime);
      Builder.Treat<IMonitoringSharedSettings>().AsCreated<MonitoringSharedSettings>().AsSingleton(lifetime);
      Builder.Treat<IStorageLocation>().AsCreated<MonitoringStorageLocation>().AsSingleton(lifetime);
      Builder.Treat<FrontendMonitoringStorageLocation>().AsIs().AsSingleton(lifetime);
      Builder.Treat<FrontendMonitoringSettingsServiceStub>().AsIs().AsSingleton(lifetime);
      Builder.Treat<FrontendMonitoringSharedSettingsStub>().AsIs().AsSingleton(lifetime);
      // Statistics come from the DpaExternalProcess property, so this registration works only
      // where a DpaExternalProcess can be resolved through this builder or its parents.
      Builder.Treat<MonitoringProtocolStatistics>()
        .AsCreatedWith((DpaExternalProcess factory) => factory.MonitoringProtocolStatistics)
        .AsSingleton(lifetime);

      Builder.Treat<MonitoringStatisticsStub>().AsIs().AsSingleton(lifetime);
      Builder.Treat<MethodNavigationInfoCache>().AsIs().AsSingleton(lifetime);
      Builder.Treat<MethodDeclarationsCache>().AsIs().AsSingleton(lifetime);
      Builder.Treat<FrontendMonitoringSuppressService>().AsIs().AsSingleton(lifetime);
      Builder.Treat<CodebaseAccessBackendService>().AsIs().AsSingleton(lifetime);

      // Called after all defaults are registered and before the eager builds, with the same
      // lifetime the singletons here use.
      configurator.SetupFrontendMonitoringScope(this, lifetime);

      // Creating these up front makes the stubs, the suppress service and the codebase access
      // service start with the scope instead of on first request.
      Builder.Build<FrontendMonitoringStorageLocation>();
      Builder.Build<FrontendMonitoringSettingsServiceStub>();
      Builder.Build<FrontendMonitoringSharedSettingsStub>();
      Builder.Build<MonitoringStatisticsStub>();
      Builder.Build<FrontendMonitoringSuppressService>();
      Builder.Build<CodebaseAccessBackendService>();
    }
  }
}
