/*
 * Implements the process listener with no behaviour beyond logging: each notification writes one
 * verbose line to a per-session sublogger, naming the call and its argument.
 */
using JetBrains.Annotations;
using JetBrains.Util;
using JetBrains.Util.Logging;

namespace DPA.Core.ControllerScope;

public class EmptyProcessListener : IProcessListener
{
  [NotNull] private readonly ILogger myLogger;

  public EmptyProcessListener(MediatorSessionId sessionId)
  {
    // The sublogger name joins the type name and the session id, so session 5 gives
    // EmptyProcessListener_5.
    myLogger = ourLogger.GetSublogger("EmptyProcessListener" + "_" + sessionId);
  }

  public void StartNotified(int processId)
  {
    myLogger.Verbose($"{nameof(StartNotified)} pid:{processId}");
  }

  public void ProcessTerminated(int exitCode)
  {
    myLogger.Verbose($"{nameof(ProcessTerminated)} exitCode:{exitCode}");
  }

  public void ProcessWillTerminate(bool willBeDestroyed)
  {
    myLogger.Verbose($"{nameof(ProcessWillTerminate)} willBeDestroyed:{willBeDestroyed}");
  }

  public void ProcessNotStarted()
  {
    myLogger.Verbose($"{nameof(ProcessNotStarted)}");
  }

  [NotNull] private static readonly ILogger ourLogger = Logger.GetLogger<EmptyProcessListener>();
}
