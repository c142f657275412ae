// Stand-in for the memory profiler's standalone application: its view of the processes running, shown in a
// window of the IDE (the view's content is the application's and not here).
using JetBrains.AvaloniaExternal.Host.BaseControls;
using JetBrains.DotMemory.Rider.GUI.ViewModels;

namespace JetBrains.DotMemory.Rider.GUI.Views.Home
{
  public class RunningProcessesRiderView : MainToolWindowControl
  {
    public RunningProcessesRiderView(MainRiderViewModel viewModel) : base("DotMemoryRunningProcesses", "DotMemoryRunningProcessesInput") => DataContext = viewModel;
  }
}
