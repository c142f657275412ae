// Stand-in for the profiling engine's ICallTreePayload: a value summed over the nodes of a call tree.
namespace JetBrains.DotTrace.DataStructures.CallTree
{
  public interface ICallTreePayload<TPayload> where TPayload : struct
  {
  }
}
