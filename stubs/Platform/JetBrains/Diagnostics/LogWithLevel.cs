// Stand-in for the vendor platform's LogWithLevel: a category bound to one level, handed out only
// when that level is enabled (so messages are built only then).
namespace JetBrains.Diagnostics
{
  public readonly struct LogWithLevel
  {
    public LogWithLevel(ILog logger, LoggingLevel level)
    {
      Logger = logger;
      Level = level;
    }

    public ILog Logger { get; }

    public LoggingLevel Level { get; }

    public void Trace(string message) => Log(message);

    public void Log(string format, params object[] args) => Log(string.Format(format, args));

    public void Log(string message)
    {
      if (Logger.IsEnabled(Level))
        Logger.Log(Level, message);
    }

    /// <summary>Runs the activity, and logs its name with the time it took.</summary>
    public void DoActivity(string name, System.Action activity)
    {
      using (StopwatchCookie(name)) activity();
    }

    /// <summary>Logs the message with the time it took, when the returned cookie is disposed.</summary>
    public System.IDisposable StopwatchCookie(string message)
    {
      var log = this;
      var stopwatch = System.Diagnostics.Stopwatch.StartNew();
      return new Cookie(() => log.Log($"{message}: {stopwatch.ElapsedMilliseconds} ms"));
    }

    private sealed class Cookie : System.IDisposable
    {
      private System.Action myOnDispose;

      public Cookie(System.Action onDispose) => myOnDispose = onDispose;

      public void Dispose() => System.Threading.Interlocked.Exchange(ref myOnDispose, null)?.Invoke();
    }
  }
}
