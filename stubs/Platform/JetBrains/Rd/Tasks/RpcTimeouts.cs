// Stand-in for the vendor platform's RpcTimeouts: how long a synchronous call waits before it
// warns and before it fails.
using System;

namespace JetBrains.Rd.Tasks
{
  public class RpcTimeouts
  {
    public static readonly RpcTimeouts Default = new RpcTimeouts(TimeSpan.FromMilliseconds(200), TimeSpan.FromSeconds(10));
    public static readonly RpcTimeouts Maximal = new RpcTimeouts(TimeSpan.MaxValue, TimeSpan.MaxValue);

    public RpcTimeouts(TimeSpan warnAwaitTime, TimeSpan errorAwaitTime)
    {
      WarnAwaitTime = warnAwaitTime;
      ErrorAwaitTime = errorAwaitTime;
    }

    public TimeSpan WarnAwaitTime { get; }
    public TimeSpan ErrorAwaitTime { get; }
  }
}
