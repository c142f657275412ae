// Stand-in for the profiling engine's IPayloadPresentersProvider: the presenters of a call tree's payloads (the timeline's call-tree component only keeps it).
namespace JetBrains.DotTrace.Features.CallTree
{
  public interface IPayloadPresentersProvider<TPayload>
  {
  }
}
