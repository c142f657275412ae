using System;
using System.Collections.Generic;
using JetBrains.AvaloniaExternal.Host;
using JetBrains.Collections.Viewable;
using JetBrains.Diagnostics;
using JetBrains.Lifetimes;
using JetBrains.Rider.Model;
using JetBrains.Util;
using Xunit;

public class ExternalAppLogTests
{
  // The off-screen application sends its errors to the IDE's log through the logger model; other
  // levels, cancellations and exceptions that the runtime only observed stay in its own log.
  [Fact]
  public void OnlyErrorsReachTheIdesLog()
  {
    var model = new ExternalAppLoggerModel();
    var sent = new List<ExternalLogEntry>();
    model.Message.Advise(Lifetime.Eternal, sent.Add);
    var listener = new SendToFrontendLogEventListener(model, SynchronousScheduler.Instance);

    LogEvent Event(LoggingLevel level, Exception exception = null, ExceptionOrigin origin = ExceptionOrigin.Logged) =>
      new LogEvent(DateTime.Now, level, "App", "message", exception, origin);
    listener.OnLogEvent(Event(LoggingLevel.ERROR, new InvalidOperationException("broken")));
    listener.OnLogEvent(Event(LoggingLevel.WARN));
    listener.OnLogEvent(Event(LoggingLevel.ERROR, new OperationCanceledException()));
    listener.OnLogEvent(Event(LoggingLevel.FATAL, new InvalidOperationException("unobserved"), ExceptionOrigin.ExceptionObserved));

    var entry = Assert.Single(sent);
    Assert.Equal(ExternalLogEntryType.Error, entry.Type);
    Assert.StartsWith("message", entry.Message);
    Assert.Contains("broken", entry.Message);
  }
}
