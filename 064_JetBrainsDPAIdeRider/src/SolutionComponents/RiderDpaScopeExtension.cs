/*
 * Adds the Rider-specific registrations to the solution and processing scopes; the presentation
 * scope gets none.
 */
using BeatyBit.Armature;
using DPA.Core.Assembler;
using DPA.Core.DataCollector;
using DPA.Core.Session;
using JetBrains.Application.Parts;
using JetBrains.Common.ArmatureExtension;
using JetBrains.DPA.Ide.Core.IdeEvents;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.Util;
using JetBrains.Util.Logging;

namespace JetBrains.DPA.Ide.Rider.SolutionComponents
{
  [SolutionComponent(Instantiation.LegacyDefault)]
  public class RiderDpaScopeExtension : IDpaScopeConfigurator
  {
    private static readonly ILogger ourLogger = Logger.GetLogger<RiderDpaScopeExtension>();

    public void SetupSolutionScope(SolutionScope scope, Lifetime lifetime)
    {
      var builder = scope.Builder;

      // Each registration is a singleton tied to the given lifetime; interfaces map to Rider
      // implementations, while the AsIs types register as themselves.
      builder.Treat<ICollectorControllerMode>().AsCreated<RiderCollectorControllerMode>().AsSingleton(lifetime);
      builder.Treat<RiderFrontendStatisticsSubscription>().AsIs().AsSingleton(lifetime);
      builder.Treat<IToolWindowActivator>().AsCreated<RiderToolWindowActivator>().AsSingleton(lifetime);
      
      builder.Treat<RiderDpaHelp>().AsIs().AsSingleton(lifetime);
      
      // These two are built right away, not on first request; the other two registered types
      // aren't built here.
      builder.Build<RiderFrontendStatisticsSubscription>();
      builder.Build<RiderDpaHelp>();
    }

    public void SetupProcessingScope(ProcessingScope scope, Lifetime lifetime)
    {
      scope.RegisterFrontendProcessingScopeComponents(lifetime);
      // Frontend and backend components are both registered before Init runs on the scope.
      scope.RegisterBackendProcessingScopeComponents(lifetime, null);
      scope.Init();
    }

    public void SetupPresentationScope(PresentationScope scope, Lifetime lifetime)
    {
    }
  }
}
