using System;
using System.Threading.Tasks;
using DPA.Core.ControllerScope;
using DPA.Core.Processing;
using DPA.Core.Model;
using JetBrains.Lifetimes;
using JetBrains.Util;
using JetBrains.Util.Logging;

namespace JetBrains.DPA.Protocol.Backend.ControllerScope
{
  /// <summary>
  /// Mediates the processes that the IDE starts or attaches to: their session lasts until the IDE
  /// reports the process ended (or did not start). An attach for the monitoring only is not handed
  /// to the analysis.
  /// </summary>
  public class RiderMediator : ProtocolMediator, IRiderMediator
  {
    private static readonly ILogger ourLogger = Logger.GetLogger<RiderMediator>();

    public RiderMediator(IProcessorFacadeProvider[] providers, Func<MediatorSessionId> newSessionId, ISessionSignals sessionSignals, Lifetime lifetime)
      : base(providers, newSessionId, sessionSignals, lifetime)
    {
    }

    public Task<ProcessResult> OnProcessStarting(BuildConfigurationInfo buildConfigurationInfo, bool debug, bool withDebuggerChildAttach,
      string exePath, StartingEnvironmentVars vars, IProcessListenerEvents processListenerEvents, int? pid)
    {
      ourLogger.Verbose($"Process starting: {exePath}, environment {vars}");
      return StartSession(new IProcessorFacade.SessionStartingArgs(buildConfigurationInfo, debug, false, false, false,
          new IProcessorFacade.SessionProcessInfo(pid, exePath)),
        new ProcessLifetime(Lifetime, pid, processListenerEvents));
    }

    public Task<ProcessResult> OnProcessAttach(BuildConfigurationInfo buildConfigurationInfo, bool debug, bool isAutoAttach, int pid,
      string exePath, bool monitoringOnly, bool native, IProcessListenerEvents processListenerEvents)
    {
      return StartSession(new IProcessorFacade.SessionStartingArgs(buildConfigurationInfo, debug, false, native, true,
          new IProcessorFacade.SessionProcessInfo(pid, exePath)),
        new ProcessLifetime(Lifetime, pid, processListenerEvents), monitoringOnly);
    }
  }
}
