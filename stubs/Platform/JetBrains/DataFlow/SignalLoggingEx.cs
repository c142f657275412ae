// Stand-in for the vendor platform's logging of a signal's firings.
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;
using JetBrains.Util;

namespace JetBrains.DataFlow
{
  public static class SignalLoggingEx
  {
    /// <summary>Logs each value the signal fires, while the lifetime lasts.</summary>
    public static void LogFirings<T>(this ISignal<T> signal, Lifetime lifetime, ILogger logger) =>
      signal.Advise(lifetime, value => logger.Verbose("{0} fired: {1}", signal, value));
  }
}
