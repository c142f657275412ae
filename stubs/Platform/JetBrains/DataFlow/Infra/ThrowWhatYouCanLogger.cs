// Stand-in for the vendor platform's ThrowWhatYouCanLogger: a logger that throws the exceptions it
// is given, so that they reach whoever caused them, and passes the rest to its inner logger.
using System;
using JetBrains.Diagnostics;
using JetBrains.Util;

namespace JetBrains.DataFlow.Infra
{
  public sealed class ThrowWhatYouCanLogger : ILogger
  {
    private readonly ILogger myInner;

    public ThrowWhatYouCanLogger(ILogger inner) { myInner = inner; }

    public string Category => myInner.Category;
    public bool IsEnabled(LoggingLevel level) => myInner.IsEnabled(level);

    public void Log(LoggingLevel level, string message, Exception exception = null)
    {
      if (exception != null) System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(exception).Throw();
      myInner.Log(level, message, exception);
    }
  }
}
