// Stand-in for the profiler self-API's NuGetApi: the protocol of the feed that the profiler's tool
// is downloaded from.
namespace JetBrains.Profiler.SelfApi
{
  public enum NuGetApi
  {
    V3,
    V2
  }
}
