/*
 * Writes one startup line to the log when the shell constructs this component.
 */
using JetBrains.Application;
using JetBrains.Util;

namespace JetBrains.RiderFlow.BackendHost
{
  [ShellComponent]
  public class LogComponent
  {
    public LogComponent(ILogger logger)
    {
      logger.Info("RiderFlow started");
    }
  }
}
