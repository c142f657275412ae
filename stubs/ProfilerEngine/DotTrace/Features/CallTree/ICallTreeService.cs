// Stand-in for the profiling engine's ICallTreeService: the engine's service of a call tree's nodes.
namespace JetBrains.DotTrace.Features.CallTree
{
  public interface ICallTreeService<TPayload>
  {
  }
}
