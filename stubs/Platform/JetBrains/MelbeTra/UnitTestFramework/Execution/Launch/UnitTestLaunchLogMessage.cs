// Stand-in for the vendor platform's UnitTestLaunchLogMessage: a line of a launch's log, with its time and severity.
using JetBrains.Diagnostics;

namespace JetBrains.MelbeTra.UnitTestFramework.Execution.Launch
{
  public sealed class UnitTestLaunchLogMessage : IUnitTestLaunchOutputMessage
  {
    public UnitTestLaunchLogMessage(System.DateTime timeStamp, LoggingLevel severity, string message)
    {
      TimeStamp = timeStamp;
      Severity = severity;
      Message = message;
    }

    public System.DateTime TimeStamp { get; }
    public LoggingLevel Severity { get; }
    public string Message { get; }
  }
}
