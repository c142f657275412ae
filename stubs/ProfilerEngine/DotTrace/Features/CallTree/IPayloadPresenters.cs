// Stand-in for the profiling engine's IPayloadPresenters: the presenters of a call tree's payloads.
namespace JetBrains.DotTrace.Features.CallTree
{
  public interface IPayloadPresenters<TPayload>
  {
  }
}
