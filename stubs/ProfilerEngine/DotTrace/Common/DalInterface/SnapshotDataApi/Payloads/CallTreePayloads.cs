// Stand-in for the profiling engine's CallTreePayloads: the payloads of a call tree's nodes, read
// from a snapshot.
namespace JetBrains.DotTrace.Common.DalInterface.SnapshotDataApi.Payloads
{
  public sealed class CallTreePayloads<TPtr, TPayload>
  {
  }
}
