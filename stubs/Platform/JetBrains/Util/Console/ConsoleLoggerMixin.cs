// Stand-in for the vendor platform's ConsoleLoggerMixin: puts console listeners under the log, from
// the level given, each with its filters (an event that one of them denies is not written). A
// listener stays until the process ends, so that it still writes when the rest of the shell is gone.
using System.Linq;
using JetBrains.Application;
using JetBrains.Diagnostics;
using JetBrains.Lifetimes;
using JetBrains.Util.Logging;

namespace JetBrains.Util.Console
{
  [ShellComponent]
  public class ConsoleLoggerMixin
  {
    public void PushToLogger(ILogEventListener listener, LoggingLevel level, IFilter[] filters) =>
      Logger.AttachRootListener(Lifetime.Eternal, new FilteredListener(listener, filters), level);

    private sealed class FilteredListener : ILogEventListener
    {
      private readonly ILogEventListener myListener;
      private readonly IFilter[] myFilters;

      public FilteredListener(ILogEventListener listener, IFilter[] filters)
      {
        myListener = listener;
        myFilters = filters;
      }

      public void OnLogEvent(LogEvent logEvent)
      {
        lock (myFilters)
          if (myFilters.Any(filter => filter.Filter(logEvent) == FilterDecision.Deny)) return;
        myListener.OnLogEvent(logEvent);
      }
    }
  }
}
