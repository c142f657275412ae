// Stand-in for the profiling engine's CallTreePresentationSettingsComponent: the call tree's
// presentation settings (whether async calls are shown as such).
using JetBrains.Common.Util.DataPipes;

namespace JetBrains.DotTrace.Dal.Common.ShellComponents.Settings
{
  public class CallTreePresentationSettingsComponent
  {
    public CallTreePresentationSettingsComponent(IDataProvider<bool> asyncSupport) { AsyncSupport = asyncSupport; }
    public IDataProvider<bool> AsyncSupport { get; }
  }
}
