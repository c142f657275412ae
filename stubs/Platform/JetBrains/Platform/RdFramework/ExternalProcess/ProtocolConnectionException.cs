// Stand-in for the vendor platform's ProtocolConnectionException: an external process did not connect, with what it
// wrote while it started.
using System;

namespace JetBrains.Platform.RdFramework.ExternalProcess
{
  public class ProtocolConnectionException : InvalidOperationException
  {
    public ProtocolConnectionException(string message, StartupOutputWriter startupOutputWriter) : base(message)
    {
      StartupOutputWriter = startupOutputWriter;
    }

    public StartupOutputWriter StartupOutputWriter { get; }
  }
}
