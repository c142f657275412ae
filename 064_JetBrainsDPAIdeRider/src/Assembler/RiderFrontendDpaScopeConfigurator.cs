using DPA.Core.Assembler;
using DPA.Core.DataCollector;
using DPA.Core.Orchestration;
using DPA.Core.Session;
using JetBrains.Common.ArmatureExtension;
using JetBrains.DPA.Ide.Core.DpaSolutionScope;
using JetBrains.DPA.Ide.Core.IdeEvents;
using JetBrains.DPA.Ide.Rider.DpaSolutionScope;
using JetBrains.Lifetimes;
using BeatyBit.Armature;

namespace JetBrains.DPA.Ide.Rider.Assembler
{
  /// <summary>The IDE's own services in the analysis' scopes: the collector's mode it chose, its tool window, status bar and call stack view, and its usage statistics.</summary>
  public class RiderFrontendDpaScopeConfigurator : IDpaScopeConfigurator
  {
    public void SetupSolutionScope(SolutionScope scope, Lifetime lifetime)
    {
      var builder = scope.Builder;
      builder.Treat<ICollectorControllerMode>().AsCreated<RiderCollectorControllerMode>().AsSingleton(lifetime);
      builder.Treat<IToolWindowActivator>().AsCreated<RiderToolWindowActivator>().AsSingleton(lifetime);
      builder.Treat<IStacktracePresenter>().AsCreated<RiderStacktracePresenter>().AsSingleton(lifetime);
      builder.Treat<IStatusBarInfoPresenter>().AsCreated<RiderStatusBarInfoPresenter>().AsSingleton(lifetime);
      builder.Treat<RiderFrontendStatisticsSubscription>().AsIs().AsSingleton(lifetime);
      builder.Build<RiderFrontendStatisticsSubscription>();
    }

    public void SetupProcessingScope(ProcessingScope scope, Lifetime lifetime)
    {
    }

    public void SetupPresentationScope(PresentationScope scope, Lifetime lifetime)
    {
    }
  }
}
