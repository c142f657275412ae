// Stand-in for the vendor platform's ConsoleLoggerMixin: attaches a console listener to every
// category of the log, at a level and through its filters, while the shell lives.
using JetBrains.Application;
using JetBrains.Diagnostics;
using JetBrains.Lifetimes;
using JetBrains.Util.Logging;

namespace JetBrains.Util.Console
{
  [ShellComponent]
  public class ConsoleLoggerMixin
  {
    private readonly Lifetime myLifetime;

    public ConsoleLoggerMixin(Lifetime lifetime) => myLifetime = lifetime;

    public void PushToLogger(ILogEventListener listener, LoggingLevel level, IFilter filter) =>
      LogManager.Instance.AddOmnipresentLogger(myLifetime, listener, level, new[] { filter });

    public void PushToLogger(ILogEventListener listener, LoggingLevel level, IFilter[] filters) =>
      LogManager.Instance.AddOmnipresentLogger(myLifetime, listener, level, filters);
  }
}
