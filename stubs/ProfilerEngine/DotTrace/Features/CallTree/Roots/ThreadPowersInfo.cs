// Stand-in for the profiling engine's ThreadPowersInfo: the share of power use of each thread's root.
using System.Collections.Generic;
using JetBrains.Common.Util.Metadata;

namespace JetBrains.DotTrace.Features.CallTree.Roots
{
  public sealed class ThreadPowersInfo<TPtr>
  {
    public ThreadPowersInfo(Dictionary<FunctionUIDm, double> fuidToPower) { FuidToPower = fuidToPower; }
    public Dictionary<FunctionUIDm, double> FuidToPower { get; }
  }
}
