// Stand-in for the profiling engine's SnapshotStateAccessorFactory, which keeps a snapshot's view
// state in files beside it. The engine is not here: this names the component that another one
// may hide.
namespace JetBrains.DotTrace.Features.SnapshotDalComponents.Local
{
  public class SnapshotStateAccessorFactory
  {
  }
}
