// Stand-in for the profiling engine's services of the call trees of a snapshot's async methods.
namespace JetBrains.DotTrace.Features.CallTree.Backend
{
  public interface IAsyncMethodCallTreeServices
  {
  }
}
