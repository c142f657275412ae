using BeatyBit.Armature;
using BeatyBit.Armature.Core;
using DPA.Core.ControllerScope;
using DPA.Core.Processing;
using JetBrains.Common.ArmatureExtension;
using JetBrains.Lifetimes;
using JetBrains.Util.Concurrency.Threading;

namespace DPA.Core.Assembler
{
  /// <summary>
  /// The scope of the process controller: it hears of the processes that start, gives each a
  /// session id and hands it to the analysis and the monitoring. Its work runs on the sequential
  /// scheduler, one action after another.
  /// </summary>
  public class ControllerScope : StandardScope
  {
    public ControllerScope(Lifetime lifetime, SequentialScheduler scheduler, IControllerScopeConfigurator configurator,
      params Builder[] parentBuilders) : base(lifetime, parentBuilders)
    {
      Builder.Treat<SequentialScheduler>().AsInstance(scheduler);
      Builder.Treat<MediatorSessionIdGenerator>().AsIs().AsSingleton(lifetime);
      Builder.Treat<ISessionSignals>().AsCreated<SessionSignals>().AsSingleton(lifetime);
      Builder.Treat<IScopeRunner>().AsCreated<OnPlaceScopeRunner>().AsSingleton(lifetime);
      configurator.SetupControllerScope(this, lifetime);
    }

    public void Run() => Builder.Build<IScopeRunner>().Run();
  }
}
