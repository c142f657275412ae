// Stand-in for the memory profiler's standalone application: its view of the recent workspaces, shown in a
// window of the IDE (the view's content is the application's and not here).
using JetBrains.AvaloniaExternal.Host.BaseControls;
using JetBrains.DotMemory.Rider.GUI.ViewModels;

namespace JetBrains.DotMemory.Rider.GUI.Views.Home
{
  public class RecentWorkspacesRiderView : MainToolWindowControl
  {
    public RecentWorkspacesRiderView(MainRiderViewModel viewModel) : base("DotMemoryRecentWorkspaces", "DotMemoryRecentWorkspacesInput") => DataContext = viewModel;
  }
}
