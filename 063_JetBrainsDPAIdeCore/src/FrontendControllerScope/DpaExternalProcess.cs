using System;
using System.Threading;
using DPA.Core.Util;
using JetBrains.AvaloniaExternal.Backend;
using JetBrains.DPA.Protocol.Core;
using JetBrains.Lifetimes;
using JetBrains.Rd;
using JetBrains.Rd.Base;
using JetBrains.Rd.Reflection;
using JetBrains.Rider.Model;

namespace JetBrains.DPA.Ide.Core.FrontendControllerScope
{
  /// <summary>
  /// The analysis' backend process of the IDE's controller scope, started when the scope is made and
  /// ended with it: its protocol's thread, the protocol's root and the IDE's model of the backend
  /// bound on it, and the solution, statistics and monitoring statistics the IDE gives the root.
  /// </summary>
  public class DpaExternalProcess : IExternalProcessFacade<RdExtBase>
  {
    public DpaExternalProcess(Lifetime lifetime, DpaExternalProcessStarter starter, ReflectionSerializersFacade facade)
    {
      ProcessLifetime = lifetime;
      var (protocol, scheduler, _) = starter.Start(lifetime);
      Protocol = protocol;
      Scheduler = new DpaBackendProtocolScheduler(scheduler);
      var bound = new ManualResetEventSlim();
      Exception error = null;
      scheduler.Queue(() =>
      {
        try
        {
          DpaRoot = facade.InitBind(new DpaProtocolRoot(), lifetime, protocol);
          RiderModel = facade.InitBind(new DpaRiderModel(), lifetime, protocol);
          DpaRoot.MonitoringStatistics.Value = MonitoringProtocolStatistics;
          DpaRoot.DpaStatistics.Value = ProtocolStatistics;
          DpaRoot.DpaSolution.Value = ProtocolSolution;
        }
        catch (Exception e)
        {
          error = e;
        }
        finally
        {
          bound.Set();
        }
      });
      bound.Wait();
      if (error != null) throw error;
    }

    public Lifetime ProcessLifetime { get; }
    public IProtocol Protocol { get; }
    public RdExtBase Model => (RdExtBase)DpaRoot;
    public DpaBackendProtocolScheduler Scheduler { get; }
    public IDpaProtocolRoot DpaRoot { get; private set; }
    public DpaRiderModel RiderModel { get; private set; }
    public DpaProtocolSolution ProtocolSolution { get; } = new DpaProtocolSolution();
    public DpaProtocolStatistics ProtocolStatistics { get; } = new DpaProtocolStatistics();
    public MonitoringProtocolStatistics MonitoringProtocolStatistics { get; } = new MonitoringProtocolStatistics();
  }
}
