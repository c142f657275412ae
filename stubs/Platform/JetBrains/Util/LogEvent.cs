// Stand-in for the vendor platform's LogEvent: one logged message.
using System;

namespace JetBrains.Util
{
  public sealed class LogEvent
  {
    public LogEvent(DateTime time, JetBrains.Diagnostics.LoggingLevel level, string category, string message, Exception exception,
      JetBrains.Diagnostics.ExceptionOrigin exceptionOrigin = JetBrains.Diagnostics.ExceptionOrigin.Logged)
    {
      ExceptionOrigin = exceptionOrigin;
      Time = time;
      Level = level;
      Category = category;
      Message = message;
      Exception = exception;
    }

    public DateTime Time { get; }
    public JetBrains.Diagnostics.LoggingLevel Level { get; }
    public string Category { get; }
    public string Message { get; }
    public JetBrains.Diagnostics.ExceptionOrigin ExceptionOrigin { get; }
    public Exception Exception { get; }

    public string FullMessage => Exception == null ? Message : Message + Environment.NewLine + Exception;

    /// <summary>The message with the exception's full text (its stack trace and the data it carries).</summary>
    public string FullExceptionTextWithSensitiveData => Exception == null ? Message : Message + Environment.NewLine + Exception;

    public override string ToString() => $"{Time:HH:mm:ss.fff} |{Level.ToString()[0]}| {Category} | {FullMessage}";
  }
}
