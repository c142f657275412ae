/*
 * Adds up wall-clock time for six processing phases and reports the totals once, when the owning
 * lifetime ends. Each phase method returns a disposable scope that starts that phase's stopwatch,
 * and disposing the scope stops it. A Stopwatch keeps its elapsed total across Start and Stop, so
 * repeated scopes for one phase add up. At termination each total is sent to IDpaStatistics as a
 * count of 10 ms units under a short per-phase id.
 */
using System;
using System.Diagnostics;
using DPA.Core.ShellComponents;
using DPA.Core.Session;
using JetBrains.Annotations;
using JetBrains.Lifetimes;

namespace DPA.Core.Processing.Impl
{
  [UsedImplicitly]
  public class DpaProcessingStatistics : IProcessingStatisticsCollector
  {
    private readonly IDpaStatistics myDpaStatistics;

    /// <summary>
    /// One stopwatch per phase, shared by every scope opened for that phase and read only at flush
    /// time.
    /// </summary>
    private readonly Stopwatch myProcessingThreadStopwatch = new Stopwatch();
    private readonly Stopwatch myModuleOutdatingStopwatch = new Stopwatch();
    private readonly Stopwatch myIlCacheUpdatingStopwatch = new Stopwatch();
    private readonly Stopwatch myAsyncMethodOwnerProcessingStopwatch = new Stopwatch();
    private readonly Stopwatch myLoadingStopwatch = new Stopwatch();
    private readonly Stopwatch myCleaningStopwatch = new Stopwatch();

    public DpaProcessingStatistics(Lifetime lifetime, IDpaStatistics dpaStatistics)
    {
      myDpaStatistics = dpaStatistics;
      
      // Registers the single flush for lifetime end. A scope still open then is counted up to that
      // moment, since ElapsedMilliseconds includes the running interval.
      lifetime.OnTermination(FlushStatistics);
    }

    public IDisposable ProcessingThread()
    {
      return new StopwatchCookie(myProcessingThreadStopwatch);
    }

    public IDisposable ModuleOutdating()
    {
      return new StopwatchCookie(myModuleOutdatingStopwatch);
    }

    public IDisposable IlCacheUpdating()
    {
      return new StopwatchCookie(myIlCacheUpdatingStopwatch);
    }

    public IDisposable AsyncMethodOwnerResolver()
    {
      return new StopwatchCookie(myAsyncMethodOwnerProcessingStopwatch);
    }

    public IDisposable Loading()
    {
      return new StopwatchCookie(myLoadingStopwatch);
    }

    public IDisposable Cleaning()
    {
      return new StopwatchCookie(myCleaningStopwatch);
    }

    /// <summary>
    /// Truncates to 10 ms units, e.g. 12,345 ms gives 1234 and 9 ms gives 0.
    /// </summary>
    private int GetCounter(Stopwatch stopwatch)
    {
      return (int)(stopwatch.ElapsedMilliseconds / 10);
    }

    private void FlushStatistics()
    {
      myDpaStatistics.TrackProcessingActivity("Thread", GetCounter(myProcessingThreadStopwatch));
      myDpaStatistics.TrackProcessingActivity("Outdating", GetCounter(myModuleOutdatingStopwatch));
      myDpaStatistics.TrackProcessingActivity("IlCache", GetCounter(myIlCacheUpdatingStopwatch));
      myDpaStatistics.TrackProcessingActivity("AsyncOwner", GetCounter(myAsyncMethodOwnerProcessingStopwatch));
      myDpaStatistics.TrackProcessingActivity("Loading", GetCounter(myLoadingStopwatch));
      myDpaStatistics.TrackProcessingActivity("Cleaning", GetCounter(myCleaningStopwatch));
    }
    
    /// <summary>
    /// Timing runs from construction, that is from the phase method call, until Dispose. Disposing
    /// twice leaves the stopwatch stopped, because Stop on a stopped Stopwatch does nothing.
    /// </summary>
    private readonly struct StopwatchCookie : IDisposable
    {
      private readonly Stopwatch myStopwatch;
      public StopwatchCookie(Stopwatch stopwatch)
      {
        (myStopwatch = stopwatch).Start();
      }

      public void Dispose()
      {
        myStopwatch.Stop();
      }
    }
    
  }
}
