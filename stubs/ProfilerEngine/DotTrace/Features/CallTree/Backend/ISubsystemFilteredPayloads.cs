// Stand-in for the profiling engine's payloads of a call tree after the subsystems' filter.
using JetBrains.DotTrace.Common.DalInterface.SnapshotDataApi.Payloads;

namespace JetBrains.DotTrace.Features.CallTree.Backend
{
  public interface ISubsystemFilteredPayloads<TPtr, TPayload>
  {
    CallTreePayloads<TPtr, TPayload> ToCallTreePayloads();
  }
}
