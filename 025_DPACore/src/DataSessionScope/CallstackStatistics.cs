using System.Threading;
using JetBrains.Util;
using JetBrains.Util.Logging;

namespace DPA.Core.DataSessionScope
{
  /// <summary>How many call stacks a session resolved, and how many of them had no user frame; logged when the session ends.</summary>
  public class CallstackStatistics
  {
    private static readonly ILogger ourLogger = Logger.GetLogger<CallstackStatistics>();
    private long myResolved;
    private long myWithoutUserFrame;

    public void OnResolved(bool hasUserFrame)
    {
      Interlocked.Increment(ref myResolved);
      if (!hasUserFrame) Interlocked.Increment(ref myWithoutUserFrame);
    }

    public void LogData() => ourLogger.Verbose($"Call stacks resolved: {Interlocked.Read(ref myResolved)}, without user frame: {Interlocked.Read(ref myWithoutUserFrame)}");
  }
}
