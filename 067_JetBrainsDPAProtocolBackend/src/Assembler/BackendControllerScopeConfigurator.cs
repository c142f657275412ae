/*
 * Registers the backend's controller-scope services in the scope's builder, then builds a few of
 * them at once so their constructors run during setup. The protocol solution given to the
 * constructor is registered as a fixed instance, and most other services are singletons bound to
 * the supplied lifetime. The ETW host status setter is built only when the resolved collector
 * controller mode is Full.
 */
using BeatyBit.Armature;
using BeatyBit.Armature.Core;
using DPA.Core.Assembler;
using DPA.Core.ControllerScope;
using DPA.Core.DataCollector;
using DPA.Core.SolutionComponents.DPA;
using DPA.Monitoring.Services;
using JetBrains.Common.ArmatureExtension;
using JetBrains.DPA.Protocol.Backend.ControllerScope;
using JetBrains.DPA.Protocol.Core;
using JetBrains.Lifetimes;

namespace JetBrains.DPA.Protocol.Backend.Assembler
{
  public class BackendControllerScopeConfigurator : IControllerScopeConfigurator
  {
    private DpaProtocolSolution myDpaProtocolSolution;

    public BackendControllerScopeConfigurator(DpaProtocolSolution dpaProtocolSolution)
    {
      myDpaProtocolSolution = dpaProtocolSolution;
    }

    public void SetupControllerScope(global::DPA.Core.Assembler.ControllerScope scope, JetBrains.Lifetimes.Lifetime lifetime)
    {
      var builder = scope.Builder;
      builder.Treat<DpaProtocolSolution>().AsInstance(myDpaProtocolSolution);
      builder.Treat<ICollectorControllerMode>().AsCreated<BackendCollectorControllerMode>().AsSingleton(lifetime);
      // Any consumer asking for a Func<MediatorSessionId> gets the generator's GetNextSessionId
      // method, so each call draws the next id from that generator.
      builder.Treat<System.Func<MediatorSessionId>>()
        .AsCreatedWith<MediatorSessionIdGenerator>(generator => generator.GetNextSessionId);
      builder.Treat<JetBrains.DPA.Protocol.Backend.ControllerScope.VsMediator>().AsIs().AsSingleton(lifetime);
      builder.Treat<IRiderMediator>().AsCreated<RiderMediator>().AsSingleton(lifetime);
      builder.Treat<JetBrains.DPA.Protocol.Backend.ControllerScope.RiderProcessListener>().AsIs().AsSingleton(lifetime);
      builder.Treat<JetBrains.DPA.Protocol.Backend.ControllerScope.VsProcessListener>().AsIs().AsSingleton(lifetime);
      builder.Treat<BackendDpaEtwHostStatusSetter>().AsIs().AsSingleton(lifetime);
      builder.Treat<DpaProcessorFacadeProvider>().AsIs().AsSingleton(lifetime);
      builder.Treat<MonitoringProcessorFacadeProvider>().AsIs().AsSingleton(lifetime);
      // The array is built from the two provider registrations above and keeps the DPA provider
      // first and the monitoring provider second.
      builder.Treat<IProcessorFacadeProvider[]>().AsCreatedWith<DpaProcessorFacadeProvider, MonitoringProcessorFacadeProvider>((dpaProvider, monitoringProvider) =>
      {
        var processorFacadeProviders = new IProcessorFacadeProvider[]
        {
          dpaProvider,
          monitoringProvider,
        };

        return processorFacadeProviders;
      }).AsSingleton(lifetime);
      builder.Treat<BackendSessionAbortedNotification>().AsIs().AsSingleton(lifetime);
      builder.Treat<ICollectorSettings>().AsCreated<BackendCollectorSettings>().AsSingleton(lifetime);
      // Building these runs their constructors now. VsProcessListener, for example, binds the
      // protocol calls in its constructor, so it must be built before those calls can be served.
      builder.Build<BackendSessionAbortedNotification>();
      builder.Build<RiderProcessListener>();
      builder.Build<VsProcessListener>();

      if (builder.Build<ICollectorControllerMode>().Mode == CollectorControllerMode.Full)
        builder.Build<BackendDpaEtwHostStatusSetter>(); // trigger construction
    }
  }
}
