// Stand-in for the profiling engine's services of a snapshot's async methods.
namespace JetBrains.DotTrace.Features.CallTree.Backend
{
  public interface IAsyncMethodServices
  {
  }
}
