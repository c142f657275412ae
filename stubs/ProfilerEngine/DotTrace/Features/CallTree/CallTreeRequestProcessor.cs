// Stand-in for the profiling engine's CallTreeRequestProcessor: answers a viewer's requests for a
// call tree's nodes from the tree services, in one direction.
namespace JetBrains.DotTrace.Features.CallTree
{
  public sealed class CallTreeRequestProcessor<TPayload>
  {
  }
}
