// Stand-in for the memory profiler's standalone application: the view model of its views in the
// IDE's windows.
namespace JetBrains.DotMemory.Rider.GUI.ViewModels
{
  public class MainRiderViewModel
  {
  }
}
