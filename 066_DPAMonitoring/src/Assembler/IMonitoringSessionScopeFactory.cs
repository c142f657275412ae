using DPA.Core.ControllerScope;
using DPA.Core.DataSessionScope;
using DPA.Core.SolutionComponents;
using JetBrains.Lifetimes;
using JetBrains.Rider.Model;

namespace DPA.Monitoring.Assembler
{
  /// <summary>Makes the scopes of a monitored session: what it keeps (its results), and what runs while its process and its runtime do.</summary>
  public interface IMonitoringSessionScopeFactory
  {
    MonitoringSessionResultScope CreateSessionResultScope(Lifetime lifetime, IProcessorFacade.SessionStartingArgs startingArgs,
      ProtocolSession protocolSession, IMonitoringSessionStatistics sessionStatistics, ProcessLifetime processLifetime, IDataSession dataSession);

    MonitoringSessionRunProcessScope CreatSessionRunProcessScope(Lifetime lifetime, MonitoringSessionResultScope resultScope);

    MonitoringSessionRunNetScope CreatSessionRunNetScope(Lifetime lifetime, MonitoringSessionResultScope resultScope, IDataSession dataSession);
  }
}
