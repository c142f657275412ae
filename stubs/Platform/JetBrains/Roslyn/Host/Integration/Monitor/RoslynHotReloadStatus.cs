// Stand-in for the vendor platform's RoslynHotReloadStatus: whether a hot-reload session runs.
using JetBrains.Collections.Viewable;

namespace JetBrains.Roslyn.Host.Integration.Monitor
{
  public class RoslynHotReloadStatus
  {
    public IViewableProperty<bool> HotReloadIsActive { get; } = new ViewableProperty<bool>(false);
  }
}
