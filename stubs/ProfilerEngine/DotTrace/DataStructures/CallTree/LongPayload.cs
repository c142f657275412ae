// Stand-in for the profiling engine's LongPayload: a call tree's payload that is one number (a time
// or a count).
namespace JetBrains.DotTrace.DataStructures.CallTree
{
  public readonly struct LongPayload : ICallTreePayload<LongPayload>
  {
    public LongPayload(long payload) { Payload = payload; }
    public long Payload { get; }
  }
}
