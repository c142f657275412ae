// Stand-in for the vendor platform's IssueCalculator: finds the times the process is under
// pressure. Given periods of pressure (garbage collections) in time order, it opens an issue when
// over the last window (the time threshold) they took at least the ratio threshold of the time,
// and closes it when they fall below.
using System;
using System.Collections.Generic;

namespace JetBrains.Common.Util.Analysis
{
  public sealed class IssueCalculator<T> : IDisposable where T : class
  {
    private readonly double myRatioThreshold;
    private readonly TimeSpan myWindow;
    private readonly DateTime myOrigin;
    private readonly Func<DateTime> myNow;
    private readonly Func<DateTime, T> myStartIssue;
    private readonly Action<T, DateTime> myStopIssue;
    private readonly List<PressureCalculatorInput> myPeriods = new List<PressureCalculatorInput>();
    private T myIssue;

    public IssueCalculator(double ratioThreshold, TimeSpan window, DateTime origin, Func<DateTime> now,
      Func<DateTime, T> startIssue, Action<T, DateTime> stopIssue)
    {
      myRatioThreshold = ratioThreshold;
      myWindow = window;
      myOrigin = origin;
      myNow = now;
      myStartIssue = startIssue;
      myStopIssue = stopIssue;
    }

    public void Calculate(IEnumerable<PressureCalculatorInput> periods)
    {
      foreach (var period in periods)
      {
        myPeriods.Add(period);
        Check(period.Finished);
      }
      Check(myNow() - myOrigin);
      // Periods older than the window no longer count.
      var now = myNow() - myOrigin;
      myPeriods.RemoveAll(p => p.Finished < now - myWindow);
    }

    private void Check(TimeSpan at)
    {
      var pressure = Pressure.Of(myPeriods, at, myWindow);
      if (myIssue == null && pressure.Ratio >= myRatioThreshold)
        myIssue = myStartIssue(myOrigin + at - myWindow);
      else if (myIssue != null && pressure.Ratio < myRatioThreshold)
      {
        myStopIssue(myIssue, myOrigin + at);
        myIssue = null;
      }
    }

    /// <summary>An issue still open ends now.</summary>
    public void Dispose()
    {
      if (myIssue == null) return;
      myStopIssue(myIssue, myNow());
      myIssue = null;
    }
  }
}
