/*
 * Holds two required integer command-line options, a port and a parent process ID, settable only
 * during initialization.
 */
using JetBrains.Util.CommandLineMapper.Attributes;

namespace JetBrains.ClrStack.Worker
{
  [AppName("JetBrains.ClrStack.Worker")]
  public class WorkerOptions
  {
    [IntOption("port", IsRequired = true, HelpText = "Port")]
    public int Port { get; init; }

    [IntOption("parentPid", IsRequired = true, HelpText = "Parent process ID")]
    public int ParentPid { get; init; }
  }
}
