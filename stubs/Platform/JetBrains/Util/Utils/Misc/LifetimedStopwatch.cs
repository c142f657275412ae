// Stand-in for the vendor platform's LifetimedStopwatch: a stopwatch that runs while the lifetimes it
// is started with are alive, adding up their spans.
using System.Diagnostics;
using JetBrains.Lifetimes;

namespace JetBrains.Util.Utils.Misc
{
  public sealed class LifetimedStopwatch
  {
    private readonly Stopwatch myStopwatch = new Stopwatch();
    private int myRunning;

    public void StartWhen(Lifetime lifetime)
    {
      lock (myStopwatch)
        if (myRunning++ == 0) myStopwatch.Start();
      lifetime.OnTermination(() =>
      {
        lock (myStopwatch)
          if (--myRunning == 0) myStopwatch.Stop();
      });
    }

    public long ElapsedMilliseconds => myStopwatch.ElapsedMilliseconds;
    public System.TimeSpan Elapsed => myStopwatch.Elapsed;
  }
}
