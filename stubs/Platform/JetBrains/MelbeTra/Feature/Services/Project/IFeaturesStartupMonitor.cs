// Stand-in for the vendor platform's IFeaturesStartupMonitor: whether the solution's features have started.
using JetBrains.Collections.Viewable;

namespace JetBrains.MelbeTra.Feature.Services.Project
{
  public interface IFeaturesStartupMonitor
  {
    IViewableProperty<bool> FullStartupFinished { get; }
  }
}
