using DPA.Core.Assembler;
using DPA.Core.Model;
using DPA.Core.Session;
using DPA.Core.Util;
using JetBrains.Application.Settings;
using JetBrains.Application.Threading;
using JetBrains.Common.ArmatureExtension;
using JetBrains.DPA.Ide.Core.FrontendControllerScope;
using JetBrains.DPA.Ide.Core.SolutionComponents;
using JetBrains.DPA.Protocol.Core;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.SolutionStructure.SolutionConfigurations;
using JetBrains.Rider.Model;
using BeatyBit.Armature;

namespace JetBrains.DPA.Ide.Core.Assembler
{
  /// <summary>
  /// The analysis' scopes in the IDE, whatever the IDE: the solution scope gets the IDE's services,
  /// turns the backend's analysis on (its database in the solution's caches) while it lasts, and
  /// makes the processing scope of the solution's active build configuration, which joins the
  /// backend's protocol; the IDE's own configurator adds its services to each scope.
  /// </summary>
  public class CommonIdeDpaScopeConfigurator : IDpaScopeConfigurator
  {
    private readonly IDpaScopeConfigurator myConfigurator;
    private readonly ContainerComponents myComponents;

    public CommonIdeDpaScopeConfigurator(IDpaScopeConfigurator configurator, ContainerComponents components)
    {
      myConfigurator = configurator;
      myComponents = components;
    }

    public void SetupSolutionScope(SolutionScope scope, Lifetime lifetime)
    {
      var builder = scope.Builder;
      builder.Treat<ISolution>().AsInstance(myComponents.Solution);
      builder.Treat<ISettingsStore>().AsInstance(myComponents.SettingsStore);
      builder.Treat<DpaModel>().AsInstance(myComponents.DpaModelContainer.Model);
      builder.Treat<INotificationsPublisher>().AsInstance(myComponents.NotificationsPublisher);
      builder.Treat<ISolutionStatistics>().AsInstance(myComponents.Statistics);
      builder.TreatOverride<IScopeRunner>().AsCreated<DelayedScopeRunner>().AsSingleton(lifetime);
      myConfigurator.SetupSolutionScope(scope, lifetime);

      var solution = builder.Build<DpaProtocolSolution>();
      var scheduler = builder.Build<DpaBackendProtocolScheduler>();
      var databasePath = myComponents.SolutionCaches.GetCacheFolder().Combine("DPA");
      lifetime.Bracket(() => scheduler.Queue(() =>
        {
          solution.DatabasePath.Value = databasePath;
          solution.DpaEnabled.Value = true;
        }),
        () => scheduler.Queue(() => solution.DpaEnabled.Value = false));
      lifetime.Bracket(() => myComponents.SolutionScopeComponent.SolutionScope.Value = scope,
        () => myComponents.SolutionScopeComponent.SolutionScope.Value = null);

      // The processing scope of the active configuration joins the protocol before the backend is
      // told the configuration, so the backend finds it when it makes its own.
      builder.Build<IActiveConfigurationManager>().ActiveConfigurationAndPlatform.Advise(lifetime, configuration =>
      {
        if (configuration == null) return;
        var info = new BuildConfigurationInfo { Identity = new BuildConfigurationId(configuration.Uid), Name = configuration.ToString() };
        scope.GetOrCreateProcessingScopeImpl(info);
        scheduler.Queue(() => solution.Configuration.Value = info);
      });
    }

    public void SetupProcessingScope(ProcessingScope scope, Lifetime lifetime)
    {
      scope.RegisterFrontendProcessingScopeComponents(lifetime);
      myConfigurator.SetupProcessingScope(scope, lifetime);
      scope.InitFrontend(lifetime);
      // What shows the configuration's issues in the IDE, for as long as its processing lasts.
      new PresentationScope(lifetime, this, scope.Builder);
    }

    public void SetupPresentationScope(PresentationScope scope, Lifetime lifetime) => myConfigurator.SetupPresentationScope(scope, lifetime);
  }
}
