// Stand-in for the vendor platform's RoslynEnabledInSettings: whether the settings turn the
// worker's analyzers on.
using JetBrains.Collections.Viewable;

namespace JetBrains.Roslyn.Host.Integration.Settings
{
  public class RoslynEnabledInSettings
  {
    public IViewableProperty<bool> EnabledInSettings { get; } = new ViewableProperty<bool>(false);
  }
}
