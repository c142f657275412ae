// Stand-in for the vendor platform's ILog: a logging category.
using System;

namespace JetBrains.Diagnostics
{
  public interface ILog
  {
    string Category { get; }
    bool IsEnabled(LoggingLevel level);
    void Log(LoggingLevel level, string message, Exception exception = null);
  }
}
