// Stand-in for the vendor platform's IProjectDirtyStateTracker: a source of projects that the
// incremental build must take as changed.
using JetBrains.Collections.Viewable;

namespace JetBrains.MelbeTra.Features.SolBuilderDuo.Services.ChangingTracking
{
  public interface IProjectDirtyStateTracker
  {
    ISignal<ProjectWithComment> DirtyProject { get; }
  }
}
