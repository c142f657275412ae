using BeatyBit.Armature;
using BeatyBit.Armature.Core;
using DPA.Core.Assembler;
using DPA.Core.ControllerScope;
using DPA.Core.SolutionComponents;
using DPA.Monitoring.Services;
using DPA.Monitoring.Services.EventHandlers;
using DPA.Monitoring.Services.Issues;
using JetBrains.Common.ArmatureExtension;
using JetBrains.Lifetimes;
using JetBrains.Rider.Model;

namespace DPA.Monitoring.Assembler
{
  /// <summary>
  /// Per-session scope of what a monitored session keeps until the IDE discards it: the session's
  /// arguments, protocol entity, statistics and process, its clock and timer, and its data
  /// container with the issue list, filters and suppression it needs. The run scopes of the
  /// session's process and runtime take this scope's builder as a parent.
  /// </summary>
  public class MonitoringSessionResultScope : StandardScope
  {
    public MonitoringSessionResultScope(Lifetime lifetime, IProcessorFacade.SessionStartingArgs startingArgs,
      ProtocolSession protocolSession, IMonitoringSessionStatistics sessionStatistics, ProcessLifetime processLifetime,
      params Builder[] parentBuilders) : base(lifetime, parentBuilders)
    {
      Builder.Treat<IProcessorFacade.SessionStartingArgs>().AsInstance(startingArgs);
      Builder.Treat<ProtocolSession>().AsInstance(protocolSession);
      Builder.Treat<IMonitoringSessionStatistics>().AsInstance(sessionStatistics);
      Builder.Treat<ProcessLifetime>().AsInstance(processLifetime);
      Builder.Treat<ClrSessionTickCalculator>().AsIs().AsSingleton(lifetime);
      Builder.Treat<TimerService>().AsIs().AsSingleton(lifetime);
      Builder.Treat<ISuppressService>().AsCreated<SuppressService>().AsSingleton(lifetime);
      Builder.Treat<ICodebaseAccessService>().AsCreated<CodebaseAccessService>().AsSingleton(lifetime);
      Builder.Treat<IAsyncResolver>().AsCreated<AsyncResolver>().AsSingleton(lifetime);
      Builder.Treat<IIssueFilterStorage>().AsCreated<IssueFilterStorage>().AsSingleton(lifetime);
      Builder.Treat<IMonitoringSessionDataContainer>().AsCreated<MonitoringSessionDataContainer>().AsSingleton(lifetime);

      // The data container registers itself with the shared container when it is made, so the
      // session is shown from its start.
      Builder.Build<IMonitoringSessionDataContainer>();
    }
  }
}
