using BeatyBit.Armature;
using DPA.Core.Assembler;
using DPA.Core.DataCollector.Etw;
using DPA.Core.Session;
using DPA.Core.ShellComponents;
using DPA.Core.ShellComponents.DPA;
using DPA.Core.SolutionComponents;
using DPA.Core.Util;
using DPA.Core.Util.Tasks;
using DPA.Monitoring.Services;
using JetBrains.Application.ActivityTrackingNew;
using JetBrains.Application.Threading;
using JetBrains.Common.ArmatureExtension;
using JetBrains.DPA.Protocol.Backend.ControllerScope;
using JetBrains.DPA.Protocol.Core;
using JetBrains.Lifetimes;
using JetBrains.Rider.Model;

namespace JetBrains.DPA.Protocol.Backend.ShellScope
{
  /// <summary>
  /// The backend's shell: the protocol models the IDE binds, the main thread's locks, the usage
  /// statistics and task schedulers, the licence and the monitored sessions the IDE sees, the log
  /// collection and the shutdown's waits. The controller scope of each solution takes its builder
  /// as a parent; the entry point is built in it.
  /// </summary>
  public class DpaBackendShellScope : StandardScope
  {
    public DpaBackendShellScope(Lifetime lifetime, IDpaProtocolRoot root, DpaRiderModel riderModel, IShellLocks locks) : base(lifetime)
    {
      Builder.Treat<DpaBackendShellScope>().AsInstance(this);
      Builder.Treat<IDpaProtocolRoot>().AsInstance(root);
      Builder.Treat<DpaRiderModel>().AsInstance(riderModel);
      Builder.Treat<IShellLocks>().AsInstance(locks);
      Builder.Treat<BeforeShutdownTasks>().AsIs().AsSingleton(lifetime);
      Builder.Treat<global::JetBrains.Application.ActivityTrackingNew.UsageStatistics>().AsIs().AsSingleton(lifetime);
      Builder.Treat<IDpaStatistics>().AsCreated<DpaStatistics>().AsSingleton(lifetime);
      Builder.Treat<ISolutionStatistics>().AsCreated<DpaSolutionStatistics>().AsSingleton(lifetime);
      Builder.Treat<ITaskSchedulerManager>().AsCreated<TaskSchedulerManager>().AsSingleton(lifetime);
      Builder.Treat<ILicenseService>().AsCreated<LicenseService>().AsSingleton(lifetime);
      Builder.Treat<MonitoringDataContainer>().AsIs().AsSingleton(lifetime);
      Builder.Treat<IAutoProfilingTrigger>().AsCreated<AutoProfilingTrigger>().AsSingleton(lifetime);
      Builder.Treat<IEtwHostController>().AsCreated<BackendEtwHostController>().AsSingleton(lifetime);
      Builder.Treat<ILogsCollector>().AsCreated<BackendLogsCollector>().AsSingleton(lifetime);
      Builder.Treat<BackendEntryPoint>().AsIs().AsSingleton(lifetime);

      // The log collection forwards the backend's exceptions to the IDE from the start.
      Builder.Build<ILogsCollector>();
    }

    /// <summary>Starts the backend: from now on it follows the IDE's solution.</summary>
    public BackendEntryPoint Start() => Builder.Build<BackendEntryPoint>();
  }
}
