// Stand-in for the profiling engine's result of building the component container of a snapshot:
// the container, or the error that stopped it.
using JetBrains.Application.Components;
using JetBrains.Util;

namespace JetBrains.DotTrace.Features.Remoting.Interfaces
{
  public sealed class SnapshotContainerBuildResult
  {
    private readonly string myError;

    public SnapshotContainerBuildResult(IComponentContainer container) { Container = container; }
    public SnapshotContainerBuildResult(string error) { myError = error; }

    public IComponentContainer Container { get; }
    public bool HasContainer => Container != null;
    public bool HasError() => myError != null;
    public string GetErrorText(FileSystemPath snapshotPath) => $"{snapshotPath}: {myError}";
  }
}
