using System;
using System.Threading;
using JetBrains.Lifetimes;

namespace JetBrains.Rider.Backend.Features.Util
{
  public static class TimerUtil
  {
    /// <summary>
    /// Runs the action every period, the first time one period from now, on a thread of the pool,
    /// until the lifetime ends.
    /// </summary>
    public static void CreateTimer(Lifetime lifetime, TimeSpan period, Action action)
    {
      var timer = new Timer(_ => lifetime.TryExecute(action), null, period, period);
      lifetime.OnTermination(timer);
    }
  }
}
