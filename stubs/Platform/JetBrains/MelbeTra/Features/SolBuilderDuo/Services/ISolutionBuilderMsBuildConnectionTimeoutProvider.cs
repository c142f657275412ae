// Stand-in for the vendor platform's ISolutionBuilderMsBuildConnectionTimeoutProvider: how long the
// solution's builder waits for its MSBuild worker to connect.
namespace JetBrains.MelbeTra.Features.SolBuilderDuo.Services
{
  public interface ISolutionBuilderMsBuildConnectionTimeoutProvider
  {
    int ConnectionTimeoutMs { get; }
  }
}
