// Stand-in for the vendor platform's RoslynHotReloadStatus: whether a hot-reload session runs.
using JetBrains.Collections.Viewable;
using JetBrains.ProjectModel;

namespace JetBrains.Roslyn.Host.Integration.Monitor
{
  [SolutionComponent]
  public class RoslynHotReloadStatus
  {
    public IViewableProperty<bool> HotReloadIsActive { get; } = new ViewableProperty<bool>(false);
  }
}
